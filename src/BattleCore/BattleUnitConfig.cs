using Phases.Base;
using System.Collections.Generic;
using x.Game;

namespace BattleCore;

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
    /// <summary>
    /// Buff effects of a hit (ActorController.OnDamage): the buff this unit gets when it is hit
    /// (0: none), the buffs a hit takes off it, and the buff its next attack puts on itself
    /// (0: none; cleared once applied).
    /// </summary>
    public int HitBuffId;
    /// <summary>
    /// A player unit's look: the weapon/wing id its model name is built with (the previewed
    /// skill's weapon in a skill preview) and its sex; for an immortal, its slot.
    /// </summary>
    public int userPlayerId;
    public int genderId;
    public int indicate;
    public List<int> RemovedBuffIds = new List<int>();
    public int AttackBuffId;
    
    // The fields above under the names their callers use.
    public Game.Squads.Squad fighterData
    {
        get { return squad; }
        set { squad = value; }
    }
    public Game.Squads.Squad Squad
    {
        get { return squad; }
        set { squad = value; }
    }
    public int ActorId
    {
        get { return id; }
        set { id = value; }
    }
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public int MaxHp
    {
        get { return maxHp; }
        set { maxHp = value; }
    }
    public int Hp
    {
        get { return hp; }
        set { hp = value; }
    }
    public int energy_Max
    {
        get { return maxEnergy; }
        set { maxEnergy = value; }
    }
    public int MaxEnergy
    {
        get { return maxEnergy; }
        set { maxEnergy = value; }
    }
    public int Energy
    {
        get { return energy; }
        set { energy = value; }
    }
    public int h_weaponId
    {
        get { return weaponId; }
        set { weaponId = value; }
    }
    public BattleField.Position pos
    {
        get { return position; }
        set { position = value; }
    }
    public BattleField.Position Position
    {
        get { return position; }
        set { position = value; }
    }
    public BattleField.Position gridPosition
    {
        get { return position; }
        set { position = value; }
    }
    public Messages2.Actor2.Role Role
    {
        get { return role; }
        set { role = value; }
    }
    public BattleField.Side Side
    {
        get { return side; }
        set { side = value; }
    }
    public BattleField.Side currentSide
    {
        get { return side; }
        set { side = value; }
    }
    public string ModelName
    {
        get { return modelName; }
        set { modelName = value; }
    }
    public string DisplayName
    {
        get { return name; }
        set { name = value; }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public PositionType pos_type
    {
        get { return positionType; }
        set { positionType = value; }
    }
    public BattleActorState State
    {
        get { return state; }
        set { state = value; }
    }
    public int Star
    {
        get { return star; }
        set { star = value; }
    }
    public bool isUserPlayer
    {
        get { return isPlayer; }
        set { isPlayer = value; }
    }
    public PositionType PositionType
    {
        get { return positionType; }
        set { positionType = value; }
    }
    public List<int> BuffIds
    {
        get { return buffIds; }
        set { buffIds = value; }
    }
    public int TemplateId
    {
        get { return templateId; }
        set { templateId = value; }
    }
    public BattleField.Side TeamIndex
    {
        get { return side; }
        set { side = value; }
    }
    /// <summary>
    /// Key of the character the unit shows, e.g. "shawujing"; it names the portrait and icon.
    /// </summary>
    public string characterKey;
    public string iconName
    {
        get { return characterKey; }
        set { characterKey = value; }
    }
    public string CharacterKey
    {
        get { return characterKey; }
        set { characterKey = value; }
    }
    /// <summary>
    /// Id of the special skill whose value the scripted opening battle puts into the squad header.
    /// </summary>
    public int specialSkillId;
    public int SpecialSkillId
    {
        get { return specialSkillId; }
        set { specialSkillId = value; }
    }
    /// <summary>
    /// Hits this unit has taken in the current attack; the attack phase counts them against its
    /// planned hit count.
    /// </summary>
    public int hitCount;
    public int HitCount
    {
        get { return hitCount; }
        set { hitCount = value; }
    }
    /// <summary>
    /// The unit's first skill; setting it makes that the only skill.
    /// </summary>
    public int SkillId
    {
        get { return skillIds.Length > 0 ? skillIds[0] : 0; }
        set { skillIds = new int[] { value }; }
    }
    
    // Obfuscated names of the members above, in declaration order: the sex a player unit's
    // icon is built with, the special skill the view shows (its card), the skill the unit
    // counterattacks with, and the icon key.
    public int GenderId
    {
        get { return genderId; }
        set { genderId = value; }
    }
    /// <summary>
    /// Counterattack state (SkillAttackPhase): whether this unit strikes back when hit, whether
    /// it is striking back now (sent as the reactor flag of its hits), and a value the attacker
    /// saves (SavedReactValue) from its current one (ReactValue) before a counterattack starts.
    /// </summary>
    public bool canReact;
    public bool isReacting;
    public int reactValue;
    public int savedReactValue;
    public bool CanReact
    {
        get { return canReact; }
        set { canReact = value; }
    }
    public bool IsReacting
    {
        get { return isReacting; }
        set { isReacting = value; }
    }
    public int ReactValue
    {
        get { return reactValue; }
        set { reactValue = value; }
    }
    public int SavedReactValue
    {
        get { return savedReactValue; }
        set { savedReactValue = value; }
    }
    
    /// <summary>
    /// A weapon skill's hit on this unit (WeaponSkill): the damage it takes, split over the
    /// skill's hits, and whether that hit ignores its armor (passed on to the DamageEffect).
    /// </summary>
    public int Damage;
    public bool IgnoreArmor;
    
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
