/*
 * Gives a dropped item a sprite and a random upward impulse, then deactivates it once it leaves
 * the play area.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
  [SerializeField]
  private SpriteRenderer _thisSpriteRenderder;

  private Rigidbody2D _thisRigi;
  private Transform _thisTran;
  private GameObject _thisGameoject;

  private Vector2 vCurrentPos;

  #region LIFECYCLE
  void Awake() {
    _thisGameoject = gameObject;
    _thisTran = transform;
    _thisRigi = GetComponent<Rigidbody2D>();
  }
  #endregion
  #region PUBLIC METHODS
  public void SetSprite(Sprite _spt) {
    _thisSpriteRenderder.sprite = _spt;
  }

  public void AddForce() {
    // The x in -1..1 with y fixed at 1 keeps the push upward and at most 45 degrees sideways,
    // before it is scaled by 0.5 to 8.
    Vector2 v = new Vector2(Random.Range(-1f, 1f), 1);    
    _thisRigi.AddForce(v * Random.Range(0.5f, 8f), ForceMode2D.Impulse);
  }
  #endregion
  #region CYCLE
  void Update() {
    vCurrentPos = _thisTran.position;
    // Leaving through either side (beyond x ±10) or below y -6.3 deactivates the object rather
    // than destroying it.
    if(vCurrentPos.x > 10 || vCurrentPos.y < -6.3f || vCurrentPos.x < -10) {
      _thisGameoject.SetActive(false);
    }
  }
  #endregion
}
