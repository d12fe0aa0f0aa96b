/*
 * An event for one hit on a single target that carries its critical flag, delay, whether it is the
 * attack's last hit, and caller data.
 */
using Phases.Base;
using Actor;
using ArmyEvents;

namespace BattleCore;

public class HitMessage : ArmyEvent
{
    public int skillId;
    public ActorController attacker;
    public SkillPhaseBase phase;
    public ActorController target;
    public bool isCritical;
    public float delay;
    public bool isLastHit;
    public object userData;
    
    public HitMessage() { }
}
