using Protocol.Battle;
using ArmyEvents;
using x.Game;

namespace alm;

/// <summary>
/// Starts a battle from a report; autoStart defaults to true.
/// </summary>
public class BattleStartEvent : ArmyEvent
{
    public BattleReport report;
    public BattleReport Report
    {
        get { return report; }
        set { report = value; }
    }
    public BattleType battleType;
    public bool autoStart;
    
    public BattleStartEvent()
    {
        autoStart = true;
    }
}
