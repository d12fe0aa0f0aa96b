/*
 * An event that carries a single integer index to its subscribers.
 */
using ArmyEvents;

public class IndexMessage : ArmyEvent
{
    public int index;
    
    public IndexMessage() { }
}
