/*
 * When this object is enabled, it hides the ball choice panel and shows the main menu panel again,
 * which are children 2 and 3 of the object tagged Canvas.
 */
using UnityEngine;

public class WcisnietyGuzikChooseBallWsteczSkrypt : MonoBehaviour {

    public void OnEnable()
    {
        Debug.Log("BALLS OFF");
        GameObject Panel = GameObject.FindGameObjectWithTag("Canvas");
        GameObject MusicPanel = Panel.transform.GetChild(1).gameObject;
        GameObject BallsPanel = Panel.transform.GetChild(2).gameObject;
        GameObject MainPanel = Panel.transform.GetChild(3).gameObject;

        BallsPanel.SetActive(false);
        MainPanel.SetActive(true);
    }
}
