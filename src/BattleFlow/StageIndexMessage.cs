namespace BattleFlow
{
    /// <summary>
    /// Broadcast when a staged battle moves to another stage: the stage's index.
    /// </summary>
    public class StageIndexMessage : ArmyEvents.ArmyEvent
    {
        public int index;
    }
}
