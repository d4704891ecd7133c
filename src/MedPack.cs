using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

/// <summary>
/// Class responsible for the med pack screen.
/// </summary>
public class MedPack : MonoBehaviour
{
    #region Private Fields
    [SerializeField] private Text m_CashText;
    #endregion

    #region Public Methods

    /// <summary>
    /// Shows the player's cash.
    /// </summary>
    public void CheckCash()
    {
        m_CashText.text = "$ " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    }
    #endregion
}
