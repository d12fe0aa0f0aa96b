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
    public ActionResult[] results;
    
    // The fields above under the names their callers use.
    // The results of the skill use (callers fill it from the action's result list).
    public ActionResult[] skillUsed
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
    // The caster's energy after the action (callers assign the round's single energy value).
    public int energy
    {
        get { return casterEnergy; }
        set { casterEnergy = value; }
    }
    
    public BattleActorData()
    {
        addedBuffs = new BuffEffect[0][];
        removedBuffs = new BuffEffect[0][];
        results = new ActionResult[0];
        actionType = x.Game.BattleActionType.Skill;
    }
}
