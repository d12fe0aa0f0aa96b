using ArmyEvents;

/// <summary>
/// Message carrying a round number.
/// </summary>
public class RoundMessage : ArmyEvent
{
    public int round;
    
    // round under the short name its sender uses.
    public int Round { get { return round; } set { round = value; } }

    public RoundMessage() { }
}
