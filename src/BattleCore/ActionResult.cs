namespace BattleCore
{
    /// <summary>
    /// One skill used during a battle action: which skill, how it was used, the energy it took,
    /// where it came from, whether the player's side used it, and the buffs it left.
    /// </summary>
    public class ActionResult
    {
        public int skillId;
        public int skillUseType;
        public int skillUsed;
        public int skillUsedEnergy;
        public int skillSource;
        public bool isUserPlayer;
        public Game.Battle.Buffs.BuffEffect[] processBuffs;

        public ActionResult()
        {
            processBuffs = new Game.Battle.Buffs.BuffEffect[0];
        }
    }
}
