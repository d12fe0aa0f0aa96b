namespace xNetwork
{
    /// <summary>
    /// The player's job, sent when a character is created and read back in the profile. The
    /// numbers are chosen: nothing in the repository tells the server's values.
    /// </summary>
    public enum JobType
    {
        BERSERKER = 1,
        MAGE = 2,
        ROGUE = 3
    }
}
