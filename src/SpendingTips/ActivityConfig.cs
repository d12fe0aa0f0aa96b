namespace SpendingTips
{
    /// <summary>
    /// Ids of the paid actions whose cost the player confirms once (GuiManager.OpenRewardMessageOnce
    /// and ConfirmDialog look the id up for the message text and send it with the spend). The
    /// numbers are chosen, distinct for each action: nothing in the repository tells the ids of
    /// the cost table.
    /// </summary>
    public static class ActivityConfig
    {
        /// <summary>Refreshing the secret shop (businessman).</summary>
        public const int prb = 1;
        /// <summary>Refining souls more than ten times.</summary>
        public const int prg = 2;
        /// <summary>An interaction that costs 50 RMB.</summary>
        public const int prh = 3;
        /// <summary>Resetting an elite dungeon.</summary>
        public const int prk = 4;
        /// <summary>Finishing a dungeon raid at once.</summary>
        public const int prl = 5;
        /// <summary>Ordering at the pub.</summary>
        public const int pro = 6;
        /// <summary>Resetting a mount.</summary>
        public const int prp = 7;
        /// <summary>Buying another arena challenge.</summary>
        public const int BuyChallengeMessageId = 8;
        /// <summary>Clearing the arena cool-down.</summary>
        public const int ClearCoolingMessageId = 9;
        /// <summary>Buying stamina.</summary>
        public const int ConfirmType = 10;
        /// <summary>Resetting the hero dungeon.</summary>
        public const int HeroDungeonResetId = 11;
        /// <summary>Refreshing the partner recruits.</summary>
        public const int PartnerRefreshFunctionId = 12;
        /// <summary>Reviving in the world boss fight.</summary>
        public const int ReviveId = 13;
        /// <summary>Refreshing the ten-cut trial.</summary>
        public const int TenCutRefreshType = 14;
    }
}
