/*
 * Holds one action's outcome between an actor and a target; Effects starts as an empty array
 * rather than null.
 */
using System.Collections.Generic;

public class ActionResult
{
  public int ActorId;
  public int TargetId;
  public int Amount;
  public int Extra;
  public int Count;
  public bool IsFlagged;
  public IList<EffectEntry> Effects;

  public ActionResult()
  {
    this.Effects = new EffectEntry[0];
  }
}
