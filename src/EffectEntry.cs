/// <summary>
/// Plain pair of a fighter sequence id and an integer value.
/// </summary>
public class EffectEntry
{
  public int FighterSequenceId;
  public int Value;
}
