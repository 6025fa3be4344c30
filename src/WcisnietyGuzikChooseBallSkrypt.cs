/*
 * When this object is enabled, it hides the main menu panel and shows the ball choice panel, which
 * are children 3 and 2 of the object tagged Canvas.
 */
using UnityEngine;

public class WcisnietyGuzikChooseBallSkrypt : MonoBehaviour {

    public void OnEnable()
    {
        Debug.Log("BALLS ON");
        GameObject Panel = GameObject.FindGameObjectWithTag("Canvas");
        GameObject MusicPanel = Panel.transform.GetChild(1).gameObject;
        GameObject BallsPanel = Panel.transform.GetChild(2).gameObject;
        GameObject MainPanel = Panel.transform.GetChild(3).gameObject;

        MainPanel.SetActive(false);
        BallsPanel.SetActive(true);
    }
}
