using UnityEngine;

public class CameraScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
      transform.position = new Vector3(300.0f, 200.0f, -200.0f);
    }

    // Update is called once per frame
    void Update()
    {
      // The camera is re-pinned every frame, undoing any other movement of it.
      transform.position = new Vector3(300.0f, 200.0f, -200.0f);
    }
}
