// The example's commands: frames, clicks, drags, keys, messages from the Android side, and the
// screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shell
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    // Runs one command; false ends the program.
    public bool Execute(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1], Invariant)); break;
            case "click": Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); break;
            case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
            case "press": Press(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
            case "release": Release(); break;
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Frame(); break;
            case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "screen": Console.Write(Screen()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        return !Engine.QuitRequested;
    }

    static float F(string s) { return float.Parse(s, Invariant); }

    public void Wait(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds / Engine.FrameTime); i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    // Clicks the n-th active button whose object is named so, in hierarchy order.
    public bool Click(string name, int n = 1)
    {
        Button button = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Button>())
            .Where(b => b.enabled && b.gameObject.name == name).Skip(n - 1).FirstOrDefault();
        if (button == null)
        {
            Console.WriteLine("no active button " + name + (n > 1 ? " " + n : ""));
            return false;
        }
        try { button.onClick.Invoke(); }
        catch (Exception e) { Engine.ReportException(e); }
        Engine.Frame();
        return true;
    }

    // Presses at one world point, moves to the other over a few frames and lets go.
    public void Drag(Vector2 from, Vector2 to)
    {
        Press(from, to);
        Release();
    }

    // Presses at one world point and moves to the other over a few frames, still holding.
    public void Press(Vector2 from, Vector2 to)
    {
        Engine.MouseHeld = true;
        for (int i = 0; i <= 10; i++)
        {
            Engine.MousePosition = Camera.main.WorldToScreenPoint(Vector2.Lerp(from, to, i / 10f));
            Engine.Frame();
        }
    }

    public void Release()
    {
        Engine.MouseHeld = false;
        Engine.Frame();
    }

    // As the Android side does through UnitySendMessage.
    public void Send(string objectName, string method, string argument)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null) Console.WriteLine("no object " + objectName);
        else target.SendMessage(method, argument);
        Engine.Frame();
    }

    public string Screen()
    {
        var s = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>())
            {
                if (c is Text text) s.Append(Path(c) + ": " + text.text + "\n");
                else if (c is TextMesh mesh) s.Append(Path(c) + ": " + mesh.text + "\n");
                else if (c is Image image && image.type == Image.Type.Filled) s.Append(Path(c) + ": fill " + image.fillAmount.ToString("0.00", Invariant) + "\n");
                else if (c is Animator animator && animator.currentState != null) s.Append(Path(c) + ": animation " + animator.currentState + "\n");
                else if (c is SpriteRenderer sprite && sprite.sprite != null)
                    s.Append(Path(c) + ": " + sprite.sprite.name + " at " + sprite.transform.position.x.ToString("0.00", Invariant) + ", " + sprite.transform.position.y.ToString("0.00", Invariant) + "\n");
            }
        }
        return s.ToString();
    }

    public static string Path(Component c)
    {
        string path = c.gameObject.name;
        for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
        return path;
    }
}
