using UnityEngine;
using ZENVOVIK;

/// <summary>
/// Class responsible for partying pedestrians to display in DanceBar Scene.
/// </summary>
public class DanceBar : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private Pedestrian[] m_PartyPedestrian;
    #endregion

    #region MonoBehaviour Methods
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
        // Leaving the dance bar respawns every party pedestrian so the next visit starts fresh.
        for (int i = 0; i < m_PartyPedestrian.Length; i++)
        {
            m_PartyPedestrian[i].Respawn();
        }
    }
    #endregion
}
