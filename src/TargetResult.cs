/*
 * Outcome for one target; ToString shows only HandlerType and Y, as "[HandlerType,Y]".
 */
using System;
using System.Collections.Generic;

public class TargetResult
{
  public int HandlerType;
  public int Y;
  public int Amount;
  public int Shield;
  public int Tag;
  public IList<int> Buffs;
  public IList<EffectEntry> Effects;

  public override String ToString()
  {
    return String.Format("[" + this.HandlerType + "," + this.Y + "]");
  }

  public TargetResult()
  {
    this.Buffs = new System.Collections.Generic.List<int>();
    // Unlike Buffs, Effects is a fixed-size array, so calling Add on it throws until it is
    // replaced.
    this.Effects = new EffectEntry[0];
  }
}
