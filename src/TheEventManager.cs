/*
 * The game's static events, and a Post method for each that raises it when anyone listens.
 */
public class TheEventManager
{
    /// <summary>
    /// Each delegate type fixes what its events' handlers receive; GameEvent carries nothing.
    /// </summary>
    public delegate void GameEvent();
    public delegate void CharacterEvent(CharacterBase _character);
    public delegate void WeaponHitEvent(CharacterBase _character, Arrow _arrow);
    public delegate void ArrowEvent(Arrow _arrow);
    public delegate void FireballEvent(Fireball _fireball);
    public delegate void SupportEvent(TheEnumManager.SUPPORT _support);

    #region GAME EVENTS
    /// <summary>
    /// Static events keep their handlers across scene loads. Arrow and Character add theirs in
    /// OnEnable and remove them in OnDisable, so disabled objects get no calls.
    /// </summary>
    public static event GameEvent OnUpdateInfo;
    public static event GameEvent OnChangeOutfit;
    public static event GameEvent OnUpdatePlayerHealth;
    public static event GameEvent OnGameWin;
    public static event GameEvent OnGameOver;
    public static event GameEvent OnLoadLevelDone;
    public static event GameEvent OnStartLevel;
    /// <summary>
    /// Character.HandlePlayerShot listens here; the event is raised by PostGameEvent_OnPLayerShot.
    /// </summary>
    public static event GameEvent OnPlayerShot;
    public static event GameEvent OnShowPopup;
    public static event GameEvent OnHidePopup;
    /// <summary>
    /// TheAdsManager raises this after an x2_giftcoin reward video has played.
    /// </summary>
    public static event GameEvent OnX2Coin;

    /// <summary>
    /// Handlers run at once, in the order they were added; an exception in one skips those after
    /// it.
    /// </summary>
    public static void PostGameEvent_OnUpdateInfo() { OnUpdateInfo?.Invoke(); }
    public static void PostGameEvent_OnChangeOutfit() { OnChangeOutfit?.Invoke(); }
    public static void PostGameEvent_OnUpdatePlayerHealth() { OnUpdatePlayerHealth?.Invoke(); }
    public static void PostGameEvent_OnGameWin() { OnGameWin?.Invoke(); }
    public static void PostGameEvent_OnGameOver() { OnGameOver?.Invoke(); }
    public static void PostGameEvent_OnLoadLevelDone() { OnLoadLevelDone?.Invoke(); }
    public static void PostGameEvent_OnStartLevel() { OnStartLevel?.Invoke(); }
    public static void PostGameEvent_OnPLayerShot() { OnPlayerShot?.Invoke(); }
    public static void PostGameEvent_OnShowPopup() { OnShowPopup?.Invoke(); }
    public static void PostGameEvent_OnHidePopup() { OnHidePopup?.Invoke(); }
    public static void PostGameEvent_OnX2Coin() { OnX2Coin?.Invoke(); }
    #endregion

    #region CHARACTER AND WEAPON EVENTS
    public static event CharacterEvent OnCharacterDie;
    /// <summary>
    /// Arrow.Hit raises one of the four hit events after the arrow has been marked used_weapon and
    /// parented to the struck collider. A head hit counts as a hat hit when the character wears a
    /// hat, and as a headshot otherwise.
    /// </summary>
    public static event WeaponHitEvent OnWeaponHitBody;
    public static event WeaponHitEvent OnWeaponHitHat;
    public static event WeaponHitEvent OnWeaponHitShield;
    public static event WeaponHitEvent OnWeaponHitHeadshot;
    /// <summary>
    /// OnNewArrow is raised from Arrow.Init and OnDestroyArrow from Arrow.OnDestroy, so every arrow
    /// that is destroyed is reported, whether it hit or left the play area.
    /// </summary>
    public static event ArrowEvent OnNewArrow;
    public static event ArrowEvent OnDestroyArrow;
    /// <summary>
    /// Arrow subscribes its virtual HandleFireballExplosion, which does nothing in Arrow itself.
    /// </summary>
    public static event FireballEvent OnFireballExplosion;
    /// <summary>
    /// SupportButton raises this after a support's count has been lowered.
    /// </summary>
    public static event SupportEvent OnActivedSupport;

    public static void PostEnemy_OnCharacterDie(CharacterBase _character) { OnCharacterDie?.Invoke(_character); }
    public static void PostEnemy_OnWeaponHitBody(CharacterBase _character, Arrow _arrow) { OnWeaponHitBody?.Invoke(_character, _arrow); }
    public static void PostEnemy_OnWeaponHitHat(CharacterBase _character, Arrow _arrow) { OnWeaponHitHat?.Invoke(_character, _arrow); }
    public static void PostEnemy_OnWeaponHitShield(CharacterBase _character, Arrow _arrow) { OnWeaponHitShield?.Invoke(_character, _arrow); }
    public static void PostEnemy_OnWeaponHitHeadshot(CharacterBase _character, Arrow _arrow) { OnWeaponHitHeadshot?.Invoke(_character, _arrow); }
    public static void PostEvent_NewArrow(Arrow _arrow) { OnNewArrow?.Invoke(_arrow); }
    public static void PostEvent_DestroyArrow(Arrow _arrow) { OnDestroyArrow?.Invoke(_arrow); }
    public static void PostEvent_FireballExplosion(Fireball _fireball) { OnFireballExplosion?.Invoke(_fireball); }
    public static void PostEvent_ActivedSupport(TheEnumManager.SUPPORT _support) { OnActivedSupport?.Invoke(_support); }
    #endregion
}
