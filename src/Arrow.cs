/*
 * Moves a thrown weapon each frame along one of three paths: a quadratic Bézier curve, an arc from
 * TrajectoryPath, or a straight line. It also turns the weapon to face the way it moves. Init must
 * be called first, since it takes the owner's weapon data that SetBezierPath reads; one of the two
 * Set…Path methods then starts the flight. Each frame a linecast over the step just taken looks
 * for a body, head or shield of another living character, and Hit ends the flight at the first one
 * found. A Bézier flight that ends unhit carries on straight, and leaving the play area destroys
 * the object.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
  public TheEnumManager.WEAPON eWeapon;
  public WeaponData DATA;
  public CharacterBase _CharacterOwner;
  public TheCollider _thisCollider;
  public GameObject _thisGameobject;

  /// <summary>
  /// Cached in Awake; CURRENT_POS goes through it, so the position can't be read or set before
  /// Awake has run.
  /// </summary>
  private Transform m_tran;

  #region FLY VARIABLES
  private enum FLY { none, bezier, trajectory, straight }
  /// <summary>
  /// With none, Update returns at once; a hit, a Fireball's curve end and leaving the play area all
  /// set it back to none.
  /// </summary>
  private FLY eFly = FLY.none;

  private Vector2 vStartPos, vControlPos, vEndPos;
  private float fDuration;
  private float fTime;

  private TrajectoryPath m_TrajectoryPath = new TrajectoryPath();
  private float fAngle, fForce;

  private Vector2 vVelocity;
  private Vector2 vPrePos, vNewPos;
  #endregion

  public Vector2 CURRENT_POS {
    set {
      m_tran.position = value;
    }

    get {
      return m_tran.position;
    }
  }

  #region IMPLEMENT UNITY METHODS

  protected virtual void Awake() {
    _thisGameobject = gameObject;
    m_tran = transform;
    _thisCollider = GetComponent<TheCollider>();
  }

  protected virtual void Update() {
    if(eFly == FLY.none) {
      return;
    }

    vPrePos = CURRENT_POS;

    switch(eFly) {
      case FLY.bezier:
        fTime += Time.deltaTime / fDuration;
        if(fTime > 1) {
          fTime = 1;
        }
        vNewPos = GetBezierPos(fTime);
        break;

      case FLY.trajectory:
        fTime += Time.deltaTime;
        vNewPos = m_TrajectoryPath.GetTrajectoryPos(vStartPos, fAngle, fForce, fTime);
        break;

      case FLY.straight:
        vNewPos = vPrePos + vVelocity * Time.deltaTime;
        break;
    }

    // paused: nothing moves
    if(Time.deltaTime == 0) {
      return;
    }

    // Returning before this on a paused frame keeps a zero step from turning the arrow to 0°,
    // because Atan2(0, 0) is 0.
    Vector2 _dir = vNewPos - vPrePos;
    m_tran.eulerAngles = new Vector3(0, 0, Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg);
    CURRENT_POS = vNewPos;

    // The test covers the segment from the old to the new position, so a collider crossed inside
    // one frame's step is still found.
    if(CheckHit(vPrePos, vNewPos)) {
      return;
    }

    if(eFly == FLY.bezier && fTime == 1) {
      if(this is Fireball) {
        eFly = FLY.none;
        Explosion();
        return;
      }

      // The curve's slope at t = 1 is 2·(end − control) per unit of t, and dividing by fDuration
      // makes it per second: end − control = (2, −2) with fDuration 0.5 gives (8, −8).
      vVelocity = 2 * (vEndPos - vControlPos) / fDuration;
      eFly = FLY.straight;
    }

    // There is no upper bound, so an arrow shot high keeps flying and can fall back into view.
    if(vNewPos.x > 10.5f || vNewPos.x < -10.5f || vNewPos.y < -5.5f) {
      eFly = FLY.none;
      Destroy(gameObject);
    }
  }

  protected virtual void OnEnable() {
    TheEventManager.OnFireballExplosion += HandleFireballExplosion;
  }

  protected virtual void OnDisable() {
    TheEventManager.OnFireballExplosion -= HandleFireballExplosion;
  }

  protected virtual void OnDestroy() {
    TheEventManager.PostEvent_DestroyArrow(this);
  }

  #endregion

  #region PUBLIC METHODS

  public void Init(CharacterBase _owner) {
    _CharacterOwner = _owner;
    DATA = _owner.WEAPON;
    eWeapon = DATA.eWeapon;
    // Marks the arrow as in flight; Hit later turns it to used_weapon. _thisCollider comes from
    // Awake, so Init must follow it.
    _thisCollider.eCollider = TheEnumManager.COLLIDER.is_weapon;

    TheEventManager.PostEvent_NewArrow(this);
  }

  // A curve from _from to _to, its control point above the middle; far and proximity weapons fly slower.
  public void SetBezierPath(Vector2 _from, Vector2 _to, float _time) {
    float _distance = Vector2.Distance(_from, _to);

    vStartPos = _from;
    vEndPos = _to;
    // From (0,0) to (4,0) the distance is 4, so the control point is (2,2).
    vControlPos = (_from + _to) / 2 + Vector2.up * (_distance * 0.5f);
    fDuration = _time / DATA.GetSpeed(_distance);
    fTime = 0;

    CURRENT_POS = _from;
    eFly = FLY.bezier;
  }

  // The arc PlayerInput draws with DrawTrajectoryPath.
  public void SetTrajectoryPath(Vector2 _origin, float _angle, float _force) {
    vStartPos = _origin;
    fAngle = _angle;
    fForce = _force;
    // On this path fTime counts seconds, not a 0–1 fraction as on the Bézier path.
    fTime = 0;

    CURRENT_POS = _origin;
    m_tran.eulerAngles = new Vector3(0, 0, _angle);
    eFly = FLY.trajectory;
  }

  public virtual void Explosion() {
  }

  #endregion

  private Vector2 GetBezierPos(float _t) {
    return (1 - _t) * (1 - _t) * vStartPos + 2 * (1 - _t) * _t * vControlPos + _t * _t * vEndPos;
  }

  private bool CheckHit(Vector2 _from, Vector2 _to) {
    RaycastHit2D[] _hits = Physics2D.LinecastAll(_from, _to);

    foreach(RaycastHit2D _hit in _hits) {
      TheCollider _collider = _hit.collider.GetComponent<TheCollider>();
      if(_collider == null) {
        continue;
      }

      if(_collider.eCollider != TheEnumManager.COLLIDER.body &&
          _collider.eCollider != TheEnumManager.COLLIDER.head &&
          _collider.eCollider != TheEnumManager.COLLIDER.shield) {
        continue;
      }

      CharacterBase _character = _collider.GetComponentInParent<CharacterBase>();
      if(_character == null || _character == _CharacterOwner || _character.isDie) {
        continue;
      }

      // A shield collider counts only while the character has a SHIELD; otherwise the line goes on
      // to what lies behind it.
      if(_collider.eCollider == TheEnumManager.COLLIDER.shield && _character.SHIELD == null) {
        continue;
      }

      Hit(_character, _collider);
      // Only the first qualifying entry is struck, so one arrow hits one character once.
      return true;
    }

    return false;
  }

  private void Hit(CharacterBase _character, TheCollider _collider) {
    eFly = FLY.none;

    if(this is Fireball) {
      Explosion();
      return;
    }

    _thisCollider.eCollider = TheEnumManager.COLLIDER.used_weapon;
    // Parenting makes the arrow move with the struck part for the second before it is destroyed.
    m_tran.SetParent(_collider.transform);
    Destroy(gameObject, 1f);

    switch(_collider.eCollider) {
      case TheEnumManager.COLLIDER.body:
        TheEventManager.PostEnemy_OnWeaponHitBody(_character, this);
        break;

      case TheEnumManager.COLLIDER.head:
        if(_character.HAT != null) {
          TheEventManager.PostEnemy_OnWeaponHitHat(_character, this);
        } else {
          TheEventManager.PostEnemy_OnWeaponHitHeadshot(_character, this);
        }
        break;

      case TheEnumManager.COLLIDER.shield:
        TheEventManager.PostEnemy_OnWeaponHitShield(_character, this);
        break;
    }
  }

  protected virtual void HandleFireballExplosion(Fireball _fireball) {
  }
}
