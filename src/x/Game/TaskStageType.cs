namespace x.Game
{
    /// <summary>
    /// The pass flags a task is created with, by the stage of work it does. Loading an animation
    /// runs in the normal tick pass.
    /// </summary>
    public static class TaskStageType
    {
        public const uint TST_LOAD_ANIMATION = (uint)TaskRuntime.TaskManager.Flags.RunInTick;
    }
}
