using System.Collections.Generic;

namespace App.Tuning
{
    /// <summary>
    /// Balancing values of the client battle computation. The repository does not hold the
    /// tuned numbers: every value here is chosen so that it changes nothing (rates that sum to 1,
    /// no linked counts, no boss range).
    /// </summary>
    public static class Tuning2
    {
        /// <summary>
        /// Per stat key (0-31 flat, 50-81 percentage) the two rates a buff value is scaled by
        /// (their sum). Chosen: 1 and 0.
        /// </summary>
        public static readonly float[][] StatRates = CreateStatRates();

        /// <summary>Per link index the buff counts that apply under it. Chosen: none.</summary>
        public static readonly List<int>[] ParentLinks = new List<int>[]
        {
            new List<int>(), new List<int>(), new List<int>(), new List<int>()
        };

        private static float[][] CreateStatRates()
        {
            float[][] rates = new float[82][];
            for (int i = 0; i < rates.Length; i++)
            {
                rates[i] = new float[] { 1f, 0f };
            }
            return rates;
        }

        /// <summary>True when a bonus value is present and not zero.</summary>
        public static bool HasPoints(App.Net.Timing.DurationMessage value)
        {
            return value != null && value.GetFloatValue() != 0f;
        }

        /// <summary>True for fighter ids of the boss range. Chosen: no range.</summary>
        public static bool IsRangeA(int fighterId)
        {
            return false;
        }
    }
}
