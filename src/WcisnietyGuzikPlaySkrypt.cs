/*
 * Loads the Poziom level scene as soon as this object is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WcisnietyGuzikPlaySkrypt : MonoBehaviour {

	public void OnEnable()
	{
		SceneManager.LoadScene("Poziom");  
	}

}
