using UnityEngine;

public class PlayAudio : MonoBehaviour {




		private AudioSource muzyka;//deklaracja dla komponentu AudioSource jako globalną

	// Use this for initialization
	void  Start () {
		muzyka = GetComponent<AudioSource>();
	  	// The clip comes from the settings object, which must be tagged UstawieniaGracza; this
	  	// object needs an AudioSource.
	  	GameObject Ustawienia =GameObject.FindGameObjectWithTag("UstawieniaGracza");
		UstawieniaGraczaSkrypt UstawieniaGracza = Ustawienia.GetComponent<UstawieniaGraczaSkrypt>();
		muzyka.clip=UstawieniaGracza.muzyka;
		muzyka.Play();

		}
	
	// Update is called once per frame
	void  Update () {
		
	}



}
