/*
 * Drives a melee soldier that walks in from the right edge to a point just ahead of the player,
 * then strikes on the repeating Attack schedule once it has arrived. Its walking speed follows its
 * shield: slow while shielded, fast once the shield is removed, medium otherwise. Any hit on the
 * soldier pauses its walking briefly. Damage is delivered by posting a weapon-hit event against
 * the player rather than by a projectile.
 */
using UnityEngine;

public class EnemySoldier : CharacterBase {
  [Header("____ SOLDIER ____________")]
  [Space(20)]
  #region INSPECTOR
  public TheEnumManager.SPEED eSpeed;
  #endregion

  #region MOVING VARIABLES

  [SerializeField]
  private float fMovingSpeed;
  private Vector2 vCurrentPos;
  private Vector2 vTargetPos;
  /// <summary>
  /// Attack uses this to strike only after arrival; Move copies each MoveTowards step into
  /// CURRENT_POS, and MoveTowards ends exactly on the target.
  /// </summary>
  private bool bCompletedMove { get { return CURRENT_POS.x == vTargetPos.x; } }
  #endregion

  #region ATTACK VARIABLES
  private Arrow _soldierWeapon = new Arrow();
  #endregion

  private bool bAllowMove = true;

  #region IMPLEMENT UNITY METHODS

  public override void Start() {
    base.Start();

    m_TranHP.localScale = Vector3.one;
  }

  public override void Init() {
    _thisItemText.Hide();

    CURRENT_POS = GetStartingPos();

    vCurrentPos = CURRENT_POS;
    // The soldier stops 2 to 3 units to the right of the fixed main character position, at that
    // position's height.
    vTargetPos = new Vector2(   GameMath.MAIN_CHARACTER_POS.x + Random.Range(2f, 3f), 
                                GameMath.MAIN_CHARACTER_POS.y);

    WEAPON = DATA.GetWeapon();

    if(WEAPON) {
      DAMAGE = WEAPON.DAMAGE_FOR_ENEMY;

      if(IsBoss) {
        DAMAGE = WEAPON.DAMAGE_FOR_BOSS;
      }
    }

    // The weapon data and owner travel with the hit events that Shot posts.
    _soldierWeapon.DATA = WEAPON;
    _soldierWeapon._CharacterOwner = this;

    HAT = DATA.GetHat();
    if(HAT) {
      DEFENSE_HAT = HAT.iConfig_Headshot;
    }

    SHIELD = DATA.GetShield();
    if(SHIELD) {
      DEFENSE_SHIELD = SHIELD.iConfig_BaseDefense;
    }

    if(IsBoss) {
      ORIGINAL_HP = DATA.BASE_HP_BOSS;

      SetEffectBoss();
    } else {
      ORIGINAL_HP = DATA.BASE_HP;
    }

    ATTACK_SPEED = DATA.GetAttackSpeed();
    CancelInvoke("Attack");
    InvokeRepeating("Attack", 3, ATTACK_SPEED);

    m_CharacterOutfit.Init();

    if(SHIELD != null) {
      // Speed is chosen by whether a shield was equipped; SetSpeed also sets the walking animation
      // rate.
      SetSpeed(TheEnumManager.SPEED.slow);
    } else {
      SetSpeed(TheEnumManager.SPEED.medium);
    }

    fMovingSpeed = GameMath.GetSpeed(eSpeed);
  }

  public void Update() {
    Move();
  }

  #endregion

  #region ABSTRACT IMPLEMENTATION

