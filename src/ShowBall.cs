/*
 * Gives this object's mesh the skin material chosen in the tagged player-settings object at start.
 */
using UnityEngine;

public class ShowBall : MonoBehaviour
{
    public GameObject Postac;
    MeshRenderer mr;
    // Start is called before the first frame update
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
        GameObject Ustawienia = GameObject.FindGameObjectWithTag("UstawieniaGracza");
        UstawieniaGraczaSkrypt UstawieniaGracza = Ustawienia.GetComponent<UstawieniaGraczaSkrypt>();
        // Assigning sharedMaterial uses that material itself rather than a per-renderer copy.
        mr.sharedMaterial = UstawieniaGracza.SkinPostaci;
        
    }
}
