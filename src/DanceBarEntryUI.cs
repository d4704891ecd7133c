using UnityEngine;

/// <summary>
/// Class Responsible for initializing Entering dance bar.
/// </summary>
public class DanceBarEntryUI : MonoBehaviour {
    /// <summary>
    /// Function called by button to enter dance bar.
    /// </summary>
    public void OnOKClick()
    {
        // Entry plays the money sound and hides this prompt before entering the bar.
        ZENVOVIK.MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
        gameObject.SetActive(false);
        ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.EnterDanceBar();
    }
}
