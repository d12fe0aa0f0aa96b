namespace x.Game
{
    /// <summary>
    /// The player's currencies. The numbers are the wallet ids of the server and the tables
    /// (GameHelpers.ToWalletType, and the direct casts of cost and reward ids), the same numbers as
    /// GameDefinitions.GameConstants2.RewardType for the wallets both know.
    /// </summary>
    public enum WalletType
    {
        MONEY = 1,
        HONOR = 2,
        RMB = 3,
        CRYSTAL = 4,
        POTENTIAL = 5,
        BLUE_SOUL = 6,
        PURPLE_SOUL = 7,
        GOLDEN_SOUL = 8,
        IMMORTAL = 9,
        PRESTIGE = 10,
        STAMINA = 11,
        FAITH = 12,
        ORDER = 13,
        NOTE = 14,
        YONGQI = 15,
        EXP = 98
    }
}
