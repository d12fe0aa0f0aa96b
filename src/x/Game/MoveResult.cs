namespace x.Game
{
    /// <summary>
    /// How an actor's move ended; callers take default(MoveResult) as Success.
    /// </summary>
    public enum MoveResult
    {
        Success,
        Interrupted,
        Blocked,
        NoPath,
        MoveResult_Failed
    }
}
