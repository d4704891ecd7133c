/// <summary>
/// Buildings with an interaction button; value 1 is the first sub button.
/// </summary>
public enum InteractionButtonType
{
    GunStore = 1,
    DanceBar = 2
}
