/*
 * Backs the soul-arrest tab. It loads two id-keyed PlayerStats dictionaries from the local
 * player's Reservation and turns them into CapturedSoulItem and EnemySoulItem rows, keeping at
 * most one row selected across both lists. ArrestTab.OnDisplay calls AttachView, which stores the
 * tab and rebuilds both lists. A REFINE_SOUL_INFO message reloads the dictionaries and rebuilds
 * again, and BattleInit asks the stored tab to SubscribeRefresh. Selecting a row writes its SoulId
 * to the static SelectedItemId that ArrestTab.ClickArrest sends, and Dispose removes both message
 * subscriptions.
 */
using System.Collections.Generic;
using System;
using global::Dependency;
using global::App.Bindings.Sources;
using global::Heroes;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Text2;
using Messages;
using ArmyEvents;
using SoulBindingUi;
using CapturedSouls;
using EnemySouls;
using Visibility = App2.GuiCore.Visibility;

namespace SoulArrestViewModels
{
public class ArrestViewModel : ViewModelBase, IDisposable
{
	static ArrestViewModel()
	{
	}

	public static BindableProperty ArrestItems = BindableProperty.Register("ArrestItems", typeof (ObservableList<CapturedSoulItem>), typeof (ArrestViewModel), new PropertyMetadata(null));
	public static BindableProperty EnemyItems = BindableProperty.Register("Enemytems", typeof(ObservableList<EnemySoulItem>), typeof(ArrestViewModel), new PropertyMetadata(null));
	public readonly static BindableProperty SelectedItem = BindableProperty.Register("SelecteItem", typeof(CapturedSoulItem), typeof(ArrestViewModel), new PropertyMetadata(null));
	public readonly static BindableProperty SelectedEnemyItem = BindableProperty.Register("SelecteItem1", typeof(EnemySoulItem), typeof(ArrestViewModel), new PropertyMetadata(null));
	public static BindableProperty HaveHost = BindableProperty.Register("HaveHost", typeof(Visibility), typeof(ArrestViewModel), new PropertyMetadata(Visibility.Visible));
	public static BindableProperty NoHost = BindableProperty.Register("NoHost", typeof(Visibility), typeof(ArrestViewModel), new PropertyMetadata(Visibility.Hidden));
	public static BindableProperty Laoyi = BindableProperty.Register("laoyi", typeof(string), typeof(ArrestViewModel), new PropertyMetadata(null));
	public static BindableProperty Chouren = BindableProperty.Register("chouren", typeof(string), typeof(ArrestViewModel), new PropertyMetadata(null));
	public static BindableProperty Guize = BindableProperty.Register("guize", typeof(string), typeof(ArrestViewModel), new PropertyMetadata(null));
	public static BindableProperty CheckLaoyi = BindableProperty.Register("checklaoyi", typeof(bool), typeof(ArrestViewModel), new PropertyMetadata(false));
	public static BindableProperty NoLaoyi = BindableProperty.Register("NoLaoyi", typeof(Visibility), typeof(ArrestViewModel), new PropertyMetadata(Visibility.Hidden));
	public static BindableProperty NoChouren = BindableProperty.Register("NoChouren", typeof(Visibility), typeof(ArrestViewModel), new PropertyMetadata(Visibility.Hidden));
	/// <summary>
	/// Holds both message handlers so Dispose can drop them together.
	/// </summary>
	private SubscriptionGroup subscription;
	public Dictionary<int, PlayerStats> ArrestCandidates;
	public Dictionary<int, PlayerStats> EnemyCandidates;
	private ArrestTab tabEnslavedSoul;
	public static int SelectedItemId;
	/// <summary>
	/// Reused across rebuilds: AttachView clears and refills this same instance instead of
	/// allocating a new list.
	/// </summary>
	private ObservableList<CapturedSoulItem> ArrestItemsLIST;
	private ObservableList<EnemySoulItem> EnemytemsLIST;
	public ArrestViewModel()
		{
			ArrestItemsLIST = new ObservableList<CapturedSoulItem>();
			EnemytemsLIST = new ObservableList<EnemySoulItem>();
			this.subscription = new SubscriptionGroup();
			this.subscription.SubscribeDefault(MessageKeys.REFINE_SOUL_INFO, delegate(ArmyEvent args)
			{
				// The dictionaries are fetched again before the rebuild, so the rows reflect the
				// Reservation state at the time of the message.
				this.ArrestCandidates = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetEntriesById();
				this.EnemyCandidates = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSecondaryEntriesById();
				// Passes the stored tab back in; until ArrestTab first calls AttachView, this
				// field is null and stays null here.
				AttachView(tabEnslavedSoul);
			});
			this.subscription.SubscribeDefault(MessageKeys.BattleInit, delegate(ArmyEvent args)
			{
				// Needs AttachView to have run first, because tabEnslavedSoul is assigned only
				// there.
				tabEnslavedSoul.SubscribeRefresh();
			});

			this.ArrestCandidates = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetEntriesById();
			this.EnemyCandidates = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSecondaryEntriesById();
			// Host visibility is decided here once, at construction, from GetSlotStateCount().
			UpdateHostVisibility();
		}
		public void AttachView(ArrestTab obj)
		{
			this.tabEnslavedSoul = obj;
			SetValue(Laoyi, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-laoyiliebiao", false));
			SetValue(Chouren, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-chourenliebiao", false));
			SetValue(Guize, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-guize", false));
			// Clearing first keeps repeated refreshes from stacking duplicate rows; each rebuild
			// constructs new row objects, and each may start its own random talk bubble.
			this.ArrestItemsLIST.Clear();
			this.EnemytemsLIST.Clear();
			foreach (int key in this.ArrestCandidates.Keys)
			{
				this.ArrestItemsLIST.Add(new CapturedSoulItem(this.ArrestCandidates[key]));
			}
			// When the list is empty, ArrestItems is not set again; because the list instance is
			// shared, an ArrestItems bound earlier now holds the emptied list while NoLaoyi
			// appears.
			if (this.ArrestItemsLIST.Count <= 0)
			{
				SetValue(NoLaoyi, Visibility.Visible);
			}
			else
			{
				SetValue(ArrestViewModel.ArrestItems, this.ArrestItemsLIST);
				SetValue(NoLaoyi, Visibility.Hidden);
			}
			// Rows follow the dictionary's enumeration order; they are not sorted by key.
			foreach (int key in this.EnemyCandidates.Keys)
			{
				EnemytemsLIST.Add(new EnemySoulItem(this.EnemyCandidates[key]));
			}
			if (this.EnemytemsLIST.Count <= 0)
			{
				SetValue(ArrestViewModel.NoChouren, Visibility.Visible);
			}
			else
			{
				SetValue(ArrestViewModel.EnemyItems, EnemytemsLIST);
				SetValue(NoChouren, Visibility.Hidden);
			}
		}
		public void UpdateHostVisibility()
		{
			// A result of -1 selects the no-host state; any other value, including 0, shows
			// HaveHost.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotStateCount() == -1)
			{
				SetValue(ArrestViewModel.HaveHost, Visibility.Hidden);
				SetValue(ArrestViewModel.NoHost, Visibility.Visible);
			}
			else
			{
				SetValue(ArrestViewModel.NoHost, Visibility.Hidden);
				SetValue(ArrestViewModel.HaveHost, Visibility.Visible);
			}
		}

		protected override void OnPropertyChanged(BindableProperty prop, object oldVal, object newVal)
		{
			base.OnPropertyChanged(prop, oldVal, newVal);
			// Selecting in one list clears the other; the resulting change carries a null newVal,
			// fails the null check and so does not recurse further.
			if (prop == SelectedItem)
			{
				var item = newVal as CapturedSoulItem;
				if (item != null)
				{
					ArrestViewModel.SelectedItemId = item.SoulId;
					// CheckLaoyi becomes true on a selection from either list.
					SetValue(CheckLaoyi, true);
					SetValue(SelectedEnemyItem, null);
				}
			}
			if (prop == SelectedEnemyItem)
			{
				var item = newVal as EnemySoulItem;
				if (item != null)
				{
					ArrestViewModel.SelectedItemId = item.SoulId;
					SetValue(CheckLaoyi, true);
					SetValue(SelectedItem, null);
				}
			}
		}
		public void Dispose()
		{
			if (this.subscription != null)
				this.subscription.UnsubscribeAll();
		}
}
}
