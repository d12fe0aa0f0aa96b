namespace x.Game
{
    /// <summary>
    /// Spawner slot numbers the opening places its actors and effects at (Spawner takes slot
    /// numbers as ints). Opening_CutsceneClick is 17: the click-loop effect placed there ends with
    /// LocalPlayerController's end effect at slot 17. The other values are chosen: nothing in the
    /// repository tells them.
    /// </summary>
    public static class kAssistantSlotFunc
    {
        public const int Opening_CutsceneClick = 17;
        public const int Opening_Assistant1 = 19;
        public const int Opening_Assistant2 = 20;
        public const int Opening_CloudTrace = 21;
    }
}
