namespace aln
{
    /// <summary>
    /// The start of a ranked (PvP) battle: a battle start event that also carries the player's
    /// rank.
    /// </summary>
    public class duk : alm.BattleStartEvent
    {
        public int aafp;
    }
}
