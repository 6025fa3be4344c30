using UnityEngine;
using UnityEngine.SceneManagement;
public class UstawieniaGraczaSkrypt : MonoBehaviour
{

	public int PoziomTrudnosci;
	public float IntroKratki;
	public float TempoBnM;
	public Material SkinPostaci;
	public GameObject  Postac;
	public AudioClip muzyka;
	public float time;
	// Use this for initialization
	void Start ()
	{
	}
	void Update()
	{
		if (Input.GetKey ("escape"))
		{
			#if UNITY_EDITOR
			UnityEditor.EditorApplication.isPlaying = false;
			#else
			Application.Quit ();
			#endif
		}
		if (Input.GetKeyDown ("r"))
		{
			if (GameObject.FindGameObjectWithTag ("Postac")) {
				GameObject SO = GameObject.FindGameObjectWithTag ("SO");
				time = SO.GetComponent<AudioSource> ().time;
				SceneManager.LoadScene ("Poziom");
			}
		}
		if (Input.GetKey ("space"))
		{
			if (GameObject.FindGameObjectWithTag ("Postac")) 
			{
				time = 0;
				SceneManager.LoadScene ("menu");
			}
		}
	}
}
