/*
 * Ends starts as an empty array, so calling Add on it throws until the array is replaced.
 */
using System.Collections.Generic;

public class TargetGroup
{
  public int GroupId;
  public int FighterSequenceId;
  public int Value;
  public IList<EffectEntry> Ends;

  public TargetGroup()
  {
    this.Ends = new EffectEntry[0];
  }
}
