namespace ZENVOVIK
{
    /// <summary>
    /// Constants shared by the game.
    /// </summary>
    public static class GeneralConstants
    {
        public const int AI_STATE_IDLE = 0;
    }
}
