/*
 * Describes how a battle is to be started: the reports to play, its type, whether it starts on its
 * own, caller data and a stage id. Each property reads and writes one public field, so Records and
 * Reports share one list and Type and BattleType share one value.
 */
using Protocol.Battle;
using x.Game;
using System.Collections.Generic;

namespace BattleCore;

public class BattleConfig
{
    public List<BattleReport> reports;
    public BattleType battleType;
    public bool autoStart;
    public object userData;
    public int stageId;
    
    // The fields above under the short names their callers use (in declaration order).
    public BattleType Type
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public List<BattleReport> Records
    {
        get { return reports; }
        set { reports = value; }
    }
    public List<BattleReport> Reports
    {
        get { return reports; }
        set { reports = value; }
    }
    public BattleType BattleType
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public bool AutoStart
    {
        get { return autoStart; }
        set { autoStart = value; }
    }
    public object UserData
    {
        get { return userData; }
        set { userData = value; }
    }
    public int StageId
    {
        get { return stageId; }
        set { stageId = value; }
    }
    
    public BattleConfig()
    {
        reports = new List<BattleReport>();
        autoStart = true;
        // A new config has an empty report list and starts on its own, and -1 marks that no stage
        // was set.
        stageId = -1;
    }
}
