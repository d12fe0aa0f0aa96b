/// <summary>
/// Ignores its constructor arguments; GetDuration always returns 1.
/// </summary>
public class BattleTick
{
  public BattleTick(int stepcur, int stepmax, int level)
  {
  }

  public int GetDuration()
  {
    return 1;
  }
}
