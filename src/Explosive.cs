/*
 * Destroys its object once hitpoints drop to zero or below, checked each frame: it spawns a
 * replacement and an explosion effect in place, then pushes each rigidbody within radius away.
 */
using UnityEngine;

public class explosive : MonoBehaviour {

    public Transform spawnobject;
    public GameObject explosion;
    public float hitpoints = 100;
    public float radius = 3.0f;
    public float power = 100f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (hitpoints<=0){
            Instantiate(spawnobject, transform.position, transform.rotation);
            Instantiate(explosion, transform.position, Quaternion.identity);
            Vector3 V = transform.position;
            Collider[] colliders = Physics.OverlapSphere(V,radius);
            foreach (Collider hit in colliders){
                if (hit.GetComponent<Rigidbody>() != null) {
                    var anotherRigidBody = hit.GetComponent<Rigidbody>();
                    // Force fades from power at the centre to zero at radius; the upward modifier
                    // of 3 adds lift.
                    anotherRigidBody.AddExplosionForce(power, V, radius,3);
                }
            }

                Destroy(gameObject);
        }
	}

    private void Damage (float damage){
        hitpoints -= damage;
    }
}
