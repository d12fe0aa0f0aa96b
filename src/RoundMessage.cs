using ArmyEvents;

/// <summary>
/// Message carrying a round number.
/// </summary>
public class RoundMessage : ArmyEvent
{
    public int round;
    
    public RoundMessage() { }
}
