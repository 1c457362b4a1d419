/*
 * Drives a fireball-casting enemy. Init sets stats and spawn point and schedules a repeating
 * Attack. Each Attack runs a coroutine that casts a burst of fireballs at the player and then
 * teleports the enemy to a new random point. bIsAttacking stays true from the start of the attack
 * until after the teleport.
 */
using UnityEngine;
using System.Collections;

public class EnemyMagic : CharacterBase {
  #region INSPECTOR
  [SerializeField]
  private Transform m_tranAttackPoin;
  [SerializeField]
  private GameObject objGround;
  #endregion

  #region ANIMATION VARIABLES
  private WaitForSeconds _waitToCompletedAnimation = new WaitForSeconds(0.3f);
  private WaitForSeconds _waitToNextShot = new WaitForSeconds(0.5f);
  private WaitForSeconds _waitToChangePos = new WaitForSeconds(1f);

  private int iShotNumber = 1;
  /// <summary>
  /// This is re-evaluated on every read, so for non-bosses each read can draw a new random count.
  /// </summary>
  private int iNumberShot { get { return GameMath.GetNumberShotOfMagic(IsBoss); } }

  private GameObject objSmock;
  #endregion

  #region ATTACK VARIABLES
  private GameObject _objFireballToShot;
  private Fireball _fireball;
  [Header("_____ FIRE PREFAB _____")]
  [Space(20)]
  [SerializeField]
  private GameObject objFireBall;
  #endregion

  public override void Start() {
    base.Start();

    m_TranHP.localScale = Vector3.one;
  }

  #region IMPLEMENT UNITY METHODS
  public override void Init() {
    _thisItemText.Hide();

    CURRENT_POS = GetStartingPos();

    if(IsBoss) {
      // Bosses always cast the boss fireball; unlike the archer and soldier, they keep
      // DAMAGE_FOR_ENEMY as their damage.
      WEAPON = DATA.GetWeapon(TheEnumManager.WEAPON.fireball_boss);
    } else {
      WEAPON = DATA.GetWeapon();
    }

    if(WEAPON) {
      DAMAGE = WEAPON.DAMAGE_FOR_ENEMY;
    }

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
    // The first attack comes 3 seconds after Init, then every ATTACK_SPEED seconds; cancelling
    // first prevents duplicate schedules when Init runs again.
    InvokeRepeating("Attack", 3, ATTACK_SPEED);

    m_CharacterOutfit.Init();

    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_enemy_appear);

    objSmock = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_smock).GetObject();
    objSmock.transform.position = CURRENT_POS;
    objSmock.SetActive(true);
  }
  #endregion

  #region ABSTRACT IMPLEMENTATION

  public override Vector2 GetStartingPos() {
    return new Vector2(  Random.Range(-4.2f, 8f),
                                Random.Range(-1.79f, 3f));
  }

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

    bIsAttacking = true;

    StartCoroutine( IeShot(0.1f) );
  }

  public Vector2 GetTargetPos() {
    return new Vector2( Character.Instance.CURRENT_POS.x + Random.Range(-3f, 3f),
                        Character.Instance.CURRENT_POS.y);
  }

  private IEnumerator IeShot(float _time) {
    yield return new WaitForSeconds(_time);

    if(!IsFreezeActived) {
      // The loop bound reads iNumberShot on each check, so the burst length is re-rolled per
      // iteration rather than fixed at the start.
      for(int i = 0; i < iNumberShot; i++) {
        m_AnimationManager.GetAnimation("attack").Play();
      
        yield return _waitToCompletedAnimation;
      
        _objFireballToShot = Instantiate(WEAPON.objPrefab, m_tranAttackPoin.position, Quaternion.Euler(m_tranWeaponRender.eulerAngles));
        _fireball = _objFireballToShot.GetComponent<Fireball>();
        _fireball.Init(this);
        // The third argument grows with the shot index: 1, 1.5, then 2 for a three-shot burst.
        _fireball.SetBezierPath(m_tranAttackPoin.position, GetTargetPos(), 1f + (0.5f * i) );
      
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_fireball);
      
        yield return _waitToNextShot;
      }
    }

    // The 1-second wait and the teleport still happen when the enemy was frozen and cast nothing;
    // ChangePos applies its own freeze check.
    yield return _waitToChangePos;

    ChangePos();

    bIsAttacking = false;
  }

  // :: FOR EASY GAMEPLAY
  private void ChangePos() {
    if(isDie) {
      return;
    }

    if(IsFreezeActived) {
      return;
    }

    // Pooled smoke appears at the old spot and again at the new one.
    objSmock = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_smock).GetObject();
    objSmock.transform.position = CURRENT_POS;
    objSmock.SetActive(true);

    CURRENT_POS = GetStartingPos();

    objSmock = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_smock).GetObject();
    objSmock.transform.position = CURRENT_POS;
    objSmock.SetActive(true);

    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_enemy_appear);
  }

  public override void Die() {
    base.Die();

    // The ground object is destroyed 2 seconds after the base death handling.
    Destroy(objGround, 2);
  }

  #endregion
}
