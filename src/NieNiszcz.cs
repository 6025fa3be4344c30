using UnityEngine;

public class NieNiszcz : MonoBehaviour
{
   
    // Start is called before the first frame update
    void Start()
    {
        GameObject[] Ustawienia =GameObject.FindGameObjectsWithTag("UstawieniaGracza");
	// With two tagged settings objects, one is removed so only a single copy is carried across
	// scene loads.
	if (Ustawienia.Length == 2)
	{
		Object.Destroy(Ustawienia[1]);
	}
        DontDestroyOnLoad(transform.gameObject); 
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
