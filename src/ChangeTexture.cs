using UnityEngine;

public class ChangeTexture : MonoBehaviour
{
	public Material black;
	MeshRenderer mr;
    // Start is called before the first frame update
    void Start()
    {
		mr =GetComponent<MeshRenderer> ();
		// Requires an object tagged UstawieniaGracza that carries UstawieniaGraczaSkrypt;
		// assigning material gives this renderer its own copy.
		GameObject Ustawienia =GameObject.FindGameObjectWithTag("UstawieniaGracza");
		UstawieniaGraczaSkrypt UstawieniaGracza = Ustawienia.GetComponent<UstawieniaGraczaSkrypt>();
		mr.material = UstawieniaGracza.SkinPostaci;
	 }

    // Update is called once per frame
    void Update()
    {
		
    }
}
