/*
 * Keeps the camera at a fixed offset from the character each frame.
 */
using UnityEngine;

public class RuchKamery : MonoBehaviour {

    public GameObject Postac;
    private Vector3 roznica;

    // Use this for initialization
    void Start () {
        // The offset is shifted ahead by half, and back in z by all, of game speed times
        // horizontal speed; e.g. 2 × 10 gives +10 x and −20 z.
        roznica = new Vector3(transform.position.x - Postac.transform.position.x + Postac.GetComponent<RuchPostaci>().PrędkośćGry*(Postac.GetComponent<RuchPostaci>().PrędkośćPostaciX/2), transform.position.y - Postac.transform.position.y, transform.position.z - Postac.transform.position.z-Postac.GetComponent<RuchPostaci>().PrędkośćGry * Postac.GetComponent<RuchPostaci>().PrędkośćPostaciX);
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (Postac != null)
        {
            transform.position = Postac.transform.position + roznica;
        }
    }
}
