using System;
using AbstractModels;
using GameDefinitions;

namespace Rewards2 {
    public class RewardData : ModelBase {
        public int Id;

        public int Count;

        public int Quality;

        public string Name;

        public GameConstants2.RewardType Type;

        public int MinCount;

        public int MaxCount;

        public int Weight;

        // The reward's place in its owner's item list, which is also the card it is dealt to;
        // callers name it Index.
        public int Index;

        /// <summary>
        /// This constructor ignores its argument: every field keeps its default value.
        /// </summary>
        public RewardData(RewardData data)
            :base()
        {

        }
    }
}
