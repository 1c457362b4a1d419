// The start: builds the game's scenes on the Unity stand-in, loads scene 0 and runs the typed
// commands (see README).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameSetup.Build();
        Engine.LoadScene(0);
        var shell = new Shell();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!shell.Execute(line)) break;
        }
    }
}
