/*
 * Plays the game end to end through Play, one scenario per test. Each new Play resets the engine,
 * points the save folder at a fresh directory (or a given one), seeds Random with 7 and loads
 * scene 0. A test then moves simulated time forward with Wait, presses buttons by name with Click
 * and reads the screen as lines of "path: text". Output lines such as "android: GameStart" or
 * "sound: music" record calls to the platform bridge and the sound player, and Count matches whole
 * lines. Menu waits 1.2 s past the splash and sets the coins, and Battle enters a fight with the
 * tutorial closed. Engine state is static, so the assembly turns off parallel tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using E = TheEnumManager;

public class JobTests
{
    /// <summary>
    /// Ui prefixes the popups drawn under the UI manager's canvas. Row matches the instantiated
    /// rows of the weapon list, so filtering screen lines on Row plus a field name gives one line
    /// per weapon, in list order.
    /// </summary>
    const string Ui = "TheUiManager/Canvas/", Row = "Canvas/Panel_weapon/List_weapon/Content/WeaponTrack(Clone)/";

    [Fact]
    public void Start_OpensTheMenuAfterOneSecond_WithTheManagersMadeOnce()
    {
        var play = new Play();
        // The splash is still active at 0.9 s and the menu by 1.2 s, which is why Menu waits 1.2
        // s. Scene loads land at the end of a frame, so each scene-changing click is followed by a
        // short wait.
        play.Wait(0.9f);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        play.Wait(0.3f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // One data manager after the menu loads, and one UI manager after the next scene change,
        // show that the managers outlive scene loads without duplicates.
        Assert.Single(Object.FindObjectsOfType<TheDataManager>());
        play.Click("buCampaign").Wait(0.2f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Single(Object.FindObjectsOfType<TheUiManager>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Menu_ShowsLevelsBestsCoinsAndTheEquippedGearFigures()
    {
        var p = new Play();
        DataPlayer d = p.Data;
        // The menu labels each level one below the stored counter, so 5 shows as 关卡 4 and 3 as 关卡
        // 2. Best scores and coins show as stored.
        d.iCampaint_CurrentLevel = 5; d.iCampaint_HighScore = 300; d.iNightmare_CurrentLevel = 3; d.iNightmare_HighScore = 120; d.iCoin = 77;
        d.WEAPON_IN_USE = E.WEAPON.strong_0; d.SHIELD_IN_USE = E.SHIELD.medium_0; d.HAT_N_USE = E.HAT.weak_0; d.CURRENT_ARMOR = E.ARMOR.weak_0;
        p.Wait(1.2f);
        string b = "Canvas/Panel_battle/", s = "Canvas/Stats/";
        Assert.Equal(new[] { "关卡 4", "最佳 300", "关卡 2", "最佳 120", "77" }, new[] { p.Text(b + "txtCampaint_CurrentLevel"),
            p.Text(b + "txtCampaint_HighScore"), p.Text(b + "txtNightmare_CurrentLevel"), p.Text(b + "txtNightmare_HighScore"), p.Text("Canvas/Coin/txtCoin") });
        // HP 100 + 10% hat + armor 50 raised 20% by the shield; damage 40 + 10% armor
        Assert.Equal(new[] { "170", "2", "1", "44" }, new[] { p.Text(s + "Hp/txtPlayer_Hp"), p.Text(s + "Shield/txtPlayer_Shield"),
            p.Text(s + "Hat/txtPlayer_Hat"), p.Text(s + "Damage/txtPlayer_Damage") });
    }

    [Fact]
    public void MenuTabs_SwitchPanels_AndSupportHidesTheCharacterAndFigures()
    {
        var p = new Play().Menu().Click("buTabSupport");
        Assert.True(p.Shows("Support_freeze/txtName: 冰冻"));
        // The support tab parks the menu character's body at x 1000 and removes the stat figures,
        // so Text returns null for the HP line.
        Assert.True(p.Shows("Canvas/Character/Body: hero_body at 1000.00"));
        Assert.Null(p.Text("Canvas/Stats/Hp/txtPlayer_Hp"));
        p.Click("buTabWeapon");
        Assert.True(p.Shows("Canvas/Character/Body: hero_body at -5.00, -2.00"));
        Assert.Equal("100", p.Text("Canvas/Stats/Hp/txtPlayer_Hp"));
        // The second weapon row's txtValue reads 20. The weapon-shop test equips that weapon,
        // after which the damage stat also reads 20.
        Assert.Equal("20", p.Screen.Split('\n').Where(l => l.StartsWith(Row + "txtValue")).ElementAt(1).Split(' ')[1]);
        p.Click("buShields");
        // Each sub-tab replaces the previous list, so the old track rows must be gone from the
        // screen.
        Assert.True(p.Shows("ShieldTrack(Clone)/txtName: 木盾") && !p.Shows("WeaponTrack"));
        p.Click("buHats");
        Assert.True(p.Shows("HatTrack(Clone)/txtName: 皮帽") && !p.Shows("ShieldTrack"));
        Assert.True(p.Click("buTabOutfit").Shows("ArmorTrack(Clone)/txtName: 布甲") && !p.Shows("HatTrack"));
        Assert.True(p.Click("buVideoReward").Shows("Iap_pack_FreeCoin/txtPackName: 免费金币") && !p.Shows("ArmorTrack"));
    }

    [Fact]
    public void WeaponShop_BuysEquipsAndRefusesWithTooFewCoins()
    {
        // With 300 coins, the third weapon at 480 brings up the 金币不足 note instead of a buying
        // frame.
        var p = new Play().Menu(300).Click("buTabWeapon").Click("buChoose", 3);   // 480 coins
        Assert.Equal("金币不足", p.Text(Ui + "Note/txtNote"));
        // Closing the note and choosing the unowned second weapon opens the buying frame with no
        // note. buBack then closes that frame and leaves the weapon panel on screen.
        p.Click("buClose").Click("buChoose", 2);
        Assert.Null(p.Text(Ui + "Note/txtNote"));
        Assert.True(p.Click("buBack").Shows("Canvas/Panel_weapon/buWeapons") && !p.Shows("BuyingFrame/buBuy"));
        p.Click("buChoose", 2).Click("buBuy");
        // The second weapon costs 240: 300 − 240 = 60, both in the data and in the coin label.
        Assert.Equal(60, p.Data.iCoin);
        Assert.Equal("60", p.Text("Canvas/Coin/txtCoin"));
        Assert.True(p.Data.IsItemActived(E.WEAPON.medium_0));
        // Buying only unlocks the item. WEAPON_IN_USE stays weak_0 until the owned row is chosen
        // once more.
        Assert.Equal(E.WEAPON.weak_0, p.Data.WEAPON_IN_USE);
        p.Click("buChoose", 2);
        Assert.Equal(E.WEAPON.medium_0, p.Data.WEAPON_IN_USE);
        Assert.Equal("20", p.Text("Canvas/Stats/Damage/txtPlayer_Damage"));
        // After equipping, the owned but unused first weapon offers 装备, the equipped second shows
        // 已装备, and the unowned third still shows its price of 480.
        Assert.Equal(new[] { "装备", "已装备", "480" }, p.Screen.Split('\n').Where(l => l.StartsWith(Row + "txtPrice")).Select(l => l.Split(' ')[1]));
    }

    [Fact]
    public void ShieldAndHatShop_BuyEquipRemove_WithTheirFigures()
    {
        // Shield 2 costs 300 (430 → 130) and hat 1 costs 130 (130 → 0), so both purchases spend
        // every coin. Each item is put on by a second buChoose on its owned row.
        var p = new Play().Menu(430).Click("buTabWeapon").Click("buShields").Click("buChoose", 2).Click("buBuy").Click("buChoose", 2);
        Assert.Equal(130, p.Data.iCoin);
        Assert.Equal("2", p.Text("Canvas/Stats/Shield/txtPlayer_Shield"));
        Assert.True(p.Shows("ShieldTrack(Clone)/txtArmorHpExtral: +20%"));
        p.Click("buHats").Click("buChoose", 1).Click("buBuy").Click("buChoose", 1);
        Assert.Equal(0, p.Data.iCoin);
        // Hat 1 shows a figure of 1 and raises HP by 10%: 100 → 110.
        Assert.Equal(new[] { "1", "110" }, new[] { p.Text("Canvas/Stats/Hat/txtPlayer_Hat"), p.Text("Canvas/Stats/Hp/txtPlayer_Hp") });
        p.Click("buRemove");
        Assert.Equal(E.HAT.none, p.Data.HAT_N_USE);
        Assert.Equal("0", p.Text("Canvas/Stats/Hat/txtPlayer_Hat"));
        p.Click("buShields").Click("buChoose", 3);
        Assert.Equal("金币不足", p.Text(Ui + "Note/txtNote"));
    }

    [Fact]
    public void ArmorShop_BuysEquipsAndRemoves()
    {
        // Armor 1 costs 150 (1000 → 850). Once worn it adds 50 HP (100 → 150) and lifts damage
        // from 10 to 11.
        var p = new Play().Menu(1000).Click("buTabOutfit").Click("buChoose", 1).Click("buBuy");
        Assert.Equal(850, p.Data.iCoin);
        p.Click("buChoose", 1);
        Assert.Equal(E.ARMOR.weak_0, p.Data.CURRENT_ARMOR);
        Assert.Equal(new[] { "150", "11" }, new[] { p.Text("Canvas/Stats/Hp/txtPlayer_Hp"), p.Text("Canvas/Stats/Damage/txtPlayer_Damage") });
        p.Click("buRemove");
        Assert.Equal(E.ARMOR.none, p.Data.CURRENT_ARMOR);
        Assert.Equal("100", p.Text("Canvas/Stats/Hp/txtPlayer_Hp"));
    }

    [Fact]
    public void MenuCharacter_WearsTheEquippedGear_AndThrows()
    {
        var p = new Play();
        // The gear is set in the data before Menu runs, so the character is dressed when it first
        // appears. The armor is put in use without being marked owned, and its sprite and cloak
        // are still drawn.
        p.Data.HAT_N_USE = E.HAT.weak_0; p.Data.CURRENT_ARMOR = E.ARMOR.medium_0;
        p.Data.SetItemActive(E.HAT.weak_0, true);
        p.Menu();
        Assert.True(p.Shows("Canvas/Character/Hat: hat_weak_0") && p.Shows("Canvas/Character/Armor: armor_medium_0") && p.Shows("Canvas/Character/Cloak: cloak_medium_0"));
        var animator = GameObject.Find("Character").GetComponent<Animator>();
        p.Click("buTabWeapon").Click("buHats").Click("buRemove").Wait(2.6f);
        Assert.False(p.Shows("Canvas/Character/Hat:"));
        // After the remove clicks, the animator has no state at 2.6 s and is in throw 0.3 s later,
        // so the menu throw starts within that window.
        Assert.Null(animator.currentState);
        p.Wait(0.3f);
        Assert.Equal("throw", animator.currentState);
    }

    [Fact]
    public void SupportShop_BuysOneMore_OrNotesTooFewCoins()
    {
        var p = new Play().Menu(100).Click("buTabSupport");
        string v = "Canvas/Panel_support/Support_freeze/txtValue";
        // Freeze starts at 2+1. Two buys of 50 coins each raise the stored count to 4 and take the
        // coins from 100 to 0.
        Assert.Equal("2+1", p.Text(v));
        p.Click("buBuy_freeze").Click("buBuy_freeze");
        Assert.Equal("4+1", p.Text(v));
        Assert.Equal(4, p.Data.GetSupport(E.SUPPORT.freeze).iValue);
        Assert.Equal(0, p.Data.iCoin);
        p.Click("buBuy_shield");
        Assert.Equal("金币不足", p.Text(Ui + "Note/txtNote"));
        // A refused buy leaves the shield support's count as it was.
        Assert.Equal("2+1", p.Text("Canvas/Panel_support/Support_shield/txtValue"));
    }

    [Fact]
    public void FreeCoins_ByVideo_FromTheButtonAndTheRewardRows()
    {
        var p = new Play().Menu();
        Assert.Equal("+300", p.Text("Canvas/buFreeCoin/txtFreeCoin"));
        p.Click("buFreeCoin");
        Assert.Equal(1, p.Count("android: PlayRewardVideo"));
        // Three rewards are collected: the menu button (+300, one PlayRewardVideo), then the
        // free-coin pack and the triple-coin pack on the video tab (one PlayAd each). Together
        // they bring the coins from 0 to 900, which is also written as JSON to the DATA_PLAYER
        // pref.
        p.Wait(0.1f).Click("buVideoReward").Click("Iap_pack_FreeCoin").Wait(0.1f).Click("Iap_TripleCoin_Ads").Wait(0.1f);
        Assert.Equal(2, p.Count("android: PlayAd"));
        Assert.Equal("900", p.Text("Canvas/Coin/txtCoin"));
        Assert.Contains("\"iCoin\":900", PlayerPrefs.GetString("DATA_PLAYER"));
    }

    [Fact]
    public void Settings_OpensAndCloses()
    {
        var p = new Play().Menu().Click("buSetting");
        Assert.True(p.Shows(Ui + "Setting/txtTitle: 设置"));
        Assert.False(p.Click("buClose").Shows(Ui + "Setting"));
    }

    [Fact]
    public void AndroidBridge_GameStartOnce_ContactUsHidden_GameFinishOnFirstVictory_BackQuits()
    {
        var p = new Play().Menu();
        Assert.False(p.Shows("buContactUs"));
        // Two battles with a trip to the menu between must still report GameStart only once.
        p.Battle().Click("buPause").Click("buMenu").Wait(0.2f).Battle();
        Assert.Equal(1, p.Count("android: GameStart"));
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory);
        p.Wait(0.1f);
        TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.victory);
        // Showing the victory popup twice, with a hide between, must report GameFinish only once.
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory);
        p.Wait(0.1f);
        Assert.Equal(1, p.Count("android: GameFinish"));
        // Escape stands for the Android back key. A frame later the engine has a quit request and
        // the bridge has logged Quit.
        Engine.PressKey(KeyCode.Escape);
        p.Wait(0.1f);
        Assert.True(Engine.QuitRequested);
        Assert.Contains("android: Quit", p.Out.ToString());
    }

    [Fact]
    public void Battle_StartsWithBackgroundLevelHeroInGearHudAndMusic()
    {
        var p = new Play();
        p.Data.iCampaint_CurrentLevel = 12; p.Data.HAT_N_USE = E.HAT.weak_0;
        p.Menu().Battle();
        // Level 12 loads bg_1, while nightmare level 1 below loads bg_0. The hat is drawn on the
        // hero's head at (−6.57, −2.46).
        Assert.True(p.Shows("bg_1(Clone): bg_1") && p.Shows("Hero(Clone)/Head/Hat: hat_weak_0 at -6.57, -2.46"));
        // With the weak hat, HP is 100 + 10% = 110 and the hat bar shows its single point. The
        // enemy bar starts empty.
        Assert.Equal(new[] { "关卡 12", "得分: 0", "110/110", "1/1", "fill 0.00" }, new[] { p.Text("HUD/txtLevel"), p.Text("HUD/txtScore"),
            p.Text("HUD/HpBar/txtValue"), p.Text("HUD/HatBar/txtValue"), p.Text("HUD/EnemyBar/Fill") });
        // Level 12 is built by the random path, logged as RANDOM LEVEL. Play's seed of 7 keeps the
        // ten generated enemies repeatable.
        Assert.Contains("log: *** RANDOM LEVEL ***", p.Out.ToString());
        Assert.Equal(10, TheLevel.Instance.LIST_ENEMY.Count);
        Assert.Equal(1, p.Count("sound: music"));
        // Nightmare switches the game mode. Its level counter is never set here, so the HUD shows
        // 关卡 1.
        p.Click("buPause").Click("buMenu").Wait(0.2f).Battle("buNightmare");
        Assert.Equal(E.GAME_MODE.nightmare, p.Data.eGAME_MODE);
        Assert.True(p.Shows("bg_0(Clone): bg_0"));
        Assert.Equal("关卡 1", p.Text("HUD/txtLevel"));
    }

    [Fact]
    public void AimAndShoot_DotsFollowTheArc_AndTheArrowFliesAlongIt()
    {
        var p = new Play().Menu().Battle().Aim(Play.From, Play.To);
        Vector2 ball = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.name == "Ball(Clone)").transform.position;
        // The first aim dot sits where the arrow would be after 0.1 × 0.02 = 0.002 s. Arc's force
        // is min(|(2, 3)|, 7) × 22/5 + 5 ≈ 3.606 × 4.4 + 5 ≈ 20.86.
        Assert.True(Vector2.Distance(Play.Arc(0.1f * 0.02f), ball) < 0.01f, ball.ToString());
        p.Release();
        // Release hides the dots by moving them to x 1000.
        Assert.True(p.Shows("Ball(Clone): ball at 1000.00"));
        p.Wait(0.25f);
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        Assert.Equal(Play.Hero, arrow._CharacterOwner);
        // After 0.25 s the arrow is at Arc(0.25) ≈ (−6.57 + 0.6 + 3.64, −3.66 + 0.4 + 3.74 − 0.92)
        // ≈ (−2.33, −0.44).
        Assert.True(Vector2.Distance(Play.Arc(0.25f), arrow.CURRENT_POS) < 0.01f, arrow.CURRENT_POS.ToString());
    }

    [Fact]
    public void ArrowHits_BodyShieldHatHeadshot_ScoreDamageAndDrops()
    {
        var p = new Play().Menu().Battle().Wait(2);
        // Pin freezes the first enemy on the arc at 0.3 s and strips its gear, so each standard
        // shot lands inside the 0.4 s wait. A body hit costs 10 HP.
        CharacterBase e = Play.Pin(Play.Enemies[0], Play.Arc(0.3f));
        int hp = e.CURRENT_HP;
        p.Shoot().Wait(0.4f);
        Assert.Equal(hp - 10, e.CURRENT_HP);
        Assert.True(p.Shows("TextScore(Clone): -10"));
        // A shield with 1 defense point breaks on the next shot.
        e.SHIELD = TheWeaponManager.Instance.GetShield(E.SHIELD.weak_0); e.DEFENSE_SHIELD = 1;
        p.Shoot().Wait(0.4f);
        Assert.Null(e.SHIELD);
        // Lowering the enemy by 0.9 puts its hat and head in the arrow's path. The hat's 2 points
        // take two shots, and the first leaves 1 shown above the enemy.
        Play.Pin(e, Play.Arc(0.3f) - new Vector2(0, 0.9f));
        e.HAT = TheWeaponManager.Instance.GetHat(E.HAT.medium_0); e.DEFENSE_HAT = 2;
        p.Shoot().Wait(0.4f);
        Assert.Equal(1, e.DEFENSE_HAT);
        Assert.True(p.Shows(e.name + "/ItemText/Content: 1"));
        p.Shoot().Wait(0.4f);
        Assert.Null(e.HAT);
        Assert.Equal(2, p.Count("sound: sfx_drop_shield") + p.Count("sound: sfx_drop_hat"));
        p.Shoot().Wait(0.4f);
        // The fifth shot is a headshot that kills, and the score over all five shots comes to 75.
        Assert.True(e.isDie && p.Shows("HUD/txtHeadshot: 爆头!"));
        Assert.Equal("得分: 75", p.Text("HUD/txtScore"));
        // The dead enemy drops its weapon and stops drawing it.
        Assert.True(p.Shows("DropItem(Clone): weapon_") && !e.m_tranWeaponRender.GetComponent<SpriteRenderer>().sprite);
        p.Wait(1.2f);
        // The body stays for a while: its object still exists at 1.2 s and is destroyed by 1.9 s,
        // after which it compares false.
        Assert.True(e);
        p.Wait(0.7f);
        Assert.False(e);
    }

    [Fact]
    public void Enemies_ComeOverTime_AtMostEight_ActAndTheLastIsABoss()
    {
        var p = new Play();
        p.Data.iNightmare_CurrentLevel = 10;
        p.Menu().Battle("buNightmare");
        Play.Hero.ORIGINAL_HP = 1000000;    // and a hat that lasts: the hero outlives the wave
        Play.Hero.HAT = TheWeaponManager.Instance.GetHat(E.HAT.medium_0);
        Play.Hero.DEFENSE_HAT = 1000;
        var seen = new System.Collections.Generic.HashSet<string>();
        int most = 0;
        // Over 32 one-second steps, the loop records the most enemies active at once and each
        // projectile type together with its owner's type.
        for (int s = 0; s < 32; s++)
        {
            p.Wait(1);
            most = System.Math.Max(most, Play.Enemies.Count);
            foreach (Arrow a in Object.FindObjectsOfType<Arrow>()) seen.Add(a.GetType().Name + " of " + a._CharacterOwner.GetType().Name);
        }
        Assert.Equal(8, most);
        Assert.Contains("Arrow of EnemyArcher", seen);
        Assert.Contains("Fireball of EnemyMagic", seen);
        Assert.True(Play.Hero.CURRENT_HP < Play.Hero.ORIGINAL_HP);
        // At least one soldier has walked left past x = −3.5, toward the hero.
        Assert.Contains(Play.Enemies.OfType<EnemySoldier>(), s => s.CURRENT_POS.x < -3.5f);
        // Killing every active non-boss and waiting 7 s brings the boss, entry 9 of the list, into
        // play.
        foreach (CharacterBase e in Play.Enemies.Where(x => !x.IsBoss)) p.Kill(e);
        p.Wait(7);
        CharacterBase boss = TheLevel.Instance.LIST_ENEMY[9];
        Assert.True(boss.IsBoss && boss.gameObject.activeSelf && !TheLevel.Instance.LIST_ENEMY[8].IsBoss);
        // Boss HP on nightmare level 10 is (40 + 23) × 2 × 10 = 1260.
        Assert.Equal((40 + 23) * 2 * 10, boss.ORIGINAL_HP);
        Assert.True(p.Shows("/FreezePoint/BossEffect(Clone): boss_aura"));
    }

    [Fact]
    public void Supports_FreezeStopsEnemies_ShieldGuardsTheHero_EachUseSpendsOne()
    {
        var p = new Play().Menu().Battle().Wait(2);
        CharacterBase e = Play.Enemies[0];
        // One freeze spends a support (2 → 1) and shows ice. The enemy holds its position through
        // 4.5 s and thaws before 5.1 s.
        p.Click("buSupport_freeze");
        Vector2 at = e.CURRENT_POS;
        Assert.True(e.IsFreezeActived && p.Shows("Ice(Clone): ice"));
        Assert.Equal("1", p.Text("HUD/buSupport_freeze/txtValue"));
        Assert.Equal(1, p.Data.GetSupport(E.SUPPORT.freeze).iValue);
        p.Wait(4.5f);
        Assert.Equal(at, e.CURRENT_POS);
        p.Wait(0.6f);
        Assert.False(e.IsFreezeActived);
        // While the shield support is up, the enemy's hit on the hero leaves 100/100. After 5.1 s
        // the shield is gone and the same hit takes e.DAMAGE.
        p.Click("buSupport_shield").Hit(TheEventManager.PostEnemy_OnWeaponHitBody, Play.Hero, e);
        Assert.Equal("100/100", p.Text("HUD/HpBar/txtValue"));
        Assert.Equal("1", p.Text("HUD/buSupport_shield/txtValue"));
        p.Wait(5.1f).Hit(TheEventManager.PostEnemy_OnWeaponHitBody, Play.Hero, e);
        Assert.Equal(100 - e.DAMAGE + "/100", p.Text("HUD/HpBar/txtValue"));
    }

    [Fact]
    public void Victory_NextLevelGiftBestCountUpDoubleCoinsAndAdAfterLevelThree()
    {
        var p = new Play();
        p.Data.iCampaint_CurrentLevel = 3;
        p.Menu().Battle().Wait(10);
        p.Shell.Send("AdManager", "GetChannel", "3");
        foreach (CharacterBase e in Play.Enemies) p.Kill(e);
        // Victory does not appear at once; it shows within 1.2 s of the last kill.
        Assert.False(p.Shows(Ui + "Victory"));
        p.Wait(1.2f);
        string v = Ui + "Victory/Panel/";
        Assert.Equal(new[] { "关卡 3", "得分: 150" }, new[] { p.Text(v + "txtLevel"), p.Text(v + "txtScore") });
        // The win already moves the level from 3 to 4, adds a 10-coin gift and records 150 as the
        // best.
        Assert.Equal(new[] { 4, 10, 150 }, new[] { p.Data.iCampaint_CurrentLevel, p.Data.iCoin, p.Data.iCampaint_HighScore });
        p.Wait(5);
        Assert.Equal(new[] { "最佳: 150", "+10" }, new[] { p.Text(v + "txtBest"), p.Text(v + "txtCoinGift") });
        Assert.True(p.Shows(v + "HighscoreIcon: new_best"));
        // Watching the ad doubles the gift, 10 → 20 coins, and the gift label follows.
        p.Click("buWatchAds").Wait(0.1f);
        Assert.Equal(20, p.Data.iCoin);
        Assert.Equal("+20", p.Text(v + "txtCoinGift"));
        p.Click("buContinue").Wait(0.1f);
        Assert.Equal("关卡 4", p.Text("HUD/txtLevel"));
        // Continue opens level 4, and one full-screen video has been counted by this point.
        Assert.Equal(1, AdManager.Instance.fullscreenVideoTimes);
    }

    [Fact]
    public void GameOver_AfterTwoSeconds_ContinueBringsANewHero_OrMenu()
    {
        var p = new Play().Menu().Battle().Wait(2);
        Character first = Play.Hero;
        // A headshot from the first enemy kills the hero. The game-over popup appears between 1.8
        // and 2.1 s later.
        p.Kill(first, Play.Enemies[0]).Wait(1.8f);
        Assert.False(p.Shows(Ui + "GameOver"));
        p.Wait(0.3f);
        Assert.True(p.Shows(Ui + "GameOver/txtTitle: 游戏结束"));
        // Continue brings a new, living hero at 100/100 and puts the game back in the playing
        // state.
        p.Click("buContinue").Wait(0.1f);
        Assert.False(p.Shows(Ui + "GameOver"));
        Assert.True(Play.Hero != first && !Play.Hero.isDie);
        Assert.Equal("100/100", p.Text("HUD/HpBar/txtValue"));
        Assert.True(MainCode_Gameplay.Instance.GAME_MANAGER.IsCurrent(GameManager.GAME_STATUS.playing));
        p.Kill(Play.Hero, Play.Enemies[0]).Wait(2.1f).Click("buMenu").Wait(0.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Pause_StopsTimeAndAiming_ResumeGoesOn()
    {
        var p = new Play();
        p.Data.iCampaint_CurrentLevel = 2;
        p.Menu().Battle().Click("buPause");
        Assert.True(p.Shows(Ui + "Pause/txtTitle: 暂停"));
        // While paused, 3 s bring no enemy and a shot throws nothing. After resume, 2 s bring one
        // enemy and the shot throws one arrow.
        p.Wait(3).Shoot();
        Assert.Empty(Play.Enemies);
        Assert.Equal(0, p.Count("sound: sfx_throw_arrow"));
        p.Click("buResume");
        Assert.False(p.Shows(Ui + "Pause"));
        p.Wait(2).Shoot();
        Assert.Single(Play.Enemies);
        Assert.Equal(1, p.Count("sound: sfx_throw_arrow"));
    }

    [Fact]
    public void Tutorial_OnLevelOne_StopsTimeUntilClosed()
    {
        // Campaign level 1 opens the tutorial and holds timeScale at 0 until buClose sets it back
        // to 1. From level 2 on, no tutorial opens.
        var p = new Play().Menu().Click("buCampaign").Wait(0.1f);
        Assert.True(p.Shows(Ui + "Tutorial/txtTutorial: 按住拖动瞄准，松开射箭"));
        Assert.Equal(0, Time.timeScale);
        p.Click("buClose");
        Assert.False(p.Shows(Ui + "Tutorial"));
        Assert.Equal(1, Time.timeScale);
        p.Data.iCampaint_CurrentLevel = 2;
        p.Click("buPause").Click("buMenu").Wait(0.2f).Click("buCampaign").Wait(0.1f);
        Assert.False(p.Shows(Ui + "Tutorial"));
    }

    [Fact]
    public void Progress_IsSavedAndLoadedAcrossRuns()
    {
        // Of the 500 coins, 240 (weapon 2) + 130 (hat 1) + 50 (one freeze) are spent, leaving the
        // 80 checked after the reload.
        var p = new Play().Menu(500).Click("buTabWeapon").Click("buChoose", 2).Click("buBuy").Click("buChoose", 2)
            .Click("buHats").Click("buChoose", 1).Click("buBuy").Click("buChoose", 1).Click("buTabSupport").Click("buBuy_freeze");
        p.Data.iCampaint_CurrentLevel = 4; p.Data.iCampaint_HighScore = 250;
        p.Click("buTabBattle").Battle().Click("buPause").Click("buMenu").Wait(0.1f);
        // A new Play on the same save folder must restore everything: level 4 shows as 关卡 3,
        // damage 20, hat 1, HP 110, and freeze at 3+1.
        p = new Play(p.SaveDir).Wait(1.2f);
        Assert.Equal(new[] { "80", "20", "1", "110", "关卡 3", "最佳 250" }, new[] { p.Text("Canvas/Coin/txtCoin"), p.Text("Canvas/Stats/Damage/txtPlayer_Damage"),
            p.Text("Canvas/Stats/Hat/txtPlayer_Hat"), p.Text("Canvas/Stats/Hp/txtPlayer_Hp"),
            p.Text("Canvas/Panel_battle/txtCampaint_CurrentLevel"), p.Text("Canvas/Panel_battle/txtCampaint_HighScore") });
        Assert.Equal("3+1", p.Click("buTabSupport").Text("Canvas/Panel_support/Support_freeze/txtValue"));
        Assert.True(p.Data.IsItemActived(E.WEAPON.medium_0) && p.Data.IsItemActived(E.HAT.weak_0));
    }

    [Fact]
    public void Ads_BannerAndNativeAfterThreeSeconds_BannerAgainWhenClosed_ChannelAndEveryThirdFullScreenOnMi()
    {
        var p = new Play().Wait(2.9f);
        Assert.Equal(0, p.Count("android: PlayBanner"));
        p.Wait(0.2f);
        // The banner and native ads are requested between 2.9 and 3.1 s after start.
        Assert.Equal(new[] { 1, 1 }, new[] { p.Count("android: PlayBanner"), p.Count("android: PlayNative2") });
        p.Shell.Send("AdManager", "OnBannerClosed", null);
        // Once the bridge reports the banner closed, the next banner is requested between 14.8 and
        // 15.2 s later.
        p.Wait(14.8f);
        Assert.Equal(1, p.Count("android: PlayBanner"));
        p.Wait(0.4f);
        Assert.Equal(2, p.Count("android: PlayBanner"));
        for (int i = 0; i < 3; i++) TheAdsManager.Instance.ShowFullAds();
        p.Shell.Send("AdManager", "GetChannel", "3");
        Assert.Equal(ChannelType.ChannelType_Mi, AdManager.Instance.CurrentChannel);
        for (int i = 0; i < 5; i++) TheAdsManager.Instance.ShowFullAds();
        // Three full-screen requests before any channel is set, then five on Mi, produce a single
        // video.
        Assert.Equal(1, p.Count("android: PlayFullScreenVideo"));
    }

    [Fact]
    public void Effects_PooledAutoDestroyedParticlesOffCloudsDriftDropsFallAndVanish()
    {
        var p = new Play();
        p.Data.iCampaint_CurrentLevel = 2;
        p.Menu().Battle();
        Transform cloud = GameObject.Find("Cloud").transform;
        float x = cloud.position.x;
        p.Wait(2);
        Assert.True(cloud.position.x < x);
        CharacterBase e = Play.Enemies[0];
        // The hero's hit on the enemy shows blood and a −10 score text, and the enemy's hit on the
        // hero follows.
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitBody, e).Hit(TheEventManager.PostEnemy_OnWeaponHitBody, Play.Hero, e);
        GameObject blood = GameObject.Find("Blood(Clone)");
        Assert.True(blood && p.Shows("TextScore(Clone): -10"));
        p.Wait(1.1f);
        Assert.False(blood.activeSelf || p.Shows("TextScore(Clone)"));
        p.Hit(TheEventManager.PostEnemy_OnWeaponHitBody, Play.Hero, e);
        // The next hit reuses the deactivated blood object instead of creating a new one.
        Assert.Same(blood, GameObject.Find("Blood(Clone)"));
        p.Kill(e);
        DropItem drop = Object.FindObjectOfType<DropItem>();
        float y = drop.transform.position.y;
        // The kill's drop falls over 1.8 s and is deactivated by 3.3 s.
        p.Wait(1.8f);
        Assert.True(drop.transform.position.y < y);
        p.Wait(1.5f);
        Assert.False(drop.gameObject.activeSelf);
    }

    [Fact]
    public void Library_TrajectoryPathSingletonsAndSpeeds()
    {
        var path = new TrajectoryPath();
        // GetTrajectoryPos moves force × t along the angle and subtracts 14.7 t² in y. Straight up
        // for 1 s gives 10 − 14.7 = −4.7. Flat from (1, 2) for 0.5 s gives (1 + 5, 2 − 3.675) =
        // (6, −1.675).
        Vector2 up = path.GetTrajectoryPos(Vector2.zero, 90, 10, 1), flat = path.GetTrajectoryPos(new Vector2(1, 2), 0, 10, 0.5f);
        Assert.True(Vector2.Distance(new Vector2(0, -4.7f), up) < 1e-4f && Vector2.Distance(new Vector2(6, -1.675f), flat) < 1e-4f);
        Assert.Same(Singleton<System.Text.StringBuilder>.Get(), Singleton<System.Text.StringBuilder>.Get());
        new Play();
        TheSoundManager sound = Object.FindObjectOfType<TheSoundManager>();
        Assert.Same(sound, TheSoundManager.Instance);
        // Destroy takes effect after a frame. The manager then compares false, and Get gives null.
        TheSoundManager.Destroy();
        Engine.Frame();
        Assert.False(sound);
        Assert.Null(TheSoundManager.Get());
        // GameMath.GetSpeed maps slow, medium and fast to 0.8, 2 and 3.5.
        Assert.Equal(new[] { 0.8f, 2, 3.5f }, new[] { E.SPEED.slow, E.SPEED.medium, E.SPEED.fast }.Select(GameMath.GetSpeed));
    }
}
