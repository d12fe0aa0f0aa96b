namespace uq
{
    /// <summary>
    /// The daily sign-in state as the server last sent it: the sign calendar (packet 151), the
    /// sign progress (152) and the sign reward (114).
    /// </summary>
    public class TimerSystem
    {
        private global::Protocol.StatLists.StatList calendar;
        private global::Protocol.Ranges.IntPair2 progress;
        private bar.ItemGroup reward;

        public void pqj(global::Protocol.StatLists.StatList message)
        {
            calendar = message;
        }

        public void pqi(global::Protocol.Ranges.IntPair2 message)
        {
            progress = message;
        }

        public void pqk(bar.ItemGroup message)
        {
            reward = message;
        }

        /// <summary>The number of rewards the last reward message lists (0 before one arrives).</summary>
        public int pqe()
        {
            return reward == null ? 0 : reward.GetItemCount();
        }

        /// <summary>
        /// Called every frame by PlayerState; the sign-in state changes only with server
        /// messages, so there is nothing to advance.
        /// </summary>
        public void Tick()
        {
        }
    }
}
