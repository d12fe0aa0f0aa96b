/*
 * Pages through turntable groups. LoadTurnPages builds one TurntablePage for each group from 1 to
 * 4 that has hero instances, then makes the first one current. A change to CurrentPage updates
 * CurrentGroup, requests the first hero on an available page, and sets the enter button and the
 * NotStart and NotEnd markers. The ArmyBattle_world subscription made in the constructor copies
 * four guild record texts into Text1–4, and Dispose removes it.
 */
using App.Bindings2;
using App.Events.Groups;
using App.Scenes;
using App.TurntableModel;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using Game.Client;
using GameDefinitions;
using ItemWrappers;
using Messages;
using System;
using System.Collections.Generic;
namespace App.TurntableView
{
	internal class TurntableController : ViewModelBase, IDisposable
	{
		public static BindableProperty TurnPagesSource;
		public static BindableProperty CurrentPage;
		public static BindableProperty Text1;
		public static BindableProperty Text2;
		public static BindableProperty Text3;
		public static BindableProperty Text4;
		public static BindableProperty Time;
		public static BindableProperty NotStart;
		public static BindableProperty NotEnd;
		public static BindableProperty ShowEnter;
		private const int FirstGroup = 1;
		private const int GroupLimit = 5;
		/// <summary>
		/// Starts at 1 and afterwards follows the PageNumber of the current page.
		/// </summary>
		public int CurrentGroup;
		public int SelectedHeroId;
		/// <summary>
		/// Number of pages built by the last LoadTurnPages call; used to decide NotEnd.
		/// </summary>
		private int pageCount;
		private SubscriptionGroup subscriptions;
		public TurntableController()
		{
			this.CurrentGroup = 1;
			this.subscriptions = new SubscriptionGroup();
			this.subscriptions.SubscribeDefault(MessageKeys.ArmyBattle_world, new Action<ArmyEvent>(this.OnPageTextsChanged));
		}
		public void LoadTurnPages()
		{
			List<TurntablePage> list = new List<TurntablePage>();
			// Covers groups 1 through 4; groups with no hero instances get no page, so list
			// positions and group numbers can differ.
			for (int i = 1; i < 5; i++)
			{
				if (GameGlobals.GetInstance().GetDataManager().InstanceScene().GetAllTownInstances(i, GameConstants2.InstanceType.Hero).Count > 0)
				{
					list.Add(new TurntablePage(i));
				}
			}
			pageCount = list.Count;
			this.SetValue(TurntableController.TurnPagesSource, list);
			// list[0] throws if no group has hero instances.
			this.SetValue(TurntableController.CurrentPage, list[0]);
		}
		/// <summary>
		/// index is 1-based: SelectHero(1) sends and stores the ID of the first instance in
		/// CurrentGroup.
		/// </summary>
		public void SelectHero(int index)
		{
			List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetAllTownInstances(this.CurrentGroup, GameConstants2.InstanceType.Hero);
			RequestSender.GetInstance().SendIdRequestAB(list[index - 1].ID);
			this.SelectedHeroId = list[index - 1].ID;
		}
		protected override void OnPropertyChanged(BindableProperty descriptor, object before, object after)
		{
			base.OnPropertyChanged(descriptor, before, after);
			if (TurntableController.CurrentPage == descriptor)
			{
				TurntablePage page = after as TurntablePage;
				// Values that are not a TurntablePage, including null, are ignored.
				if (page != null)
				{
					this.CurrentGroup = page.PageNumber;
					// Only an available page requests a hero; an unavailable page clears the four
					// texts and hides the enter button.
					if (page.IsAvailable)
					{
						this.SelectHero(1);
						this.ClearPageTexts(false);
					}
					else
					{
						this.ClearPageTexts(true);
					}
					// NotStart is hidden only on group 1.
					if (page.PageNumber != 1)
					{
						this.SetValue(TurntableController.NotStart, App2.GuiCore.Visibility.Visible);
					}
					else
					{
						this.SetValue(TurntableController.NotStart, App2.GuiCore.Visibility.Hidden);
					}
					// For example, with all four groups loaded, pageCount is 4, so page 4 hides
					// NotEnd and pages 1 to 3 show it.
					if (page.PageNumber != this.pageCount)
					{
						this.SetValue(TurntableController.NotEnd, App2.GuiCore.Visibility.Visible);
					}
					else
					{
						this.SetValue(TurntableController.NotEnd, App2.GuiCore.Visibility.Hidden);
					}
				}
			}
		}
		/// <summary>
		/// false only shows the enter button and leaves the current texts in place.
		/// </summary>
		public void ClearPageTexts(bool clear)
		{
			if (clear)
			{
				this.SetValue(TurntableController.Text1, "");
				this.SetValue(TurntableController.Text2, "");
				this.SetValue(TurntableController.Text3, "");
				this.SetValue(TurntableController.Text4, "");
				this.SetValue(TurntableController.ShowEnter, App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(TurntableController.ShowEnter, App2.GuiCore.Visibility.Visible);
			}
		}
		public void Dispose()
		{
			this.subscriptions.UnsubscribeAll();
		}
		/// <summary>
		/// Expects GetRecordTexts() to return at least four strings. A shorter array throws here.
		/// </summary>
		private void OnPageTextsChanged(ArmyEvent args)
		{
			string[] array = GameGlobals.GetInstance().GetLocalPlayerState().Guild.GetRecordTexts();
			this.SetValue(TurntableController.Text1, array[0]);
			this.SetValue(TurntableController.Text2, array[1]);
			this.SetValue(TurntableController.Text3, array[2]);
			this.SetValue(TurntableController.Text4, array[3]);
		}
		static TurntableController()
		{
			TurntableController.TurnPagesSource = BindableProperty.Register("TurnPagesSource", typeof(List<TurntablePage>), typeof(TurntableController), new PropertyMetadata(null));
			// Declared as object, so any value is accepted; OnPropertyChanged acts only on
			// TurntablePage values.
			TurntableController.CurrentPage = BindableProperty.Register("CurrentPage", typeof(object), typeof(TurntableController), new PropertyMetadata(null));
			TurntableController.Text1 = BindableProperty.Register("Text1", typeof(string), typeof(TurntableController), new PropertyMetadata(""));
			TurntableController.Text2 = BindableProperty.Register("Text2", typeof(string), typeof(TurntableController), new PropertyMetadata(""));
			TurntableController.Text3 = BindableProperty.Register("Text3", typeof(string), typeof(TurntableController), new PropertyMetadata(""));
			TurntableController.Text4 = BindableProperty.Register("Text4", typeof(string), typeof(TurntableController), new PropertyMetadata(""));
			TurntableController.Time = BindableProperty.Register("Time", typeof(string), typeof(TurntableController), new PropertyMetadata(""));
			// NotStart and NotEnd start Visible and ShowEnter starts Hidden until a page is
			// selected.
			TurntableController.NotStart = BindableProperty.Register("NotStart", typeof(App2.GuiCore.Visibility), typeof(TurntableController), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
			TurntableController.NotEnd = BindableProperty.Register("NotEnd", typeof(App2.GuiCore.Visibility), typeof(TurntableController), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
			TurntableController.ShowEnter = BindableProperty.Register("ShowEnter", typeof(App2.GuiCore.Visibility), typeof(TurntableController), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		}
	}
}
