/*
 * View model for an energy bar attached to one battle unit. It exposes three bindable properties:
 * Ep for the bar width, Num for the remaining room and ShowEp for visibility. RefreshEp computes
 * all three from the unit's Energy and MaxEnergy. It runs again whenever an animal:epchange event
 * names the same unit. Dispose drops that event subscription. GetView hands back the unit's
 * GameObject so a window can follow it.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;
using App.Events.Groups;
using ArmyEvents;
using Battle;
using Messages2;
using Models.Bonus;
using Ui;
using UnityEngine;

namespace AnimalEp
{
	internal class AnimalEpBar : global::Dependency.ViewModelBase, IDisposable
	{
		static AnimalEpBar()
		{
			// Each property is registered once per type, with defaults of 0, 0 and Visible.
			EpProperty = BindableProperty.Register("Ep", typeof(int), typeof(AnimalEpBar), new global::App.Bindings.Sources.PropertyMetadata(0, null));
			NumProperty = BindableProperty.Register("Num", typeof(int), typeof(AnimalEpBar), new global::App.Bindings.Sources.PropertyMetadata(0));
			ShowEpProperty = BindableProperty.Register("ShowEp", typeof(App2.GuiCore.Visibility), typeof(AnimalEpBar), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
		}

		public AnimalEpBar(BattleCore.BattleUnitConfig unit, GameObject view, BaseWindow window)
		{
			this.window = window;
			this.unit = unit;
			this.view = view;
			// The values are filled before the subscription exists, so the bar shows current
			// numbers even if no event ever arrives.
			this.RefreshEp();
			this.subscriptions = new SubscriptionGroup();
			this.subscriptions.SubscribeDefault("animal:epchange", new Action<ArmyEvent>(this.OnEpChanged));
		}

		private List<BattleCore.BattleUnitConfig> GetAnimals(BattleController controller)
		{
			List<BattleCore.BattleUnitConfig> list = new List<BattleCore.BattleUnitConfig>();
			using (List<BattleCore.BattleUnitConfig>.Enumerator enumerator = controller.BattleContext.Units.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BattleCore.BattleUnitConfig candidate = enumerator.Current;
					if (candidate.Role == Actor2.Role.ANIMAL)
					{
						list.Add(candidate);
					}
				}
			}
			return list;
		}

		public void Dispose()
		{
			this.subscriptions.UnsubscribeAll();
		}

		public GameObject GetView()
		{
			return this.view;
		}

		private void RefreshEp()
		{
			// Zero or negative energy hides the bar and sets its width to 0, which skips the
			// minimum width below.
			if (this.unit.Energy <= 0)
			{
				this.SetValue(AnimalEpBar.ShowEpProperty, App2.GuiCore.Visibility.Hidden);
				this.SetValue(AnimalEpBar.EpProperty, 0);
			}
			else
			{
				this.SetValue(AnimalEpBar.ShowEpProperty, App2.GuiCore.Visibility.Visible);
				// Width scales energy to the 93-unit bar width, e.g. 30 of 60 gives 46. MaxEnergy is
				// the divisor, so zero gives an infinite or undefined float before the cast.
				int num = (int)((float)this.unit.Energy / this.unit.MaxEnergy * 93f);
				// The width never drops below 18 while energy is positive. For example, 5 of 60
				// gives 7.75, which is cast to 7 and then raised to 18.
				this.SetValue(AnimalEpBar.EpProperty, Math.Max(18, num));
			}
			// Num is the remaining room, MaxEnergy minus Energy, and is set in both branches.
			this.SetValue(AnimalEpBar.NumProperty, this.unit.MaxEnergy - this.unit.Energy);
		}

		private void OnEpChanged(ArmyEvent a)
		{
			BattleCore.BattleUnitConfig bonus = (a as BonusRecord).Bonus;
			// Only events whose Bonus compares equal to this bar's unit trigger a refresh. Events
			// for other units are ignored.
			if (this.unit == bonus)
			{
				this.RefreshEp();
			}
		}

		private BattleCore.BattleUnitConfig unit = null;

		private GameObject view = null;

		private const int MaxEpWidth = 93;

		private SubscriptionGroup subscriptions;

		private BaseWindow window;

		public static BindableProperty EpProperty;

		public static BindableProperty NumProperty;

		public static BindableProperty ShowEpProperty;
	}
}
