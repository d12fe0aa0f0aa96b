namespace ale
{
    /// <summary>
    /// Broadcast when a staged battle moves to another stage: the stage's index.
    /// </summary>
    public class dub : ArmyEvents.ArmyEvent
    {
        public int index;
    }
}
