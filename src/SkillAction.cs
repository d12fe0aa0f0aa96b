/*
 * Record of one battle action: the actor, the skill, and lists of ids, targets, target groups and
 * results. The constructor sets each list to an empty List so items can be added right away.
 * ToString gives details only for the Skill action type and lists the targets through their own
 * ToString.
 */
using System;
using System.Collections.Generic;

public class SkillAction
{
  public int Order;
  public x.Game.BattleActionType ActionType;
  public int ActorId;
  public int SkillId;
  public int SelfBuff;
  public IList<int> Ids;
  public IList<TargetResult> Targets;
  public IList<TargetGroup> TargetGroups;
  public int Counter;
  public int Delay;
  public IList<ActionResult> Results;

  public override String ToString()
  {
    switch(this.ActionType)
		{
			case x.Game.BattleActionType.Skill:
				return String.Format("Skill\nactor: {0}, skillId: {1}, targets: {2}, selfBuff: {3}",
					                     ActorId, SkillId, JoinToString(Targets), SelfBuff);
			default:
				return base.ToString();
		}
  }

  /// <summary>
  /// Joins each element's ToString with commas; for example, targets [1,2] and [3,0] become
  /// "[1,2],[3,0]".
  /// </summary>
  private string JoinToString(System.Collections.IEnumerable array)
	{
		List<string> strs = new List<string>();
		foreach (object obj in array) 
		{
			strs.Add(obj.ToString());
		}
		return string.Join(",", strs.ToArray());
	}

  public SkillAction()
  {
    this.Ids = new System.Collections.Generic.List<int>();
    this.Targets = new System.Collections.Generic.List<TargetResult>();
    this.TargetGroups = new System.Collections.Generic.List<TargetGroup>();
    this.Results = new System.Collections.Generic.List<ActionResult>();
  }
}
