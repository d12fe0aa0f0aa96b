/// <summary>
/// Flags marking whether a battle event has begun and finished.
/// </summary>
public class BattleEvent
{
    public bool isStarted;
    public bool isFinished;
    
    // As a battle exit request (the pause panel's, or BattleManager.SubmitCommand's default
    // skip): isStarted asks to give up (fast-forward) rather than skip to the end, isFinished to
    // keep the screen black after the exit.
    public bool GiveUp { get { return isStarted; } set { isStarted = value; } }
    public bool IsExit { get { return isStarted; } set { isStarted = value; } }
    public bool IsStarted { get { return isStarted; } set { isStarted = value; } }
    public bool KeepBlack { get { return isFinished; } set { isFinished = value; } }
    public bool IsManual { get { return isFinished; } set { isFinished = value; } }

    public BattleEvent() { }
}
