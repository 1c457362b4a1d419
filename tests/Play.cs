// Starts the game as the example does, on a fresh stand-in and an empty save (or a given one),
// and drives it as a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly StringWriter Out = new StringWriter();
    public readonly Shell Shell = new Shell();
    public readonly string SaveDir;

    public Play(string saveDir = null)
    {
        Engine.Reset();
        Engine.Output = Out;
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", SaveDir);
        MainCode_Menu.isFirstGame = true;
        UnityEngine.Random.InitState(7);
        GameSetup.Build();
        Engine.LoadScene(0);
    }

    public DataPlayer Data { get { return TheDataManager.Instance.THE_DATA_PLAYER; } }

    public Play Wait(float seconds) { Shell.Wait(seconds); return this; }

    public Play Click(string name, int n = 1)
    {
        Assert.True(Shell.Click(name, n), "no active button " + name);
        return this;
    }

    public string Screen { get { return Shell.Screen(); } }

    // The text shown at the end of a path on the screen, e.g. "Canvas/Coin/txtCoin".
    public string Text(string path)
    {
        string line = Screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line == null ? null : line.Substring(path.Length + 2);
    }

    // To the menu, with coins to spend.
    public Play Menu(int coins = 0)
    {
        Wait(1.2f);
        Data.iCoin = coins;
        TheEventManager.PostGameEvent_OnUpdateInfo();
        return this;
    }

    // From the menu into a campaign battle, the tutorial closed.
    public Play Battle()
    {
        Click("buCampaign").Wait(0.1f);
        if (Data.CURRENT_LEVEL == 1) Click("buClose");
        return Wait(0.3f);
    }
}
