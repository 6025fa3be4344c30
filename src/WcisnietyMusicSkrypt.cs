/*
 * When enabled, it stores this button's clip as the level music in the tagged settings object. A
 * null clip is stored too, and the log then reports that nothing was chosen.
 */
using UnityEngine;

public class WcisnietyMusicSkrypt : MonoBehaviour
{
    public AudioClip muzyka;
    public GameObject Postać;
    
    public void OnEnable()
    {
        GameObject UstawieniaGraczaObiekt = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        UstawieniaGraczaSkrypt UstawieniaGraczaSkrypt = UstawieniaGraczaObiekt.GetComponent<UstawieniaGraczaSkrypt>();
        UstawieniaGraczaSkrypt.muzyka = muzyka;
        if (muzyka == null)
        Debug.Log("Wybrano: Zaden utwor");
        else
        Debug.Log("Wybrano: "+muzyka.name);
    }
}
