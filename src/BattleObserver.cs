/*
 * Base class for battle listeners whose virtual hooks do nothing, so a subclass overrides only the
 * events it needs; every hook except OnReset and OnLog receives a segment number.
 */
using Battle3;

public abstract class BattleObserver
{
  /// <summary>
  /// Receives the whole simulator rather than individual event values.
  /// </summary>
  public virtual void OnLog(BattleSimulator simulator)
  {
  }

  public virtual void OnReset()
  {
  }

  public virtual void OnFighterAction(int segment, int fighterSequence)
  {
  }

	public virtual void OnSkillCast(int segment, int fighterSequence, int behaviourType)
	{
	}

	public virtual void OnEffect(int segment, int fighterSequence, int effect)
	{
	}

	public virtual void OnHeal(int segment, int fighterSequence, int hurtType)
	{
	}
	
	public virtual void OnBuff(int segment, int fighterSequence, int buffIndex)
	{
	}

	public virtual void OnTurnEnd(int segment)
	{
	}
}
