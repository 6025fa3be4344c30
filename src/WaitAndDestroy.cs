using UnityEngine;

public class waitAndDestroy : MonoBehaviour {

    public float waitTime = 5f;

	// Use this for initialization
	void Start () {
        // The delay is fixed here, so changing waitTime after Start has no effect.
        Destroy(gameObject, waitTime);
	}
}
