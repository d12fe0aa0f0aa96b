/*
 * A BattleActorData action whose constructor changes the base Skill type to AnimalSkill.
 */
using x.Game;

public class AnimalSkillEvent : BattleActorData
{
    public AnimalSkillEvent()
    {
        actionType = BattleActionType.AnimalSkill;
    }
}
