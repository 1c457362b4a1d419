/*
 * Destroys its object delayTime seconds after Awake, using the value set before Awake runs.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    public float delayTime;

	void Awake () {
        Invoke("DestroySelf", delayTime);
	}

    void DestroySelf() {
        Destroy(this.gameObject);
    }
}
