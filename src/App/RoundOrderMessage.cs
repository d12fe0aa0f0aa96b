namespace App
{
    /// <summary>
    /// Event carrying the gods' skill-round order as the server sent it (packet type 132).
    /// </summary>
    public class RoundOrderMessage : ArmyEvents.ArmyEvent
    {
        public global::Messages.Counters2.Counters3 RoundOrder;
    }
}
