/*
 * Drifts a cloud leftward at a random slow speed and random size, jumping it back to x = 12 once
 * it reaches x = -12, always at its starting height.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

  #region VARYABLES
  private Transform _thisTran;
  private Vector3 vTargetPos;
  private Vector3 vOriginalPos;
  private Vector3 vCurrentPos;
  private float fSpeed;
  #endregion
  // Use this for initialization
  void Start () {
    _thisTran = transform;
    fSpeed = Random.Range(0.1f, 0.5f);
    _thisTran.localScale = Vector3.one * Random.Range(0.5f, 2.5f);

    vCurrentPos = _thisTran.position;

    vTargetPos = new Vector3( -12, vCurrentPos.y, 0);
    vOriginalPos = new Vector3(12, vCurrentPos.y, 0);
  }
	
	// Update is called once per frame
	void Update () {
    // Vector2.MoveTowards drops z, and the targets have z 0; it returns the target exactly once
    // within reach, so the equality below triggers the wrap.
    vCurrentPos = Vector2.MoveTowards(vCurrentPos, vTargetPos, Time.deltaTime * fSpeed);

    if(vCurrentPos == vTargetPos) {
      vCurrentPos = vOriginalPos;
    }

    _thisTran.position = vCurrentPos; 
	}
}
