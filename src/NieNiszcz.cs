using UnityEngine;

public class NieNiszcz : MonoBehaviour
{
   
    // Start is called before the first frame update
    void Start()
    {
        GameObject[] Ustawienia =GameObject.FindGameObjectsWithTag("UstawieniaGracza");
	// With two tagged settings objects, this fresh one is removed, so only the copy carried across
	// scene loads, with the player's choices, stays.
	if (Ustawienia.Length == 2)
	{
		Object.Destroy(gameObject);
	}
        DontDestroyOnLoad(transform.gameObject); 
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
