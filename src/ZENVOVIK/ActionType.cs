namespace ZENVOVIK
{
    /// <summary>
    /// Actions fired by animation events.
    /// </summary>
    public enum ActionType
    {
        ThrowGrenade,
        PlantTimerBomb
    }
}
