using UnityEngine;
using ZENVOVIK;

/// <summary>
/// Class Responsible for Managing the Building.
/// </summary>
public class Building : MonoBehaviour {

    #region Private Fields
    [SerializeField] private InteractionButtonType m_BuildingType;

    [SerializeField] private GameObject m_BuildingModel;

    /// <summary>
    /// Position when entering the building.
    /// </summary>
    [SerializeField] private Transform m_EnterSpawnPoint;

    /// <summary>    
    /// Position when exiting the building.
    /// </summary>
    [SerializeField] private Transform m_ExitSpawnPoint;

    [SerializeField] private GameObject m_PurchaseTrigger;

    #endregion

    #region Public Methods

    /// <summary>
    /// Function to toggle interior buildings. (Active/Inactive)
    /// </summary>
    /// <param name="toggle">True = Active; False = Inactive.</param>
    public void ToggleBuilding(bool toggle)
    {
        // Only gun stores and dance bars have interiors; other types are ignored.
        switch (m_BuildingType)
        {
            case InteractionButtonType.GunStore:
            case InteractionButtonType.DanceBar:
                // The minimap hides while inside and returns on leaving.
                UIManager.Instance.ToggleScreen(ScreenType.MiniMap, !toggle);
                m_BuildingModel.SetActive(toggle);
                break;
        }
    }

    /// <summary>
    /// Function responsible for toggling building purchase trigger.
    /// </summary>
    /// <param name="toggle">True = Active; False = Inactive.</param>
    public void TogglePurchaseTrigger(bool toggle)
    {
        switch (m_BuildingType)
        {
            case InteractionButtonType.GunStore:
                // Only gun stores have a purchase trigger; other types leave it untouched.
                m_PurchaseTrigger.SetActive(toggle);
                break;
        }
    }
    #endregion

    #region Public Variables

    /// <summary>
    /// Returns Enter position for this building.
    /// </summary>
    public Vector3 EnterPosition
    {
        get { return m_EnterSpawnPoint.position; }
    }

    /// <summary>
    /// Returns Exit position for this building.
    /// </summary>
    public Vector3 ExitPosition
    {
        get { return m_ExitSpawnPoint.position; }
    }

    /// <summary>
    /// Returns building type.
    /// </summary>
    public InteractionButtonType Type { get { return m_BuildingType; } }

    #endregion
}
