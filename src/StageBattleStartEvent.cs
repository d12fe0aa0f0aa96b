/*
 * A battle start event that also carries the id of the stage being fought.
 */
using BattleCore;

public class StageBattleStartEvent : BattleStartEvent
{
    public int stageId;
    
    public StageBattleStartEvent() { }
}
