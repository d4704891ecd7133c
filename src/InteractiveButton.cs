using UnityEngine;

/// <summary>
///  Class Resposnible for managing Interactive button.
/// </summary>
public class InteractiveButton : MonoBehaviour
{
    #region Private Fields

    //Button rotation.
    [SerializeField] private Transform m_ButtonRotate;

    //Button rotation speed.
    [SerializeField] private float m_ButtonRotateSpeed;

    //Array of sub interactive button.
    [SerializeField] private GameObject[] m_SubInteractiveButtons;
    
    //current sub interactive button index.
    private int m_SubInteractiveButtonIndex = 0;
    
    //preview button on car.
    [SerializeField] private GameObject m_VehicleMiddleFinger;
   
    //bomb test button on car.
    [SerializeField] private GameObject m_VehicleTimeBomb;

    //dance bar test button on car.
    [SerializeField] private GameObject m_DanceBar;
    #endregion

    #region MonoBehaviour Methods
     // Update is called once per frame
    private void Update()
    {
        // The spinner turns only while shown; it is hidden once sub buttons are opened.
        if (m_ButtonRotate.gameObject.activeSelf) {
            m_ButtonRotate.Rotate(m_ButtonRotate.forward * m_ButtonRotateSpeed * Time.deltaTime);
        }
    }
    /// <summary>
    /// Resets all sub interactive buttons
    /// </summary>
    private void OnDisable()
    {
        // Closing the panel hides all sub buttons and restores the spinner for the next open.
        for (int i = 0; i < m_SubInteractiveButtons.Length; i++)
        {
            m_SubInteractiveButtons[i].SetActive(false);
        }
        m_ButtonRotate.gameObject.SetActive(true);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Selecting UI
    /// </summary>
    public void OnButtonClick()
    {
        m_ButtonRotate.gameObject.SetActive(false);
        // Shows the sub button chosen by the last ToggleInteractionButton call, index 0 by
        // default.
        m_SubInteractiveButtons[m_SubInteractiveButtonIndex].SetActive(true);
    }
    
    /// <summary>
    /// Selects which sub interactive button to show.
    /// </summary>
    /// <param name="interactionButtonType"></param>
    /// <param name="toggle"></param>
    public void ToggleInteractionButton(InteractionButtonType interactionButtonType, bool toggle)
    {
        // Enum values start at 1 for the first sub button, so value 1 maps to index 0; the toggle
        // argument is not used.
        m_SubInteractiveButtonIndex = (int)interactionButtonType - 1;
    }
    
    public void ToggleButton(InteractionType buttonType, bool toggle)
    {
        switch (buttonType)
        {
            case InteractionType.ShowMiddleFinger:
                break;

            case InteractionType.PlantTimerBomb:
                // The vehicle bomb button may be unassigned, so it is checked first.
                if (m_VehicleTimeBomb)
                {
                    m_VehicleTimeBomb.SetActive(toggle);
                }
                break;

            case InteractionType.Dance:
                m_DanceBar.SetActive(toggle);
                break;
        }
    }
    #endregion
}
