namespace Tasks
{
    using ArmyEvents;

    internal class SecondaryTask : ArmyEvent
    {
        public App.Segments.Segment SecondaryExecutor;

        public SecondaryTask()
        {
            // Every constructed event first ensures the startup routine has run, matching the
            // other army event type.
            Bootstrapper.Bootstrap3.Ensure();
        }
    }
}
