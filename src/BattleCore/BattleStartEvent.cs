/*
 * An event that announces a battle start, carrying the report to play, the battle type, whether it
 * starts on its own and the config it was started with. Report and Payload both read and write
 * report, and BattleType and Mode both read and write battleType, so setting one name changes the
 * others.
 */
using Protocol.Battle;
using ArmyEvents;
using x.Game;

namespace BattleCore;

public class BattleStartEvent : ArmyEvent
{
    public BattleReport report;
    public BattleReport Report
    {
        get { return report; }
        set { report = value; }
    }
    public BattleType battleType;
    public BattleReport Payload
    {
        get { return report; }
        set { report = value; }
    }
    public BattleType BattleType
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public BattleType Mode
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public bool autoStart;
    /// <summary>
    /// The request the battle was started with; null for a battle the server starts.
    /// </summary>
    public BattleCore.BattleConfig Config;
    
    public BattleStartEvent()
    {
        // Starting on its own is the default, and Config stays null unless a caller sets it.
        autoStart = true;
    }
}
