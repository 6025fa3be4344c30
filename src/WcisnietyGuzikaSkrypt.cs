/*
 * When enabled, it copies this object's shared mesh material into the UGO settings and the
 * character's ChangeTexture, then disables itself.
 */
using UnityEngine;

public class WcisnietyGuzikaSkrypt : MonoBehaviour
{
	public Material Material;
	public GameObject UGO;
	public GameObject Postać;

	public void OnEnable()
	{
		UstawieniaGraczaSkrypt UstawieniaGraczaSkrypt = UGO.GetComponent<UstawieniaGraczaSkrypt> ();
		UstawieniaGraczaSkrypt.SkinPostaci = GetComponent<MeshRenderer> ().sharedMaterial;
		Postać.GetComponent<ChangeTexture> ().black = GetComponent<MeshRenderer> ().sharedMaterial;
		gameObject.SetActive(false);
	}
}
