using Phases.Base;
using System.Collections.Generic;
using x.Game;

namespace alf;

/// <summary>
/// Setup for one unit in a battle. The constructor gives empty skill and buff lists, a weaponId of
/// -1, and a scale of 100 percent.
/// </summary>
public class BattleUnitConfig
{
    public int id;
    public string name;
    public int templateId;
    public string modelName;
    public BattleField.Side side;
    /// <summary>
    /// Used as the key in GetNearestPosition, so units on one side need distinct positions.
    /// </summary>
    public BattleField.Position position;
    public PositionType positionType;
    public int level;
    public int hp;
    public int maxHp;
    public int energy;
    public int[] skillIds;
    public BattleActorState state;
    public App.Effects.Handles.EffectHandle effectHandle;
    public bool isBoss;
    public bool isSummoned;
    public int attack;
    public int defense;
    public int speed;
    public int star;
    public int quality;
    public List<int> buffIds;
    public bool isLeader;
    public int weaponId;
    public int maxEnergy;
    public int totemId;
    public int skinId;
    public int petId;
    public int rank;
    public int power;
    public int rage;
    public int maxRage;
    public int shield;
    public int camp;
    public Messages2.Actor2.Role role;
    public Game.Squads.Squad squad;
    public bool isPlayer;
    /// <summary>
    /// Size as a percentage, where 100 means unscaled.
    /// </summary>
    public int scalePercent;
    public string extraInfo;
    
    public BattleUnitConfig()
    {
        positionType = PositionType.POTY_JOIN;
        skillIds = new int[0];
        buffIds = new List<int>();
        weaponId = -1;
        scalePercent = 100;
    }
    ~BattleUnitConfig()
    {
    }
    /// <summary>
    /// Only the id appears, so distinct units with the same id print the same.
    /// </summary>
    public override string ToString()
    {
        return "[ActorInfo " + id.ToString() + "]";
    }
}
