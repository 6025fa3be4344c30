using UnityEngine;
    
public class WcisnietyPrzyciskExit : MonoBehaviour
{  
    public void Exit()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
        Application.Quit();
#endif
    }

    void Update()
    {}
}
