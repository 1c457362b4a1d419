/*
 * Drives an archer enemy. Init sets stats, spawn point and patrol path, and schedules a repeating
 * Attack. Update moves the archer along the path, and each Attack starts one or two delayed arrow
 * shots aimed near the player. The state these share is the path list and index, a movement gate
 * that opens 0.5 seconds after Init, and the freeze and death flags that each entry point checks
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyArcher : CharacterBase {
  public enum ARCHER_MOVE_STYLE { no_move, horizontal, horizontal_ziczac, square, triangle, vertical, vertical_ziczac }
  [Header("____ARCHER_____________")]
  [Space(20)]
  #region INSPECTOR
  [SerializeField]
  private Transform m_tranAttackPoin;
  [SerializeField]
  private GameObject objGround;
  public ARCHER_MOVE_STYLE eArcherMoveStyle;
  public TheEnumManager.SPEED eMoveSpeed;
  #endregion

  #region SHOT VARYABLES

  private WaitForSeconds _waittoshot = new WaitForSeconds(0.3f);

  private GameObject _objArrowToShot;
  private Transform _tranArrowToShot;
  private Arrow _ArrowToShot;
  private GameObject _objSmock;

  private bool bAllowMove = false;
  private bool bSuperEnemy;
  #endregion

  #region MOVING VARYABLES

  private float fMovingSpeed;
  private Vector2 vTargetPos;

  [SerializeField]
  private Transform MOVE_PATH_GROUP;
  private List<Vector2> LIST_PATH;

  private int iTotalPathPoint;
  private int iIndexPos = 0;

  private bool bMovingToRight = true;
  #endregion

  #region IMPLEMENT UNITY METHODS

  public override void Start() {
    base.Start();

    m_TranHP.localScale = Vector3.one;

    // Integer Random.Range gives 0..99, so 50 of 100 values fall below 50 and about half the
    // archers fire a second arrow per attack.
    if (Random.Range(0, 100) < 50) {
      bSuperEnemy = true;
    }
  }

  public override void Init() {
    _thisItemText.Hide();
    bAllowMove = false;
    // Movement stays blocked until ResetAllowMove runs 0.5 seconds later.
    Invoke("ResetAllowMove", 0.5f);

    CURRENT_POS = GetStartingPos();

    // ________ MOVING ________[
    if(MOVE_PATH_GROUP != null) {
      LIST_PATH = new List<Vector2>();

      for(int i = 0, iChildCount = MOVE_PATH_GROUP.childCount; i < iChildCount; i++) {
        // Child world positions are copied in child order before the group is hidden, and the
        // archer walks them in that order starting from the first.
        LIST_PATH.Add( MOVE_PATH_GROUP.GetChild(i).position );
      }

      iTotalPathPoint = LIST_PATH.Count;

      MOVE_PATH_GROUP.gameObject.SetActive(false);

      vTargetPos = LIST_PATH[0];

      fMovingSpeed = GameMath.GetSpeed(eMoveSpeed);
    }
    // ________ MOVING ________|

    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_enemy_appear);

    _objSmock = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_smock).GetObject();
    _objSmock.transform.position = CURRENT_POS;
    _objSmock.SetActive(true);

    WEAPON = DATA.GetWeapon();
    if(WEAPON) {
      DAMAGE = WEAPON.DAMAGE_FOR_ENEMY;

      if(IsBoss) {
        DAMAGE = WEAPON.DAMAGE_FOR_BOSS;
      }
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
    // Cancelling first keeps a repeated Init from stacking a second repeating Attack; the first
    // attack comes 3 seconds after Init, then every ATTACK_SPEED seconds.
    CancelInvoke("Attack");
    InvokeRepeating("Attack", 3, ATTACK_SPEED);

    m_CharacterOutfit.Init();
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

    // Both shot coroutines clear this flag, so for a super enemy it turns false when the first
    // shot ends while the second is still pending.
    bIsAttacking = true;

    StartCoroutine( IeShot(0.1f) );

    if(bSuperEnemy) {
      StartCoroutine( IeShot(1f) );
    }
  }

  private IEnumerator IeShot(float _time) {
    yield return new WaitForSeconds(_time);

    // Freeze is checked only here, after the delay; a freeze that starts during the 0.3-second
    // animation wait does not stop the arrow.
    if(!IsFreezeActived) {
      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_throw_arrow);
    
      m_AnimationManager.GetAnimation("attack").Play();
    
      yield return _waittoshot;
    
      // The arrow takes the weapon renderer's rotation and this archer as owner, then gets a
      // Bezier path from the attack point to GetTargetPos with 1.5 as the third argument.
      _objArrowToShot = Instantiate(WEAPON.objPrefab, m_tranAttackPoin.position, Quaternion.Euler(m_tranWeaponRender.eulerAngles));
      _tranArrowToShot = _objArrowToShot.transform;
      _ArrowToShot = _objArrowToShot.GetComponent<Arrow>();
      _ArrowToShot.Init(this);
      _ArrowToShot.SetBezierPath(m_tranAttackPoin.position, GetTargetPos(), 1.5f);
    
      if(IsBoss) {
        _tranArrowToShot.localScale = Vector3.one * 1.5f;
      } else {
        _tranArrowToShot.localScale = Vector3.one;
      }
    }

    bIsAttacking = false;
  }

  public Vector2 GetTargetPos() {
    // The archer aims exactly at the player only when GameMath's roll succeeds; otherwise the
    // target shifts sideways by up to 8 units at the player's height.
    if(GameMath.ConfigHitCharacterOfArcherShot()) {
      return Character.Instance.CURRENT_POS;
    }

    return new Vector2( Character.Instance.CURRENT_POS.x + Random.Range(-8f, 8f),
                        Character.Instance.CURRENT_POS.y);

  }

  /// <summary>
  /// The spawn box depends on the move style; the horizontal styles get a fixed x of 1, and no_move
  /// falls through to the final wide box.
  /// </summary>
  public override Vector2 GetStartingPos() {
    if( eArcherMoveStyle == ARCHER_MOVE_STYLE.vertical || 
        eArcherMoveStyle == ARCHER_MOVE_STYLE.vertical_ziczac) {
      return new Vector2( Random.Range(-1.5f, 7f), 0.5f );
    } 

    if( eArcherMoveStyle == ARCHER_MOVE_STYLE.triangle || 
        eArcherMoveStyle == ARCHER_MOVE_STYLE.square) {
      return new Vector2( Random.Range(-1.3f, 5.3f),
                          Random.Range(-1.0f, 1.3f));
    }

    if( eArcherMoveStyle == ARCHER_MOVE_STYLE.horizontal ||
        eArcherMoveStyle == ARCHER_MOVE_STYLE.horizontal_ziczac) {
      return new Vector2( 1,
                          Random.Range(-2f, 2f));
    }

    if( eArcherMoveStyle == ARCHER_MOVE_STYLE.horizontal_ziczac) {
      return new Vector2( Random.Range(-1.5f, 3f),
                          Random.Range(-1f, 2f));
    }

    return new Vector2(         Random.Range(-4.2f, 8f),
                                Random.Range(-1.79f, 3f));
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

    // This check also stops an archer whose path group was missing at Init.
    if(iTotalPathPoint == 0) {
      return;
    }

    if(eArcherMoveStyle == ARCHER_MOVE_STYLE.no_move) {
      return;
    }

    if(CURRENT_POS != vTargetPos) {
      // MoveTowards lands exactly on the target once it is within one frame's step, so the
      // equality test below is reliable.
      CURRENT_POS = Vector2.MoveTowards(CURRENT_POS, vTargetPos, Time.deltaTime * fMovingSpeed);

      if(CURRENT_POS == vTargetPos) {

        if(bMovingToRight) {
          // The index walks the path cyclically: with 4 points, 3 goes to 4 and wraps to 0; in the
          // other direction, 0 goes to -1 and wraps to 3.
          iIndexPos++;
          if(iIndexPos == iTotalPathPoint) {
            iIndexPos = 0;
          }
        } else {
          iIndexPos--;
          if(iIndexPos == -1) {
            iIndexPos = iTotalPathPoint - 1;
          }
        }

        vTargetPos = LIST_PATH[iIndexPos];
      }
    }
  }

  private void ResetAllowMove() {
    bAllowMove = true;
  }

  public override void Die() {
    base.Die();

    // The ground object is destroyed 2 seconds after the base death handling.
    Destroy(objGround, 2);
  }

  #endregion
}
