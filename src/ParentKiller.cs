using UnityEngine;

public class ParentKiller : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame: the container goes once its last child is destroyed.
		if(this.transform.childCount == 0)
			Object.Destroy(this.gameObject);
	}
}
