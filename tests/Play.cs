// Starts the game as the example does, on a fresh stand-in and an empty save (or a given one),
// and drives it as a player would.
using System;
using System.IO;
using System.Collections.Generic;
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

    // From the menu into a battle (campaign or buNightmare), the tutorial closed.
    public Play Battle(string mode = "buCampaign")
    {
        Click(mode).Wait(0.1f);
        if (GameObject.Find("Tutorial")) Click("buClose");
        return Wait(0.3f);
    }

    public bool Shows(string s) { return Screen.Contains(s); }
    // How many output lines are exactly s.
    public int Count(string s) { return Out.ToString().Split('\n').Count(l => l.TrimEnd() == s); }
    public static Character Hero { get { return Character.Instance; } }
    public static List<CharacterBase> Enemies { get { return TheLevel.Instance.LIST_ENEMY.Where(e => e && e.gameObject.activeInHierarchy).ToList(); } }

    // An arrow of owner's (the hero by default) strikes target as the event says; then a frame.
    public Play Hit(Action<CharacterBase, Arrow> post, CharacterBase target, CharacterBase owner = null)
    {
        post(target, new Arrow { _CharacterOwner = owner ?? Hero });
        Engine.Frame();
        return this;
    }
    public Play Kill(CharacterBase target, CharacterBase owner = null) { return Hit(TheEventManager.PostEnemy_OnWeaponHitHeadshot, target, owner); }

    // Presses at from and moves to to, holding; Release lets go.
    public Play Aim(Vector2 from, Vector2 to) { Shell.Press(from, to); return this; }
    public Play Release() { Shell.Release(); return this; }

    // The standard shot, a drag from From to To; Arc(t) is where its arrow is t s after release.
    public static readonly Vector2 From = new Vector2(-5, -3), To = new Vector2(-3, 0);
    public Play Shoot() { return Aim(From, To).Release(); }
    public static Vector2 Arc(float t)
    {
        Vector2 hero = new Vector2(-6.57f, -3.66f);
        float force = Math.Min((To - From).magnitude, 7) * 22 / 5 + 5;
        return hero + new Vector2(0.6f, 0.4f) + (To - hero).normalized * force * t - new Vector2(0, 14.7f * t * t);
    }

    // Holds an enemy still (frozen) at a point, stripped of hat and shield.
    public static CharacterBase Pin(CharacterBase e, Vector2 at)
    {
        e.IsFreezeActived = true;
        e.CURRENT_POS = at;
        e.HAT = null;
        e.SHIELD = null;
        return e;
    }
}
