/*
 * An event for one skill hit that carries its attacker, skill, phase, every target struck and a
 * damage scale.
 */
using Phases.Base;
using Actor;
using ArmyEvents;

namespace BattleCore;

public class HitEventArgs : ArmyEvent
{
    public int skillId;
    public ActorController attacker;
    public SkillPhaseBase phase;
    public ActorController[] targets;
    public float damageScale;
    
    public HitEventArgs() { }
}
