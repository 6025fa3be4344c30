/*
 * When enabled, it applies the assigned Material as the chosen skin in three places: the tagged
 * settings object, the character's ChangeTexture and the preview ball's renderer.
 */
using UnityEngine;

public class WcisnietyGuzikiSkrypt : MonoBehaviour
{
	public Material Material;
	public GameObject Postać;
	public GameObject ShowBall;
	
	public void OnEnable()
	{
		GameObject UstawieniaGraczaObiekt = GameObject.FindGameObjectWithTag("UstawieniaGracza");
		UstawieniaGraczaSkrypt UstawieniaGraczaSkrypt = UstawieniaGraczaObiekt.GetComponent<UstawieniaGraczaSkrypt> ();
		UstawieniaGraczaSkrypt.SkinPostaci = Material;
        Postać.GetComponent<ChangeTexture>().black = Material;
        ShowBall.GetComponent<MeshRenderer>().material = Material;
    }
}
