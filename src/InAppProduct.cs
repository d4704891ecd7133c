/// <summary>
/// A product of the app store.
/// </summary>
public class InAppProduct
{
    public string itemName;

    //Product id set up in the store.
    public string itemId;

    //Cash the player receives.
    public int cashPurchased;
}
