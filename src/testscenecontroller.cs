using UnityEngine;

public class testscenecontroller : MonoBehaviour {

    public Transform crosshair;
    public GameObject explosion;
    public LayerMask mask;
    public float range = 100f;

	void Update () {
        
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        // The crosshair moves, and Fire1 places an explosion, only when the ray hits a mask layer
        // within range.
        if(Physics.Raycast(ray, out hit, range, mask))
        {
            crosshair.position = hit.point;
            // The crosshair's up axis is turned to the surface normal so it lies on the surface.
            crosshair.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            if(Input.GetButtonDown("Fire1"))
            Instantiate(explosion, hit.point, Quaternion.identity);
        }
	}
}
