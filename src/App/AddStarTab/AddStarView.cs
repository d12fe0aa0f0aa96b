/*
 * Star-upgrade tab whose StarUpgradePanel view model is created in the constructor and set as
 * DataContext. OnInit hands the model the record's Catalog, and generation looks up the AutoAdd
 * checkbox. ClickAddStar then sends one of two upgrade requests for the model's selectedIndex,
 * chosen by that checkbox.
 */
using System;
using System.Collections;
using global::Controls;
using App.StarUpgrade;
using App.Widgets;
using global::App.Attributes;
using ArmyEvents;
using Game.Client;
using Models.Task;
using Ui;
using UiMarkup;
using UnityEngine;
namespace App.AddStarTab
{
	[Name("TabAddStar")]
	internal class AddStarView : BaseWindow
	{
		public CheckBox AutoAddBox;
		public StarUpgradePanel ViewModel;
		public Action AddStarCallback;
		public static void Dummy()
		{
		}
		public AddStarView()
		{
			base.DataContext = new StarUpgradePanel(this);
			ViewModel = (base.DataContext as StarUpgradePanel);
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			backCollider.enabled = false;
		}
		public override IEnumerator DoGenerateGameObjects()
		{
			IEnumerator innerEnumerator = base.DoGenerateGameObjects();
			while (innerEnumerator.MoveNext())
			{
				// Each step of the base generation yields one unit of loader work; AutoAddBox is
				// found only after all steps, so it is null until then.
				yield return MarkupLoader.AddWork(1);
			}
			AutoAddBox = (FindChildElement("AutoAdd") as CheckBox);
		}
		private void ClickAddStar(StateButton btn)
		{
			if (AddStarCallback != null)
			{
				AddStarCallback.Invoke();
				// Cleared after it runs, so each assigned callback runs at most once.
				AddStarCallback = null;
			}
			ViewModel.lastExp = ViewModel.GetCurrentExp();
			ViewModel.lastStars = ViewModel.GetCurrentStar();
			if (AutoAddBox.Checked)
			{
				RequestSender.GetInstance().SendStateIdRequestF((base.DataContext as StarUpgradePanel).selectedIndex);
			}
			else
			{
				RequestSender.GetInstance().SendStateIdRequestE((base.DataContext as StarUpgradePanel).selectedIndex);
			}
		}
		public override void OnInit(ArmyEvent respObj)
		{
			base.OnInit(respObj);
			StarUpgradePanel viewModel = base.DataContext as StarUpgradePanel;
			// respObj must be a TaskRecord, because its Catalog is read directly after the cast.
			viewModel.SetSession(((object)respObj as TaskRecord).Catalog);
		}
	}
}
