using Phases.Base;
using Protocol.Battle;
using BattleActions;
using Game.Party;
using Battle3;
using App.Battle.Listeners;
using Models.RewardCounts;
using Game.Positions;
using x.Game;
using System.Collections.Generic;
using BattleCore;

namespace BattleCore;

/// <summary>
/// Shared state for one battle. The lists and maps start empty, not null, skipping is allowed, no
/// target is selected, and timeout is 10000.
/// </summary>
public class BattleContext
{
    public BattleReport report;
    public BattleField battleField;
    public List<BattleUnitConfig> units;
    public BattleUnitConfig attackerLeader;
    public BattleUnitConfig defenderLeader;
    /// <summary>
    /// Keyed by int, so any two units added with the same key collide.
    /// </summary>
    public Dictionary<int, BattleUnitConfig> attackers;
    public Dictionary<int, BattleUnitConfig> defenders;
    public IEnumerable<BattleAction> actions;
    public List<RewardCounts2> rewards;
    public List<int> deadIds;
    public Party2 party;
    public int round;
    public int maxRound;
    public bool isReplay;
    public bool isWin;
    public x.Game.BattleType battleType;
    public bool canSkip;
    public int speed;
    public System.Action<int> onFinished;
    public BattleEventListener listener;
    public bool isPaused;
    /// <summary>
    /// Null means no target is chosen yet.
    /// </summary>
    public int? selectedTarget;
    public int timeout;
    public List<Position3> positions;
    public BattleSimulator simulator;
    public bool isGuide;
    public bool isOver;
    public object userData;
    public int stage;
    
    // The fields above under the names their callers use.
    public List<BattleUnitConfig> Actors
    {
        get { return units; }
        set { units = value; }
    }
    public List<BattleUnitConfig> Units
    {
        get { return units; }
        set { units = value; }
    }
    public BattleField Field
    {
        get { return battleField; }
        set { battleField = value; }
    }
    public BattleField BattleField
    {
        get { return battleField; }
        set { battleField = value; }
    }
    public x.Game.BattleType Type
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public x.Game.BattleType Mode
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public x.Game.BattleType BattleType
    {
        get { return battleType; }
        set { battleType = value; }
    }
    public BattleEventListener Listener
    {
        get { return listener; }
        set { listener = value; }
    }
    public BattleReport Report
    {
        get { return report; }
        set { report = value; }
    }
    public BattleSimulator Simulator
    {
        get { return simulator; }
        set { simulator = value; }
    }
    public IEnumerable<BattleAction> Actions
    {
        get { return actions; }
        set { actions = value; }
    }
    public BattleField Scene
    {
        get { return battleField; }
        set { battleField = value; }
    }
    
    public Party2 Reward
    {
        get { return party; }
        set { party = value; }
    }
    
    /// <summary>
    /// The side that won: 1 or 2, or 0 when neither did.
    /// </summary>
    public int WinSide;
    /// <summary>
    /// The result code sent to the server when the battle ends; 1 counts as a win.
    /// </summary>
    public int? Result;
    /// <summary>
    /// Cells where a dying unit drops its loot.
    /// </summary>
    public List<int> DropCells;
    /// <summary>
    /// The loot of the battle: one entry is spawned at each drop cell as a unit dies there, and
    /// taken off the list.
    /// </summary>
    public List<RewardCounts2> Drops
    {
        get { return rewards; }
        set { rewards = value; }
    }
    /// <summary>
    /// Side-2 monsters of the battle counted by their config: with a power (DinjunCount) and
    /// without (JunshiCount).
    /// </summary>
    public int DinjunCount;
    public int JunshiCount;
    /// <summary>
    /// The animal of each side (side 1, side 2), also in Actors.
    /// </summary>
    public BattleUnitConfig Animal1;
    public BattleUnitConfig Animal2;
    /// <summary>
    /// The immortals of side 1 and side 2, keyed by their slot; also in Actors.
    /// </summary>
    public Dictionary<int, BattleUnitConfig> Immortal1
    {
        get { return attackers; }
    }
    public Dictionary<int, BattleUnitConfig> Immortal2
    {
        get { return defenders; }
    }
    /// <summary>
    /// The request the battle was started with, when the start message carries one.
    /// </summary>
    public BattleCore.BattleConfig BattleConfig;
    /// <summary>
    /// The count the client's battle entry carried (BattleEntryRecord.Count).
    /// </summary>
    public int LastModeInfo;
    /// <summary>
    /// True when the actions were simulated on the client rather than taken from a server report.
    /// </summary>
    public bool IsBattleBackup;
    /// <summary>
    /// Each skill cast of a joined side-1 partner or player in a simulated battle, as (round,
    /// position).
    /// </summary>
    public List<Position3> BattleFormation
    {
        get { return positions; }
        set { positions = value; }
    }
    /// <summary>
    /// Why the simulated battle ended, as the simulator reports it with the winning side.
    /// </summary>
    public int WinReason;
    /// <summary>
    /// Hands a position the player picked to the running simulator.
    /// </summary>
    public System.Action<int> OnPositionSelected;
    /// <summary>
    /// Whether the simulated battle fights on its own; copied to the simulator before each turn.
    /// </summary>
    public bool Auto;
    /// <summary>
    /// A battle that only shows a skill (BattleManager.PreviewSkill).
    /// </summary>
    public bool IsPreviewMode;
    /// <summary>
    /// Where the player stood before the battle (set as the battle starts); the player is put
    /// back there after it.
    /// </summary>
    public UnityEngine.Vector3 ReturnPosition;
    public UnityEngine.Quaternion ReturnDirection;
    /// <summary>
    /// A battle simulated on the client is checked by the server when it ends.
    /// </summary>
    public bool NeedsServerCheck
    {
        get { return IsBattleBackup; }
    }
    /// <summary>
    /// The question event a question battle was started for (the entry's count).
    /// </summary>
    public int QuestionId
    {
        get { return LastModeInfo; }
    }
    /// <summary>
    /// What the end-of-battle check sends: the rounds the battle lasted and the skill casts.
    /// </summary>
    public int Duration
    {
        get { return round; }
    }
    public List<Position3> Events
    {
        get { return positions; }
    }
    
    public bool IsWin
    {
        get { return isWin; }
        set { isWin = value; }
    }
    public int? SelectedTarget
    {
        get { return selectedTarget; }
        set { selectedTarget = value; }
    }
    public bool CanSkip
    {
        get { return canSkip; }
        set { canSkip = value; }
    }
    public bool IsOver
    {
        get { return isOver; }
        set { isOver = value; }
    }
    public object UserData
    {
        get { return userData; }
        set { userData = value; }
    }
    public int Stage
    {
        get { return stage; }
        set { stage = value; }
    }
    
    public BattleContext()
    {
        units = new List<BattleUnitConfig>();
        attackers = new Dictionary<int, BattleUnitConfig>();
        defenders = new Dictionary<int, BattleUnitConfig>();
        actions = new List<BattleAction>();
        rewards = new List<RewardCounts2>();
        deadIds = new List<int>();
        canSkip = true;
        listener = new BattleEventListener();
        selectedTarget = new int?();
        timeout = 10000;
    }
    ~BattleContext()
    {
    }
}
