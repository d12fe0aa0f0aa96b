/// <summary>
/// Holds the outcome of one action on one target: damage, heal, hp, energy, critical flag and
/// buffs, with buffs starting as an empty array rather than null.
/// </summary>
public class ActionResult : ModelBase
{
    public int targetId;
    public int damage;
    public int heal;
    public int hp;
    public int energy;
    public bool isCritical;
    public BuffEffect[] buffs;
    
    public ActionResult()
    {
        buffs = new BuffEffect[0];
    }
}
