namespace xNetwork
{
    /// <summary>
    /// The ranking lists. The numbers follow GameHelpers.ToRankListType, which maps the ids 1 to 7
    /// to these members in this order.
    /// </summary>
    public enum RankListType
    {
        RLT_LV = 1,
        RLT_PLAYER = 2,
        RLT_PARTNER = 3,
        RLT_TEAM = 4,
        RLT_ARMY = 5,
        RLT_MOUNTS = 6,
        RLT_IMMORTAL = 7
    }
}
