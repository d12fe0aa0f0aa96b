namespace App2.Cutscene
{
    /// <summary>
    /// What starts a cutscene (the "triggerType" of Cutscene/config and of each cutscene file).
    /// </summary>
    public enum CutsceneTriggerType
    {
        Area,
        BeforeBattle,
        AfterBattle,
        QuestFinish
    }
}
