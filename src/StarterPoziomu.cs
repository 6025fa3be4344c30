/*
 * Sets up a level when the scene starts. It reads the shared UstawieniaGraczaSkrypt settings
 * object found by tag and plays the chosen music, resuming a saved position. The clip name then
 * sets the character's PrędkośćGry and optional visual extras, and an intro row of black cubes is
 * laid out. Each frame it returns to the menu once the character is gone and, for one clip, keeps
 * a label beside the character.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StarterPoziomu : MonoBehaviour
{
	public GameObject UstawieniaGraczaObiekt, CzarnaKostka, Postać;
	public Material CzerwonyZwykly;
	private float DlugoscIntra,timer;
	private MeshRenderer mr;
	private AudioSource audio;
	private GameObject[] cubes;
	private int nyan;
	public float scaleFactor = 10000;

	void Start()
    {
		GameObject UstawieniaGraczaObiekt = GameObject.FindGameObjectWithTag ("UstawieniaGracza");
		UstawieniaGraczaSkrypt UstawieniaGraczaSkrypt = UstawieniaGraczaObiekt.GetComponent<UstawieniaGraczaSkrypt> ();

		//AUDIO
		audio = GetComponent<AudioSource> ();
		audio.clip = UstawieniaGraczaSkrypt.muzyka;
		audio.Play ();

		// A nonzero time is the playback position saved when the level was restarted with R, and
		// playback resumes 0.1 seconds past it.
		if (UstawieniaGraczaSkrypt.time != 0) {
			audio.time = UstawieniaGraczaSkrypt.time+0.1f;
		}

		//FindTags
		GameObject Postać = GameObject.FindGameObjectWithTag ("Postac");
		GameObject MainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		GameObject nyanLabel = GameObject.FindGameObjectWithTag ("NyanCat");

		GameObject VHSfilter = MainCamera.transform.GetChild (0).gameObject;

		//DejaVU VHS Filter
		if (audio.clip) {
			// The clip's asset name picks the game speed. Any name not listed, like having no clip
			// at all, gives a speed of 1.
			switch (audio.clip.name) {
			case "TNT": 
				nyanLabel.SetActive (false);
				Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 1.05f;
				break;
			case "All Star": 
				nyanLabel.SetActive (false);
				Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 1.7419f;
				break;
			case "Nyan Cat":
				// Tells Update to move the label every frame.
				nyan = 1;
				nyanLabel.SetActive (true);
				Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 2.3784f;
				break;
			case "Deja Vu":
				VHSfilter.SetActive (true);
				nyanLabel.SetActive (false);
				Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 2.5894f;
				break;
			default:
				nyanLabel.SetActive (false);
				Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 1f;
				break;
			}
		} else {
			nyanLabel.SetActive (false);
			Postać.GetComponent<RuchPostaci> ().PrędkośćGry = 1f;
		}

		//Speed ON
		Debug.Log (audio.name+", SPEED: "+Postać.GetComponent<RuchPostaci> ().PrędkośćGry+" BPM");

		DlugoscIntra = UstawieniaGraczaSkrypt.IntroKratki;

		//Instancja klocków czarnych jako intro
		for (int i = 0; i < DlugoscIntra; i++) 
		{
			Vector3 pos = new Vector3 (i+0.5f,-0.5f,0);
			Instantiate (CzarnaKostka, pos, Quaternion.identity);
		}
		Debug.Log (UstawieniaGraczaSkrypt.SkinPostaci);
	}
	void Update ()
	{
		GameObject Postać = GameObject.FindGameObjectWithTag ("Postac");
		// Update checks this every frame, so the menu loads whenever no object tagged Postac
		// exists.
		if (Postać == null) {
			SceneManager.LoadScene ("menu");
		}
		if (nyan == 1) {
			GameObject nyanLabel = GameObject.FindGameObjectWithTag ("NyanCat");
			// Positions the label from the inspector-assigned Postać field, not from the tagged
			// object found above.
			nyanLabel.transform.position = new Vector3 (this.Postać.transform.position.x + 2f,this.Postać.transform.position.y +2,9.5f);
		}
	}

}
