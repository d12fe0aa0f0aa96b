/// <summary>
/// Mutable pair of current and maximum step counts, set at construction.
/// </summary>
public class FormationSlot
{
  public int StepCur;
  public int StepMax;

  public FormationSlot(int stepcur, int stepmax)
  {
    this.StepCur = stepcur;
    this.StepMax = stepmax;
  }
}
