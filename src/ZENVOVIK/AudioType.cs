namespace ZENVOVIK
{
    /// <summary>
    /// Kinds of pedestrian sounds.
    /// </summary>
    public enum AudioType
    {
        FallFromBuilding,
        PlayerNearBy,
        StealingCar,
        KilledPedestrian,
        Abuse,
        ProvokePedestrian,
        TriggerEnter,
        TriggerExit
    }
}
