/*
 * These xUnit facts check game rules against the running singletons, and each one starts by
 * building a fresh Play. Rule tests then use At to set the mode and level on the shared player
 * data and read derived values from GameMath or from character, weapon and item data. Flow tests
 * drive menus and battles through Play and check UI text, counters and saved data. Roll seeds
 * UnityEngine.Random so that a rule's next roll is known in advance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using E = TheEnumManager;
using R = UnityEngine.Random;

public class RuleTests
{
    /// <summary>
    /// Prefix for UI object paths under the canvas, passed to p.Text and p.Shows.
    /// </summary>
    const string Ui = "TheUiManager/Canvas/";
    /// <summary>
    /// A getter rather than a field, so it re-reads the data manager's player data on each use and
    /// follows whichever Play was built last.
    /// </summary>
    static DataPlayer D { get { return TheDataManager.Instance.THE_DATA_PLAYER; } }
    static TheWeaponManager W { get { return TheWeaponManager.Instance; } }

    /// <summary>
    /// The mode is written before the level because CURRENT_LEVEL follows the current mode, as the
    /// last test's q.CURRENT_LEVEL of 3 (the nightmare level) shows.
    /// </summary>
    static void At(int level, bool nightmare = false)
    {
        D.eGAME_MODE = nightmare ? E.GAME_MODE.nightmare : E.GAME_MODE.campain;
        D.CURRENT_LEVEL = level;
    }

    /// <summary>
    /// Runs At then f for each level in turn; ToArray forces the lazy Select before any assertion.
    /// At is called without the flag, so Each always runs in campaign mode even after At(...,
    /// true), and the last level stays set afterwards.
    /// </summary>
    static T[] Each<T>(int[] levels, Func<T> f) { return levels.Select(l => { At(l); return f(); }).ToArray(); }

    // Sets the random state so that the next Random.Range(0, 101) gives r.
    static void Roll(int r)
    {
        // The loop has no bound: it ends only once some seed's first Range(0, 101) gives r, which
        // can be any value from 0 to 100.
        for (int s = 0; ; s++)
        {
            R.InitState(s);
            // The check itself used up the roll, so the seed is set again to put the state back
            // just before it.
            if (R.Range(0, 101) == r) { R.InitState(s); return; }
        }
    }

    [Fact]
    public void GameMath_EnemyHpGiftCoinsBossLevelsEnemyCountsAndMagicShots()
    {
        // Only the setup done by building a Play is needed here, so the instance is dropped.
        new Play();
        At(7);
        // At campaign level 7 a base of 30 gives 44, and the boss flag gives 1320, which is 30
        // times 44.
        Assert.Equal(new[] { 44, 1320 }, new[] { GameMath.CalEnemyHp(30, false), GameMath.CalEnemyHp(30, true) });
        At(7, true);
        // Nightmare doubles the same value, 44 to 88, and it doubles again at level 300, 500 to
        // 1000.
        Assert.Equal(88, GameMath.CalEnemyHp(30, false));
        At(300);
        Assert.Equal(500, GameMath.CalEnemyHp(30, false));
        At(300, true);
        Assert.Equal(1000, GameMath.CalEnemyHp(30, false));
        // The gift for a score of 2800 drops at the band edges 10/11, 20/21 and 50/51.
        Assert.Equal(new[] { 20, 18, 18, 17, 17, 14 }, Each(new[] { 10, 11, 20, 21, 50, 51 }, () => GameMath.CalcGiftcoin(2800)));
        // Each left the level at 51, so this is the level-51 gift for a score of 100.
        Assert.Equal(10, GameMath.CalcGiftcoin(100));
        // Levels 0 and -5 are not boss levels, and 7 is not either, while 5 and 10 are.
        Assert.Equal(new[] { false, false, true, false, true }, Each(new[] { 0, -5, 5, 7, 10 }, GameMath.IsBossLevel));
        Assert.Equal(new[] { 2, 3, 3, 5, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 60, 60 },
            Each(new[] { 2, 3, 7, 8, 9, 10, 15, 20, 30, 40, 45, 50, 60, 70, 80, 99 }, GameMath.GetNumberEnemyEachLevel));
        At(100);
        // At level 100 the count is random, so only its range is checked.
        Assert.InRange(GameMath.GetNumberEnemyEachLevel(), 60, 79);
        // With true the result is 3 even though no roll has been set.
        Assert.Equal(3, GameMath.GetNumberShotOfMagic(true));
        // (level, 1 shot up to this roll, 3 shots from this roll)
        foreach (int[] band in new[] { new[] { 9, 100, 101 }, new[] { 20, 70, 90 }, new[] { 40, 50, 80 }, new[] { 60, 50, 70 } })
            for (int r = 0; r <= 100; r++)
            {
                // Level and roll are both reset each pass. Example: at level 20, rolls up to 70
                // give 1 shot, 71 to 89 give 2 and 90 or more give 3, while level 9's band of
                // 100/101 makes every roll give 1.
                At(band[0]);
                Roll(r);
                Assert.Equal(r <= band[1] ? 1 : r >= band[2] ? 3 : 2, GameMath.GetNumberShotOfMagic());
            }
    }

    [Fact]
    public void CharacterData_HpAndItsCap_BossBands_AttackSpeed_PlayerGear_RolledTiers_FindGivingUp()
    {
        new Play();
        // Both data objects are fetched once; the later reads still change with At, so their
        // values follow the current level and mode.
        CharacterData hero = W.GetCharacterData(E.KIND_OF_CHARACTER.player), archer = W.GetCharacterData(E.KIND_OF_CHARACTER.enemy_archer);
        At(80, true);
        Assert.Equal(new[] { 100, 400 }, new[] { hero.BASE_HP, archer.BASE_HP });
        At(7, true);
        // Nightmare level 7 gives 92, and the next line gives 46 in campaign: half, just as 200 is
        // half of nightmare level 80's 400.
        Assert.Equal(92, archer.BASE_HP);
        Assert.Equal(new[] { 46, 200 }, Each(new[] { 7, 80 }, () => archer.BASE_HP));
        Assert.Equal(new[] { 460, 760, 1170, 2175, 2940, 4000, 6000 }, Each(new[] { 7, 20, 21, 50, 51, 80, 81 }, () => archer.BASE_HP_BOSS));
        // Attack speed drops by one at levels 5, 10 and 30.
        Assert.Equal(new[] { 7f, 6, 6, 5, 5, 4 }, Each(new[] { 4, 5, 9, 10, 29, 30 }, archer.GetAttackSpeed));
        // The hero's gear comes from the saved choices; SHIELD_IN_USE keeps its default, and the
        // hero's shield is null below.
        D.WEAPON_IN_USE = E.WEAPON.strong_0; D.HAT_N_USE = E.HAT.medium_0; D.CURRENT_ARMOR = E.ARMOR.weak_0;
        Assert.Equal("金弓 铁盔 布甲", hero.GetWeapon().name + " " + hero.GetHat().name + " " + hero.GetArrmor().name);
        Assert.Null(hero.GetShield());
        Assert.Null(archer.GetArrmor());
        // Each list holds a single item, so a rolled tier either finds that one item or nothing.
        archer.LIST_CONFIG_HAT = new() { E.HAT.medium_0 };
        archer.LIST_CONFIG_SHIELD = new() { E.SHIELD.strong_0 };
        At(15);
        // At level 15, roll 45 asks for the medium tier and gets the one listed hat, while roll 70
        // gives no hat.
        Roll(45); Assert.Equal(E.HAT.medium_0, archer.GetHat().eHat);
        Roll(70); Assert.Null(archer.GetHat());
        Roll(30); Assert.Null(archer.GetHat());     // a weak hat asked of a list without one: FindHat gives up
        At(30);
        // At level 30, roll 63 gives the strong shield, while 66 and 20 give none.
        Roll(63); Assert.Equal(E.SHIELD.strong_0, archer.GetShield().eShield);
        Roll(66); Assert.Null(archer.GetShield());
        Roll(20); Assert.Null(archer.GetShield());
        // The list holds only a medium hat, so asking for strong gives HAT.none.
        Assert.Equal(E.HAT.none, archer.FindHat(E.KIND_OF_ITEM_STRONG.strong));
        At(50);
        // At level 50, rolls 40, 55 and 85 pick the weak, medium and strong tiers.
        Assert.Equal(new[] { E.WEAPON.weak_0, E.WEAPON.medium_0, E.WEAPON.strong_0 }, new[] { 40, 55, 85 }.Select(r => { Roll(r); return archer.GetWeapon().eWeapon; }));
        At(3);
        // Twenty unseeded picks at level 3; Single throws unless every one is weak_0.
        Assert.Equal(E.WEAPON.weak_0, Enumerable.Range(0, 20).Select(_ => archer.GetWeapon().eWeapon).Distinct().Single());
        archer._LIST_CONFIG_WEAPON = new() { E.WEAPON.strong_0, E.WEAPON.medium_0 };
        // The list has no weak weapon, yet the search gives strong_0 rather than nothing.
        Assert.Equal(E.WEAPON.strong_0, archer.FindWeapon(E.KIND_OF_ITEM_STRONG.weak));
    }

    [Fact]
    public void WeaponData_DamageByLevelAndMode_SpeedClampsAndProximity()
    {
        new Play();
        WeaponData bow = W.GetWeapon(E.WEAPON.weak_0), axe = W.GetWeapon(E.WEAPON.weak_1);
        At(7);
        // At campaign level 7, boss damage is three times enemy damage: 22 and 66.
        Assert.Equal(new[] { 10, 22, 66 }, new[] { bow.DAMAGE_FOR_CHARACTER, bow.DAMAGE_FOR_ENEMY, bow.DAMAGE_FOR_BOSS });
        At(7, true);
        // Nightmare doubles enemy and boss damage, while damage to characters stays at 10.
        Assert.Equal(new[] { 10, 44, 132 }, new[] { bow.DAMAGE_FOR_CHARACTER, bow.DAMAGE_FOR_ENEMY, bow.DAMAGE_FOR_BOSS });
        // Speed by distance: 18 gives 0.5, 30 gives 0.4, and 9 and 5 both give 1.
        Assert.Equal(new[] { 0.5f, 0.4f, 1, 1 }, new[] { 18f, 30, 9, 5 }.Select(bow.GetSpeed));
        // The results are rounded to 5 places because the float results are compared exactly.
        Assert.Equal(new[] { 0.1f, 0.2f }, new[] { 18f, 5 }.Select(d => (float)Math.Round(axe.GetSpeed(d), 5)));
    }

    [Fact]
    public void Items_UnlockFromTheCampaignLevel_PriceByTheirStat()
    {
        new Play();
        // A lambda so the unlock flags are read again after the data changes.
        Func<bool[]> unlock = () => new[] { W.GetWeapon(E.WEAPON.strong_0).UNLOCK, W.GetHat(E.HAT.strong_0).UNLOCK,
            W.GetShield(E.SHIELD.strong_0).UNLOCK, W.GetArmor(E.ARMOR.strong_0).UNLOCK };
        Assert.All(unlock(), Assert.True);
        // With campaign level 0 the items stay locked even at nightmare level 9, so unlocking
        // follows the campaign level here.
        D.iCampaint_CurrentLevel = 0;
        At(9, true);
        Assert.All(unlock(), Assert.False);
        Assert.Equal(new[] { 240, 260, 450, 450 }, new[] { W.GetWeapon(E.WEAPON.medium_0).PRICE, W.GetHat(E.HAT.medium_0).PRICE,
            W.GetShield(E.SHIELD.strong_0).PRICE, W.GetArmor(E.ARMOR.strong_0).PRICE });
        // weak_0 is active from the start and medium_0 is not.
        Assert.True(W.GetWeapon(E.WEAPON.weak_0).ACTIVED && !W.GetWeapon(E.WEAPON.medium_0).ACTIVED);
    }

    [Fact]
    public void Victory_LevelUp_GiftByBand_NewBestOnlyWhenStrictlyHigher()
    {
        var p = new Play();
        p.Data.iCampaint_CurrentLevel = 9; p.Data.iCampaint_HighScore = 2800;
        p.Menu().Battle();
        TheLevel.Instance.iPlayerScore = 2800;   // the gift takes the band of the level reached: 10, then 11
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory);
        p.Wait(4);
        // The first win moves the level from 9 to 10 and pays the level-10 gift of 20 for 2800. An
        // equal score leaves the best at 2800 and shows no new-best icon.
        Assert.Equal(new[] { 10, 20, 2800 }, new[] { p.Data.iCampaint_CurrentLevel, p.Data.iCoin, p.Data.iCampaint_HighScore });
        Assert.False(p.Shows("HighscoreIcon"));
        Assert.Equal("最佳: 2800", p.Text(Ui + "Victory/Panel/txtBest"));
        TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.victory);
        TheLevel.Instance.iPlayerScore = 2801;
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory);
        p.Wait(4);
        // The second win reaches level 11 and adds that band's 18, giving 38. The strictly higher
        // 2801 becomes the campaign best, and the nightmare best stays 0.
        Assert.Equal(new[] { 11, 38, 2801, 0 }, new[] { p.Data.iCampaint_CurrentLevel, p.Data.iCoin, p.Data.iCampaint_HighScore, p.Data.iNightmare_HighScore });
        Assert.True(p.Shows("HighscoreIcon: new_best"));
    }

    [Fact]
    public void Shop_NotEnoughCoinsOnlyBelowThePrice_LockedOpensOnlyInDebugMode_LevelNote()
    {
        var p = new Play().Menu(239).Click("buTabWeapon").Click("buChoose", 2);
        Assert.Equal("金币不足", p.Text(Ui + "Note/txtNote"));
        p.Click("buClose").Data.iCoin = 240;
        // With exactly 240 coins the buy succeeds and leaves 0, so the note shows only below the
        // price.
        p.Click("buChoose", 2).Click("buBuy");
        Assert.Equal(0, p.Data.iCoin);
        p.Click("buTabOutfit").Click("buChoose", 1);
        Assert.Equal("金币不足", p.Text(Ui + "Note/txtNote"));
        p.Click("buClose").Click("buTabWeapon").Data.iCoin = 1000;
        p.Data.iCampaint_CurrentLevel = 0;
        // With campaign level 0 and release mode, the locked slot opens neither the buy button nor
        // the note.
        p.Click("buChoose", 3);
        Assert.False(p.Shows("BuyingFrame/buBuy") || p.Shows(Ui + "Note"));
        TheDataManager.Instance.eMode = TheDataManager.MODE.Debug;
        Assert.True(p.Click("buChoose", 3).Shows("BuyingFrame/buBuy"));
        // Release mode is restored so later clicks act as in a normal build.
        TheDataManager.Instance.eMode = TheDataManager.MODE.Realse;
        p.Data.iCampaint_CurrentLevel = -1;
        p.Click("buBack").Click("buChoose", 3);
        // With the level at -1 the note about the level shows instead.
        Assert.Equal("关卡不足，无法解锁", p.Text(Ui + "Note/txtNote"));
    }

    [Fact]
    public void TheLevel_WinsOnceWhenEveryListedEnemyIsDead_GameOverWhenTheHeroIsDead()
    {
        var p = new Play().Menu().Battle().Wait(2);
        GameManager gm = MainCode_Gameplay.Instance.GAME_MANAGER;
        CharacterBase first = Play.Enemies[0];
        // Killing the same enemy twice and waiting still leaves the game playing.
        p.Kill(first).Kill(first).Wait(4);
        Assert.True(gm.IsCurrent(GameManager.GAME_STATUS.playing));
        p.Kill(Play.Enemies.Last()).Wait(1.2f);
        // After the last enemy dies, the win is logged exactly once.
        Assert.Equal(1, p.Count("log: Set win"));
        Assert.True(p.Shows(Ui + "Victory"));
        p = new Play().Menu().Battle().Wait(6);
        // The hero is killed by the first enemy after two enemies fall; the game is lost and the
        // campaign level stays at 1.
        p.Kill(Play.Enemies[0]).Kill(Play.Enemies[1]).Kill(Play.Hero, Play.Enemies[0]).Wait(2.5f);
        Assert.True(p.Shows(Ui + "GameOver") && !p.Shows(Ui + "Victory"));
        Assert.Equal(1, p.Data.iCampaint_CurrentLevel);
    }

    [Fact]
    public void Arrow_CurveEndingWithinATinyStep_StillExplodesOrFliesOn_PausedStaysPut()
    {
        var p = new Play().Menu().Battle();
        Func<E.WEAPON, Arrow> shoot = w =>
        {
            Arrow a = UnityEngine.Object.Instantiate(W.GetWeapon(w).objPrefab).GetComponent<Arrow>();
            a.Init(Play.Hero);
            a.eWeapon = w;
            // Straight path from (-4, 2) to (4, 2), with the hero as owner.
            a.SetBezierPath(new Vector2(-4, 2), new Vector2(4, 2), 1);
            return a;
        };
        foreach (E.WEAPON w in new[] { E.WEAPON.fireball_yellow, E.WEAPON.weak_0 })
        {
            Arrow a = shoot(w);
            // The private time is set just below 1 with the arrow already at the end point, so the
            // next frame step crosses the end of the curve.
            GameSetup.Set(a, "fTime", 0.9999997f);
            a.CURRENT_POS = new Vector2(4, 2);
            p.Wait(0.05f);
            // Any of these counts as leaving the end: destroyed, inactive, or past x 4.01.
            Assert.True(a == null || !a.gameObject.activeSelf || a.CURRENT_POS.x > 4.01f, w + " hangs at the end of its curve");
            p.Wait(1);
            Assert.False(TheLevel.Instance.CheckArrowAlive(), w + " still counted");
        }
        Arrow held = shoot(E.WEAPON.weak_0);
        p.Wait(0.2f);
        Vector3 at = held.CURRENT_POS, angles = held.transform.eulerAngles;
        p.Click("buPause").Wait(1);
        // Pausing must freeze both position and rotation over a full second.
        Assert.Equal(new[] { at, angles }, new[] { (Vector3)held.CURRENT_POS, held.transform.eulerAngles });
    }

    [Fact]
    public void Hits_ShieldAndHatWear_BossWearsTwo_BodyAndHeadshot_HeroImmuneUnderShieldSupport()
    {
        var p = new Play().Menu().Battle().Wait(2);
        CharacterBase e = Play.Enemies[0], h = Play.Hero;
        // Strong shield and hat, each with 3 defense.
        Action<CharacterBase> gear = c => { c.SHIELD = W.GetShield(E.SHIELD.strong_0); c.HAT = W.GetHat(E.HAT.strong_0); c.DEFENSE_SHIELD = c.DEFENSE_HAT = 3; };
        gear(e);
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitShield, e).Hit(TheEventManager.PostEnemy_OnWeaponHitHat, e);
        // One hit each lowers both defenses from 3 to 2.
        Assert.Equal(new[] { 2, 2 }, new[] { e.DEFENSE_SHIELD, e.DEFENSE_HAT });
        Assert.True(p.Shows(e.name + "/ItemText/Content: 2"));
        e.IsBoss = true;
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitShield, e).Hit(TheEventManager.PostEnemy_OnWeaponHitHat, e);
        // As a boss each hit takes two, 2 - 2 = 0, and both shield and hat come off.
        Assert.True(e.SHIELD == null && e.HAT == null && e.DEFENSE_HAT == 0);
        int hp = e.CURRENT_HP;
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitBody, e);
        // A body hit takes 10 hp.
        Assert.Equal(hp - 10, e.CURRENT_HP);
        p.Kill(e);
        Assert.True(e.isDie);
        Assert.Equal("得分: 80", p.Text("HUD/txtScore"));
        p.Click("buSupport_shield");
        gear(h);
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitBody, h, e).Hit(TheEventManager.PostEnemy_OnWeaponHitShield, h, e)
            .Hit(TheEventManager.PostEnemy_OnWeaponHitHat, h, e);
        // Under the shield support the hero keeps 100 hp and both defenses stay at 3.
        Assert.Equal(new[] { 100, 3, 3 }, new[] { h.CURRENT_HP, h.DEFENSE_SHIELD, h.DEFENSE_HAT });
        h.HAT = null;
        p.Kill(h, e);
        Assert.False(h.isDie, "a headshot kills the hero under the shield support");
    }

    [Fact]
    public void PlayerData_StartsWithDefaults_AndIsSavedAndLoadedWhole()
    {
        var p = new Play();
        DataPlayer d = p.Data;
        // Defaults of a fresh save, including 2 for the shield support.
        Assert.Equal("0 1 1 weak_0 none none none 2", string.Join(" ", d.iCoin, d.iCampaint_CurrentLevel, d.iNightmare_CurrentLevel,
            d.WEAPON_IN_USE, d.HAT_N_USE, d.SHIELD_IN_USE, d.CURRENT_ARMOR, d.GetSupport(E.SUPPORT.shield).iValue));
        d.iCoin = 1234; d.eGAME_MODE = E.GAME_MODE.nightmare; d.iCampaint_CurrentLevel = 7; d.iNightmare_CurrentLevel = 3;
        d.iCampaint_HighScore = 11; d.iNightmare_HighScore = 22; d.WEAPON_IN_USE = E.WEAPON.strong_0; d.HAT_N_USE = E.HAT.medium_0;
        d.SHIELD_IN_USE = E.SHIELD.weak_0; d.CURRENT_ARMOR = E.ARMOR.strong_0; d.SetItemActive(E.WEAPON.strong_0, true);
        d.SetItemActive(E.HAT.medium_0, true); d.SetItemActive(E.SHIELD.weak_0, true); d.SetItemActive(E.ARMOR.strong_0, true);
        d.SetSupport(E.SUPPORT.freeze, 9);
        TheDataManager.Instance.SaveDataPlayer();
        string saved = JsonUtility.ToJson(d);
        DataPlayer q = new Play(p.SaveDir).Data;
        // Save, then load into a new Play from the same folder; the JSON must match field for
        // field.
        Assert.Equal(saved, JsonUtility.ToJson(q));
        // In nightmare mode CURRENT_LEVEL and HIGH_SCORE read the nightmare values, 3 and 22.
        Assert.Equal(new[] { 3, 22, 9 }, new[] { q.CURRENT_LEVEL, q.HIGH_SCORE, q.GetSupport(E.SUPPORT.freeze).iValue });
        Assert.True(q.IsItemActived(E.ARMOR.strong_0));
    }
}
