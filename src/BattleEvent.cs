/// <summary>
/// Flags marking whether a battle event has begun and finished.
/// </summary>
public class BattleEvent
{
    public bool isStarted;
    public bool isFinished;
    
    public BattleEvent() { }
}
