/*
 * Holds talisman-related lists and values that the Apply methods overwrite from incoming messages.
 * The constructor starts every list empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalismanData {
public class TalismanPayload: AbstractModels.ModelBase {
	public List<int> TalismanIds;
	public List<Protocol.Battle.BattleReport> DetailList;
	public string Label;

	public List<App.Categories.Category> EntryList;
	public int Score;

	public List<App.Characters4.Character> ItemList;

	public void ApplyTalismanIds(App.IntSequences.IntSequence msg)
	{
		TalismanIds = msg.GetValues();
	}
	public void ApplyEntries(App.Layouts2.Layout2 msg)
	{
		// Clear empties the old list object before it is replaced, so any caller still holding
		// that list sees it empty.
		EntryList.Clear();
		EntryList = msg.GetSegments();
		Score = msg.GetRows();
	}
	public void ApplyItems(App.ItemCollections.ItemCollection msg)
	{
		ItemList.Clear();
		ItemList = msg.GetItems();
	}
	public void ApplyDetails(App.NamedGroups.NamedGroup msg)
	{
		DetailList.Clear();
		DetailList = msg.GetLabels();
		Label = msg.GetName();
	}

	public TalismanPayload() 
	{
		TalismanIds = new List<int>();
		DetailList = new List<Protocol.Battle.BattleReport>();
		
		EntryList = new List<App.Categories.Category>();
		
		ItemList = new List<App.Characters4.Character>();
	}
}
}
