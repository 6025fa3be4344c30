using UnityEngine;

public class RuchTła : MonoBehaviour
{

    public GameObject Postac;
    private Vector3 roznica;
    // Start is called before the first frame update
    void Start()
    {
        roznica = transform.position - Postac.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Postac != null)
        {
            // Once Postac is over 70 ahead, the background leaps 140 forward; at x 0 with Postac
            // at 71 it moves to 140.
            if (Postac.transform.position.x - transform.position.x > 70)
            {
                transform.position = new Vector3(transform.position.x + 140, transform.position.y, transform.position.z);
            }

        }
    }
}
