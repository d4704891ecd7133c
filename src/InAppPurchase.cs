using UnityEngine;

/// <summary>
/// Class responsible for buying products from the app store.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
    #region Public Fields
    public static InAppPurchase Instance;

    /// <summary>
    /// Raised when a product was paid.
    /// </summary>
    public static event System.Action<InAppProduct> OnPurchaseSuccess;
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Buys the product; raises OnPurchaseSuccess only when the store was paid.
    /// </summary>
    /// <param name="product">Product to buy.</param>
    public void OnPurchaseClicked(InAppProduct product)
    {
        if (AppStore.Purchase(product.itemId) && OnPurchaseSuccess != null)
        {
            OnPurchaseSuccess(product);
        }
    }
    #endregion
}