  public override void Attack() {
    if(IsFreezeActived) {
      return;
    }

    if(isDie) {
      return;
    }

    if(Character.Instance.isDie) {
      return;
    }

    if(bCompletedMove) {
      bIsAttacking = true;

      // Animator speed is reset to 1 for the attack animation, whatever the walking speed.
      m_AnimationManager.m_Animator.speed = 1;
      m_AnimationManager.GetAnimation("attack").Play();

      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_axe);

      Invoke("Shot", 0.5f);
    }
  }

  public override Vector2 GetStartingPos() {
    return new Vector2(   10f, 
                            Character.Instance.CURRENT_POS.y);
  }

  public override void Move() {
    if(!bAllowMove) {
      return;
    }

    if(IsFreezeActived) {
      return;
    }

    if(isDie) {
      return;
    }

    if(Character.Instance.isDie) {
      return;
    }
    
    // The speed parameter drives the walk animation: 1 while approaching, 0 once at the target x.
    if(vCurrentPos.x != vTargetPos.x) {
      m_AnimationManager.m_Animator.SetFloat("speed", 1);
      vCurrentPos = Vector2.MoveTowards(vCurrentPos, vTargetPos, Time.deltaTime * fMovingSpeed);
      CURRENT_POS = vCurrentPos;
    } else {
      m_AnimationManager.m_Animator.SetFloat("speed", 0);
    }
  }

  private void SetSpeed(TheEnumManager.SPEED _speed) {
    eSpeed = _speed;
    fMovingSpeed = GameMath.GetSpeed(eSpeed);

    // Movement speed changes even while frozen, but the animator rate is left for
    // ResetFreezeSupport to apply once the freeze ends.
    if(IsFreezeActived) {
      return;
    }

    SetAnimationSpeed(eSpeed);
  }

  private void SetAnimationSpeed(TheEnumManager.SPEED _speed) {
    // Values outside these three cases leave the animator speed unchanged.
    switch(_speed) {
      case TheEnumManager.SPEED.slow:
        m_AnimationManager.m_Animator.speed = 0.7f;
        break;

      case TheEnumManager.SPEED.medium:
        m_AnimationManager.m_Animator.speed = 1;
        break;

      case TheEnumManager.SPEED.fast:
        m_AnimationManager.m_Animator.speed = 1.3f;
        break;
    }
  }

  public override void RemoveShield() {
    SetSpeed(TheEnumManager.SPEED.fast);
  }

  public override void RemoveHat() {
    // Losing the hat restores medium speed only while SHIELD is null.
    if(SHIELD == null) {
      SetSpeed(TheEnumManager.SPEED.medium);
    }
  }

  protected override void ResetFreezeSupport() {
    base.ResetFreezeSupport();

    SetAnimationSpeed(eSpeed);
  }
  #endregion

  private void Shot() {
    // The choice depends on whether the player has a shield when Shot runs, 0.5 seconds after the
    // swing.
    if(Character.Instance.SHIELD != null) {
      TheEventManager.PostEnemy_OnWeaponHitShield(Character.Instance, _soldierWeapon);
    } else {
      TheEventManager.PostEnemy_OnWeaponHitBody(Character.Instance, _soldierWeapon);
    }

    bIsAttacking = false;
  }

  public override void HandleOnWeaponHitBody(CharacterBase _character, Arrow _arrow) {
    base.HandleOnWeaponHitBody(_character, _arrow);

    // Hit events reach every character, so only the one hit pauses. Each hit queues its own
    // 0.4-second reset, so after rapid hits the earliest pending reset resumes walking.
    if(_character == this) {
      bAllowMove = false;
      Invoke("ResetAllowMove", 0.4f);
    }
  }

  public override void HandleOnWeaponHitHat(CharacterBase _character, Arrow _arrow) {
    base.HandleOnWeaponHitHat(_character, _arrow);

    if(_character == this) {
      bAllowMove = false;
      Invoke("ResetAllowMove", 0.4f);
    }
  }

  public override void HandleOnWeaponHitShield(CharacterBase _character, Arrow _arrow) {
    base.HandleOnWeaponHitShield(_character, _arrow);

    if(_character == this) {
      bAllowMove = false;
      Invoke("ResetAllowMove", 0.4f);
    }
  }

  private void ResetAllowMove() {
    bAllowMove = true;
  }
}
