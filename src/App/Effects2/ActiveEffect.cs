using Game.Battle.Fighters;

namespace App.Effects2
{
    /// <summary>
    /// One buff active on a fighter: who put it there, the buff and its value, the rounds it
    /// lasts and its two flags.
    /// </summary>
    public class ActiveEffect
    {
        public Fighter Source;
        public Fighter Target;
        public int BuffId;
        public int Value;
        public int StartRound;
        public int EndRound;
        public bool FlagA;
        public bool FlagB;

        public ActiveEffect(Fighter source, Fighter target, int buffId, int value, int startRound, int endRound, bool flagA, bool flagB)
        {
            Source = source;
            Target = target;
            BuffId = buffId;
            Value = value;
            StartRound = startRound;
            EndRound = endRound;
            FlagA = flagA;
            FlagB = flagB;
        }
    }
}
