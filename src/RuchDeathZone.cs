/*
 * Moves a kill zone with the character at its starting offset and destroys anything entering its
 * trigger.
 */
using UnityEngine;

public class RuchDeathZone : MonoBehaviour {

    public GameObject Postac;
    private Vector3 roznica;

	// Use this for initialization
	void Start () {
        // The offset is measured once here, so the zone keeps that spacing.
        roznica = transform.position - Postac.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (Postac != null)
        {
           // Above half the starting height offset, only x follows; below -200 the zone also parks
           // at y = -20; otherwise it follows fully.
           if(Postac.transform.position.y >roznica.y/2)
            {
                transform.position = new Vector3(Postac.transform.position.x + roznica.x, transform.position.y, transform.position.z);
            }
           else if(Postac.transform.position.y < -200)
            {
                transform.position = new Vector3(Postac.transform.position.x + roznica.x, -20, transform.position.z);
            }
           else
            {
                transform.position = Postac.transform.position + roznica;
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        Object.Destroy(other.gameObject);
    }
}
