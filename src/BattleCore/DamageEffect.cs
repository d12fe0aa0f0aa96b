using Game.Battle.Buffs;
using AbstractModels;
using Phases.Base;
using Actor;
using System.Collections.Generic;

namespace BattleCore;

/// <summary>
/// Damage from one hit, bound to its controller. buffs starts empty and targetId starts unset.
/// </summary>
public class DamageEffect : ModelBase
{
    public Battle.BattleController controller;
    public int skillId;
    public ActorController attacker;
    public SkillPhaseBase phase;
    public int damage;
    public int hitIndex;
    public IList<BuffEffect> buffs;
    public int? targetId;
    /// <summary>
    /// State the hit leaves its target in, as a BattleActorState value; 0 (the default) is the
    /// normal state. ActorController.OnDamage passes it to SetAttackMode.
    /// </summary>
    public int State;
    /// <summary>
    /// Whether the hit ignores the target's armor; WeaponSkill copies it from the target unit.
    /// </summary>
    public bool IgnoreArmor;
    
    // The fields above under the names their callers use.
    public Battle.BattleController Battle
    {
        get { return controller; }
        set { controller = value; }
    }
    public ActorController Source
    {
        get { return attacker; }
        set { attacker = value; }
    }
    public int SkillId
    {
        get { return skillId; }
        set { skillId = value; }
    }
    public IList<BuffEffect> BuffEffects
    {
        get { return buffs; }
        set { buffs = value; }
    }
    public int HpDelta
    {
        get { return damage; }
        set { damage = value; }
    }
    public int DamageValue
    {
        get { return damage; }
        set { damage = value; }
    }
    public int Value
    {
        get { return damage; }
        set { damage = value; }
    }
    // The kind of hit (0 to 4) the floating damage text is drawn for; 3 is a defended hit.
    public int HitType
    {
        get { return hitIndex; }
    }
    /// <summary>
    /// The state the hit leaves its target in, as the status mark the floating text shows: 1
    /// petrified, 2 frozen, 3 dazed, 4 confused, 5 asleep, 6 silenced; 0 for any other state.
    /// </summary>
    public int StatusType
    {
        get
        {
            switch ((x.Game.BattleActorState)State)
            {
                case x.Game.BattleActorState.PETRIFY: return 1;
                case x.Game.BattleActorState.FROZEN: return 2;
                case x.Game.BattleActorState.DAZE: return 3;
                case x.Game.BattleActorState.CONFUSION: return 4;
                case x.Game.BattleActorState.SLEEP: return 5;
                case x.Game.BattleActorState.SLIENCE: return 6;
                default: return 0;
            }
        }
    }
    
    public DamageEffect(Battle.BattleController battleController)
    {
        buffs = new BuffEffect[0];
        targetId = new int?();
        controller = battleController;
    }
    ~DamageEffect()
    {
    }
}
