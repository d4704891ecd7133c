/*
 * Each frame points the map camera straight down, turned to the player camera's heading, and
 * centers it over the main character on the ground plane.
 */
using UnityEngine;
using ZENVOVIK;

/// <summary>
/// Class Responsible for updating the MiniMap.
/// </summary>
public class MiniMap : MonoBehaviour {

    #region Private Fields
    [SerializeField] private Transform m_PlayerCam;

    [SerializeField] private Transform m_MapCam;

    #endregion

    #region MonoBehaviour Methods
    private void Update()
    {
        m_MapCam.rotation = Quaternion.Euler(90, m_PlayerCam.eulerAngles.y, 0);
        // The camera keeps its own height.
        m_MapCam.position = new Vector3(MainManager.MAIN_MANAGER.mainCharacter.transform.position.x, m_MapCam.position.y, MainManager.MAIN_MANAGER.mainCharacter.transform.position.z);
    }
    #endregion
}
