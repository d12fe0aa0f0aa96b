namespace Jobs
{
    using ArmyEvents;

    internal class PrimaryTask : ArmyEvent
    {
        public App.Protocol.Versions.ClientVersion PrimaryExecutor;

        public PrimaryTask()
        {
            // Runs before the event is used, so any event instance implies the startup routine has
            // already executed.
            Bootstrapper.Bootstrap3.Ensure();
        }
    }
}
