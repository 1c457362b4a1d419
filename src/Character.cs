/*
 * Sets up the player's hero. On Start it reads the equipped weapon, hat, shield and armor from
 * DATA, derives hit points, damage and defenses from them, and then announces the new health. On
 * each OnPlayerShot event it plays the attack, spawns the weapon's prefab at the attack point and
 * launches it along the arc the player input describes. The shield support raises a flag for a
 * time taken from the support's data.
 */
using UnityEngine;

public class Character : CharacterBase {
  public static Character Instance;

  [Header("____ HERO ____________")]
  [Space(20)]
  #region INSPECTOR
  public Transform m_tranAttackPoint;
  #endregion

  public bool IsShieldSuppportActived;

  #region SHOT VARIABLES
  private GameObject _objArrowToShot;
  private Arrow _ArrowToShot;
  #endregion

  #region IMPLEMENT UNITY METHODS

  private void Awake() {
    Instance = this;
  }

  public override void Start() {
    base.Start();

    _thisItemText.Hide();

    WEAPON = DATA.GetWeapon();
    HAT = DATA.GetHat();
    SHIELD = DATA.GetShield();
    ARMOR = DATA.GetArrmor();

    int _hp = DATA.BASE_HP;
    if(HAT) {
      // BASE_HP 100 with a hat giving 20 makes 120; the int cast drops any fraction.
      _hp += (int)(DATA.BASE_HP * (HAT.iConfig_HpExtral / 100f));
      DEFENSE_HAT = HAT.iConfig_Headshot;
    }

    if(SHIELD) {
      DEFENSE_SHIELD = SHIELD.iConfig_BaseDefense;
    }

    DAMAGE = WEAPON.DAMAGE_FOR_CHARACTER;

    if(ARMOR) {
      int _armorHp = ARMOR.iConfig_HP;
      if(SHIELD) {
        // The shield's bonus applies only to the armor's HP: armor 50 with shield 10 gives 55, so
        // 120 + 55 = 175 in all.
        _armorHp += (int)(_armorHp * SHIELD.iConfig_HpArmorExtral / 100f);
      }
      _hp += _armorHp;

      // The armor's bonus is a share of the weapon's base damage: 40 with 25 gives 40 + 10 = 50.
      DAMAGE += (int)(WEAPON.DAMAGE_FOR_CHARACTER * ARMOR.iConfig_DamageExtral / 100f);
    }

    ORIGINAL_HP = _hp;

    CURRENT_POS = GameMath.MAIN_CHARACTER_POS;

    m_CharacterOutfit.Init();

    TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
  }

  #endregion

  #region SHOT

  private void HandlePlayerShot() {
    if(isDie) {
      return;
    }

    m_AnimationManager.GetAnimation("attack").Play();
    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_throw_arrow);

    PlayerInput _input = MainCode_Gameplay.Instance.m_PlayerInput;
    float _angle = Vector2.Angle(_input.GetShottingDirection(), Vector2.right);
    // Vector2.Angle has no sign (0–180), so when vInputUp lies below the hero the angle is negated
    // to send the shot downward.
    if(_input.vInputUp.y < CURRENT_POS.y) {
      _angle = -_angle;
    }

    _objArrowToShot = Instantiate(WEAPON.objPrefab, m_tranAttackPoint.position, Quaternion.identity);
    _ArrowToShot = _objArrowToShot.GetComponent<Arrow>();
    // Init comes before launching so that the arrow knows its owner and passes through the hero's
    // own colliders.
    _ArrowToShot.Init(this);
    _ArrowToShot.SetTrajectoryPath(m_tranAttackPoint.position, _angle, _input.GetShottingForece());
  }

  #endregion

  #region SUPPORT

  public override void HandleActiveSupport(TheEnumManager.SUPPORT _support) {
    if(_support == TheEnumManager.SUPPORT.shield) {
      IsShieldSuppportActived = true;
      // Cancelling first restarts the timer on a second activation, so an earlier Invoke can't end
      // the new one early.
      CancelInvoke("ResetShieldSupport");
      Invoke("ResetShieldSupport", TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.shield)._supportData.fProccessTime);
    }
  }

  private void ResetShieldSupport() {
    IsShieldSuppportActived = false;
  }

  #endregion

  #region FUNCTION REGISTER

  public override void OnEnable() {
    base.OnEnable();

    TheEventManager.OnPlayerShot += HandlePlayerShot;
  }

  public override void OnDisable() {
    base.OnDisable();

    TheEventManager.OnPlayerShot -= HandlePlayerShot;
  }

  #endregion
}
