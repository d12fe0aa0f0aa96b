namespace x.Game
{
    /// <summary>
    /// What a quest asks of the player (QuestManager.ToQuestType maps the table's mission kinds onto
    /// it); None and All are for quests without a kind and for filters.
    /// </summary>
    public enum QuestType
    {
        None,
        GETITEM,
        SCENE,
        TALK,
        POCKETPATH,
        LESSON,
        KILL,
        COLLECT_ITEM,
        All
    }
}
