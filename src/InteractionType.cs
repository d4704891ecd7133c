/// <summary>
/// Interactions of the player.
/// </summary>
public enum InteractionType
{
    ShowMiddleFinger,
    PlantTimerBomb,
    Dance
}
