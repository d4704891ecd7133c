using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

/// <summary>
/// Class responsible for the purchase success popup.
/// </summary>
public class PurchaseSuccess : MonoBehaviour
{
    #region Private Fields
    [SerializeField] private Text m_CashText;
    #endregion

    #region Public Methods

    /// <summary>
    /// Adds the cash received and shows the amount.
    /// </summary>
    /// <param name="cash">Cash received.</param>
    public void OnPurchaseSuccess(int cash)
    {
        MainManager.MAIN_MANAGER.AddNewCash(cash);
        m_CashText.text = "$ " + cash;
    }
    #endregion
}
