using Game.Battle.Buffs;
using BattleActions;

/// <summary>
/// One skill use by actorId. The per-target arrays are parallel to targetIds by index. It defaults
/// to the Skill action type, and subclasses override the type.
/// </summary>
public class BattleActorData : BattleAction
{
    public int actorId;
    public int[] targetIds;
    public int[] damages;
    public int[][] hitDamages;
    public int[] hpValues;
    public BuffEffect[][] addedBuffs;
    public int skillId;
    public x.Game.BattleActorState[] states;
    public bool[] criticals;
    public int[] energies;
    public int[] heals;
    public BuffEffect[][] removedBuffs;
    public int[] shields;
    public int casterEnergy;
    public int[] rages;
    public int casterHp;
    public BattleCore.ActionResult[] results;
    
    // The fields above under the names their callers use.
    // The results of the skill use (callers fill it from the action's result list).
    public BattleCore.ActionResult[] skillUsed
    {
        get { return results; }
        set { results = value; }
    }
    public int[] targets
    {
        get { return targetIds; }
        set { targetIds = value; }
    }
    public int[] damage
    {
        get { return damages; }
        set { damages = value; }
    }
    public int energy
    {
        get { return casterEnergy; }
        set { casterEnergy = value; }
    }
    
    public x.Game.BattleActorState[] statesHasDamage
    {
        get { return states; }
        set { states = value; }
    }
    public bool[] scarletState
    {
        get { return criticals; }
        set { criticals = value; }
    }
    public int[][] parameters1
    {
        get { return hitDamages; }
        set { hitDamages = value; }
    }
    // Per-target values the battle code fills in besides the ones above: the hit type of each
    // target, the damage shown for it, the id and remaining rounds of the state it is put in,
    // the buffs of each target and of the follow-up process, and the follow-up's values.
    public int[] state;
    public int[] displayDamage;
    public int[] scarletStateId;
    public int[] scarletStateRound;
    public BuffEffect[][] parameterBuffs;
    public BuffEffect[][] processParamBuffs;
    public int[] processParams1;
    public int attackTarget;
    public int skillSource;
    /// <summary>
    /// The fields above under the names the local test battle (LocalModeAi) sets them by, as
    /// BattleManager.ConvertAction fills a skill action: the skill, its targets, their damage, hit
    /// buff, state and critical flag; the hit type and the state's id and rounds (zeros) chosen.
    /// </summary>
    public int SceneId { get { return skillId; } set { skillId = value; } }
    public int[] Enermy_TypeId { get { return targetIds; } set { targetIds = value; } }
    public int[] Enermy_MapId { get { return damages; } set { damages = value; } }
    public int[] Enermy_Attrs { get { return displayDamage; } set { displayDamage = value; } }
    public x.Game.BattleActorState[] Enermy_State { get { return states; } set { states = value; } }
    public bool[] Enermy_IsOrigin { get { return criticals; } set { criticals = value; } }
    public int[] Enermy_FighterId { get { return state; } set { state = value; } }
    public int[] Enermy_HeroId { get { return scarletStateId; } set { scarletStateId = value; } }
    public int[] Enermy_ConfigId { get { return scarletStateRound; } set { scarletStateRound = value; } }
    
    public BattleActorData()
    {
        addedBuffs = new BuffEffect[0][];
        removedBuffs = new BuffEffect[0][];
        results = new BattleCore.ActionResult[0];
        actionType = x.Game.BattleActionType.Skill;
    }
}
