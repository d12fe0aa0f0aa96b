/*
 * A BattleActorData action whose constructor changes the base Skill type to WeaponSkill.
 */
using x.Game;

public class WeaponRequest : BattleActorData
{
    public WeaponRequest()
    {
        actionType = BattleActionType.WeaponSkill;
    }
}
