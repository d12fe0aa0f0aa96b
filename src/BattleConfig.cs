using Protocol.Battle;
using x.Game;
using System.Collections.Generic;

namespace alr;

/// <summary>
/// Settings for running one or more reports; stageId of -1 means no stage, and autoStart defaults
/// to true.
/// </summary>
public class BattleConfig
{
    public List<BattleReport> reports;
    public BattleType battleType;
    public bool autoStart;
    public object userData;
    public int stageId;
    
    public BattleConfig()
    {
        reports = new List<BattleReport>();
        autoStart = true;
        stageId = -1;
    }
}
