/*
 * Keeps a battle's fighters and sorts them into groups at construction: fighters that are not
 * special kind go to the waiting list, special kind-4 fighters are keyed by round count, and a
 * special kind-3 fighter becomes the summoner. ActivateFighter draws from the waiting list.
 * RefreshFighterOrder rebuilds that list from all fighters, ordered by flat bonus index 28 and
 * numbered from 1 through SetGroupIndex. Lookups return null when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FighterScheduler
{
  private List<Game.Battle.Fighters.Fighter> allFighters;
  private List<Game.Battle.Fighters.Fighter> waitingFighters;
  private Dictionary<int, FormationSlot> formation;
  private Game.Battle.Fighters.Fighter summoner;
  private Dictionary<int, Game.Battle.Fighters.Fighter> keyedFighters;

	public FighterScheduler(IEnumerable<Game.Battle.Fighters.Fighter> fighters, Dictionary<int, FormationSlot> formation,
		List<App.Data.Slot2> ebuffs)
	{
		this.allFighters = new List<Game.Battle.Fighters.Fighter>(fighters);
		this.formation = formation;
		this.keyedFighters = new Dictionary<int, Game.Battle.Fighters.Fighter>();
		this.summoner = null;
		this.waitingFighters = new List<Game.Battle.Fighters.Fighter>();
		foreach (Game.Battle.Fighters.Fighter fighter in allFighters) 
		{
			if (fighter.IsSpecialKind()) 
			{
				if (fighter.GetKind() == 4) 
				{
					// Dictionary.Add throws ArgumentException if two kind-4 fighters share a round
					// count.
					keyedFighters.Add(fighter.GetRoundCount(), fighter);
				} 
				else 
				{
					if (fighter.GetKind() == 3) 
					{
						// With several kind-3 fighters the last one in input order is kept;
						// special fighters of any other kind stay only in allFighters.
						summoner = fighter;
					}
				}
			} 
			else 
			{
				waitingFighters.Add(fighter);
			}
		}
	}

	/// <summary>
	/// Returns the internal list itself, so changes made by callers alter the scheduler's state.
	/// </summary>
	public List<Game.Battle.Fighters.Fighter> GetFighters() 
	{
		return allFighters;
	}

	/// <summary>
	/// Walks fighters in list order, counting those with defense 1, initiative at least side, and
	/// target slot below side, and returns the ranking-th match counted from 1; a ranking of 0 or
	/// less, or too few matches, gives null.
	/// </summary>
	public Game.Battle.Fighters.Fighter FindNthFighter(int side, int ranking)
	{
    int ordinal = 0;
    foreach (Game.Battle.Fighters.Fighter fighter in this.allFighters)
    {
        if (fighter.GetDefense() == 1 && fighter.GetInitiative() >= side && fighter.GetTargetSlot() < side)
        {
            ordinal ++;
            if (ordinal == ranking)
            {
                return fighter;
            }
        }
    }

		return null;
	}

	internal Game.Battle.Fighters.Fighter ActivateFighter(int attack)
	{
		List<Game.Battle.Fighters.Fighter> fighters = GetWaitingFighters();
		// Takes the defense-2 waiting fighter with the lowest attack, gives it the passed attack
		// and defense 1, which makes it eligible for FindNthFighter, and returns it. Ties go to
		// whichever fighter the sort, which is not stable, puts first.
		IEnumerable<Game.Battle.Fighters.Fighter> query = (from fighter in fighters
                                  where fighter.GetDefense() == 2
			                            select fighter);
		Game.Battle.Fighters.Fighter[] array = query.ToArray<Game.Battle.Fighters.Fighter>();
		if (array.Length > 0) 
		{
      Array.Sort<Game.Battle.Fighters.Fighter>(array, (Game.Battle.Fighters.Fighter a, Game.Battle.Fighters.Fighter b) => a.GetAttack() - b.GetAttack()); 
      Game.Battle.Fighters.Fighter firstFighter = array[0];
			firstFighter.SetAttack(attack);
			firstFighter.SetDefense(1);
			return firstFighter;
		}
		return null;
	}

	internal void LogFighterSpeeds()
	{
		foreach (Game.Battle.Fighters.Fighter fighter in this.allFighters) 
		{
			fighter.RecalculateFinalStats();
			// Stat index 28 is reported through BattleSimulator.asbr after the final stats are
			// recomputed.
			Battle3.BattleSimulator.asbr.Invoke("battlefighter spd: " + fighter + "     " + fighter.GetFinalStats()[28]);
		}
		// Renumbers the waiting list in its current order without sorting it.
		__SortFighterHandlers(waitingFighters);
	}

	internal void RefreshFighterOrder()
	{
		// RecalcSecondaryStats runs before RecalculateFinalStats for each fighter; the new list
		// replaces waitingFighters, so afterward it holds special-kind fighters too.
		List<Game.Battle.Fighters.Fighter> list = new List<Game.Battle.Fighters.Fighter>();
		foreach (Game.Battle.Fighters.Fighter fighter in allFighters) 
		{
			fighter.RecalcSecondaryStats();
			fighter.RecalculateFinalStats();
			list.Add(fighter);
		}
		__SortAllFighters(list);
		this.waitingFighters = list;
	}

	private void __SortAllFighters(List<Game.Battle.Fighters.Fighter> fighterList)
	{
          // Example: flat bonuses 30, 10 and 20 give group index 1 to the fighter with 10, 2 to
          // the one with 20, and 3 to the one with 30.
          fighterList.Sort((Game.Battle.Fighters.Fighter a, Game.Battle.Fighters.Fighter b) => a.GetFlatBonuses()[28] - b.GetFlatBonuses()[28]);
		int num = 1;
		foreach (Game.Battle.Fighters.Fighter fighter in fighterList) 
		{
			fighter.SetGroupIndex(num);
			num++;
		}
	}

	private void __SortFighterHandlers(List<Game.Battle.Fighters.Fighter> fighterList)
	{
		// Numbers fighters the same way as __SortAllFighters but keeps the order the list already
		// has.
		int num = 1;
		foreach (Game.Battle.Fighters.Fighter fighter in fighterList) 
		{
			fighter.SetGroupIndex(num);
			num++;
		}
	}

	internal Dictionary<int, Game.Battle.Fighters.Fighter> GetKeyedFighters()
	{
		return this.keyedFighters;
	}

	internal Game.Battle.Fighters.Fighter FindKeyedFighter(int sequenceId)
	{
		if (this.keyedFighters.ContainsKey(sequenceId))
		{
			return this.keyedFighters[sequenceId];
		}
		return null;
	}

	internal Game.Battle.Fighters.Fighter GetSummoner()
	{
		return this.summoner;
	}

	internal List<Game.Battle.Fighters.Fighter> GetWaitingFighters()
	{
		return this.waitingFighters;
	}
}
