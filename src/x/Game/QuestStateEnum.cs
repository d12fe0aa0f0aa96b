namespace x.Game
{
    /// <summary>
    /// Where a quest stands for the player, in the order it goes through them.
    /// </summary>
    public enum QuestStateEnum
    {
        CAN_ACCEPT,
        ACCEPT,
        CAN_COMPLETE,
        DONE
    }
}
