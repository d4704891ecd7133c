/// <summary>
/// Screens toggled by UIManager.
/// </summary>
public enum ScreenType
{
    MiniMap,
    GameUI,
    GunStore,
    DanceBarEntry,
    Wasted,
    FadeBG,
    BuyMedPack,
    InApp,
    PurchaseSuccess
}
