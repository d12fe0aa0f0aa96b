namespace Gameplay
{
    /// <summary>
    /// The daily sign-in state as the server last sent it: the sign calendar (packet 151), the
    /// sign progress (152) and the sign reward (114).
    /// </summary>
    public class TimerSystem
    {
        private global::Protocol.StatLists.StatList calendar;
        private global::Protocol.Ranges.IntPair2 progress;
        private App.Protocol.ItemGroup reward;

        public void SetCalendar(global::Protocol.StatLists.StatList message)
        {
            calendar = message;
        }

        public void SetProgress(global::Protocol.Ranges.IntPair2 message)
        {
            progress = message;
        }

        public void SetReward(App.Protocol.ItemGroup message)
        {
            reward = message;
        }

        /// <summary>The number of rewards the last reward message lists (0 before one arrives).</summary>
        public int CountRewards()
        {
            return reward == null ? 0 : reward.GetItemCount();
        }

        // What the sign-in panel reads. The reward message lists the claimable rewards; the
        // progress message carries the two other badge counts (daily sign, then reward
        // retrieval); the calendar carries the year, the month, the online-reward start time and
        // the days already signed. Which field of the progress and calendar messages holds which
        // value nothing in the code names: they are taken in the order listed.
        public System.Collections.Generic.List<App.Messages.Schedule.EventSchedule> GetSchedules()
        {
            return reward == null ? new System.Collections.Generic.List<App.Messages.Schedule.EventSchedule>() : reward.Items;
        }

        public int GetRewardCount()
        {
            return CountRewards();
        }

        public int GetSignCount()
        {
            return progress == null ? 0 : progress.First();
        }

        public int GetRewardBackCount()
        {
            return progress == null ? 0 : progress.Second();
        }

        /// <summary>The calendar's year; before the calendar arrives, the server date's.</summary>
        public int Year
        {
            get { return calendar == null ? App.GameGlobals.GetInstance().GetLocalLogic().StartDate.Year : calendar.Value1(); }
        }

        /// <summary>The calendar's month (1 to 12); before the calendar arrives, the server date's.</summary>
        public int Month
        {
            get { return calendar == null ? App.GameGlobals.GetInstance().GetLocalLogic().StartDate.Month : calendar.Value2(); }
        }

        public int OnlineStartTime
        {
            get { return calendar == null ? 0 : calendar.Value3(); }
        }

        /// <summary>The days of the month already signed (the calendar's own list).</summary>
        public System.Collections.Generic.List<int> SignedDays
        {
            get { return calendar == null ? new System.Collections.Generic.List<int>() : calendar.Numbers(); }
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
