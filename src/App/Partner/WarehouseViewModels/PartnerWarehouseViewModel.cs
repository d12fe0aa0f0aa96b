/*
 * Keeps two bindable partner lists for the warehouse window: one from the player's working
 * partners and one from the training partners. It also holds count texts, an action button label
 * and a buy-capacity visibility flag. RefreshPartners rebuilds everything from player state; it
 * runs at construction and on every PartnerUpdate event. RmbExtend refreshes only the capacity
 * text and buy flag. OnPropertyChanged keeps SelectPartner and SelectPartnerW mutually exclusive
 * and routes each choice into ApplySelection. Dispose unsubscribes from both events.
 */
namespace App.Partner.WarehouseViewModels
{
	internal class PartnerWarehouseViewModel : global::Dependency.ViewModelBase, global::System.IDisposable
	{
		public static global::App.Bindings2.BindableProperty Mine;

		public static global::App.Bindings2.BindableProperty MyCount;

		public static global::App.Bindings2.BindableProperty Warehouse;

		public static global::App.Bindings2.BindableProperty WarehouseCount;

		public static global::App.Bindings2.BindableProperty ActiveText;

		public static global::App.Bindings2.BindableProperty SelectPartner;

		public static global::App.Bindings2.BindableProperty SelectPartnerW;

		public static global::App.Bindings2.BindableProperty ShowBtn;

		public static global::App.Bindings2.BindableProperty CanBuy;

		private global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem> minePartners;

		private global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem> warehousePartners;

		/// <summary>
		/// Holds the last partner passed to ApplySelection; RefreshPartners uses its partnerId to
		/// reselect the matching new item.
		/// </summary>
		public global::App.Player.Profile.PlayerProfile2 SelectedPartner;

		/// <summary>
		/// Subscription objects returned by EventBus; Dispose unsubscribes both.
		/// </summary>
		private global::App.Events.EventSubscription partnerUpdateSubscription;

		private global::App.Events.EventSubscription rmbExtendSubscription;

		public PartnerWarehouseViewModel()
		{
            this.minePartners = new global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem>();
            this.warehousePartners = new global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem>();
            this.RefreshPartners();
            this.partnerUpdateSubscription = global::App.Events.EventBus.Subscribe(global::Messages.MessageKeys.PartnerUpdate);
            this.partnerUpdateSubscription.Handler = this.OnPartnerUpdate;
            this.rmbExtendSubscription = global::App.Events.EventBus.Subscribe(global::Messages.MessageKeys.RmbExtend);
            this.rmbExtendSubscription.Handler = this.OnRmbExtend;
		}

		/// <summary>
		/// Called from the window's OnDisplay; ApplySelection makes the button visible again.
		/// </summary>
		public void HideShowButton()
		{
			this.SetValue(PartnerWarehouseViewModel.ShowBtn, global::App2.GuiCore.Visibility.Hidden);
		}

		public void Dispose()
		{
			if (this.partnerUpdateSubscription != null)
            {
                this.partnerUpdateSubscription.Unsubscribe();
            }
            if (this.rmbExtendSubscription != null)
            {
                this.rmbExtendSubscription.Unsubscribe();
            }
		}

		/// <summary>
		/// Clears and refills both lists with new PartnerItem objects every time, so selection is
		/// restored by matching partnerId rather than by reference.
		/// </summary>
		private void RefreshPartners()
		{
			this.minePartners.Clear();
            this.warehousePartners.Clear();
            object selectedMine = null;
            global::System.Collections.Generic.List<global::App.Player.Profile.PlayerProfile2> list = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetWorkingPartners();
            int num = 0;
            global::App.Partners.Items.PartnerItem item;
            while (num < list.Count)
            {
                item = new global::App.Partners.Items.PartnerItem(list[num]);
                this.minePartners.Add(item);
                // If partner id 7 was selected and is still working, the new item for id 7 becomes
                // selectedMine.
                if (this.SelectedPartner != null && list[num].partnerId == this.SelectedPartner.partnerId)
                {
                    selectedMine = item;
                }
                num++;
            }
            this.SetValue(PartnerWarehouseViewModel.Mine, this.minePartners);
            // A value is written only when a match is found. When the selected partner is no
            // longer in this list, the previous SelectPartner value is left as it was.
            if (selectedMine != null)
            {
                // Setting this fires OnPropertyChanged, which reapplies the selection and clears
                // SelectPartnerW.
                this.SetValue(PartnerWarehouseViewModel.SelectPartner, selectedMine);
            }
            object selectedStored = null;
            // The stored partners are the owned ones whose energy is 1 (the flag the button reads); idle ones are still to recruit.
            global::System.Collections.Generic.List<global::App.Player.Profile.PlayerProfile2> list2 = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetTrainingPartners();
            for (int i = 0; i < list2.Count; i++)
            {
                global::App.Partners.Items.PartnerItem stored = new global::App.Partners.Items.PartnerItem(list2[i]);
                this.warehousePartners.Add(stored);
                if (this.SelectedPartner != null && list2[i].partnerId == this.SelectedPartner.partnerId)
                {
                    selectedStored = stored;
                }
            }
            this.SetValue(PartnerWarehouseViewModel.Warehouse, this.warehousePartners);
            if (selectedStored != null)
            {
                // Goes through the same exclusive-selection handling for the stored list, after
                // the working list has been handled.
                this.SetValue(PartnerWarehouseViewModel.SelectPartnerW, selectedStored);
            }
            // Carried count text: with 3 working partners and MaxCarriedPartners of 5, amount1 is
            // 3 and amount2 is 5.
            string text = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("huoban-suishenhuobanshu", new object[]
			{
				"amount1",
				this.minePartners.Count,
				"amount2",
				global::GameConstants.GameConstants2.MaxCarriedPartners
			});
            this.SetValue(PartnerWarehouseViewModel.MyCount, text);
            // Stored count against the current WarehouseCapacity; OnRmbExtend rebuilds this same
            // text without reloading the lists.
            string text2 = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("huoban-cangkuhuobanshu", new object[]
			{
				"amount1",
				this.warehousePartners.Count,
				"amount2",
				global::App.GameGlobals.GetInstance().GetLocalPlayerState().WarehouseCapacity
			});
            this.SetValue(PartnerWarehouseViewModel.WarehouseCount, text2);
            this.UpdateCanBuy();
		}

		/// <summary>
		/// Hides the buy control once capacity reaches or exceeds MaxWarehouseCapacity; below that
		/// it stays visible.
		/// </summary>
		private void UpdateCanBuy()
		{
			if (global::App.GameGlobals.GetInstance().GetLocalPlayerState().WarehouseCapacity >= global::GameConstants.GameConstants2.MaxWarehouseCapacity)
			{
				this.SetValue(PartnerWarehouseViewModel.CanBuy, global::App2.GuiCore.Visibility.Hidden);
			}
			else
			{
				this.SetValue(PartnerWarehouseViewModel.CanBuy, global::App2.GuiCore.Visibility.Visible);
			}
		}

		/// <summary>
		/// partner must not be null, since GetEnergy is read. Energy 0 selects the "btn-cunfang"
		/// label and any other value selects "btn-quchu", and then the button is shown.
		/// </summary>
		public void ApplySelection(global::App.Player.Profile.PlayerProfile2 partner)
		{
			this.SelectedPartner = partner;
			if (partner.GetEnergy() == 0)
			{
				this.SetValue(PartnerWarehouseViewModel.ActiveText, global::App.GameGlobals.GetInstance().GetCurrentUserData().Translate("btn-cunfang", false));
			}
			else
			{
				this.SetValue(PartnerWarehouseViewModel.ActiveText, global::App.GameGlobals.GetInstance().GetCurrentUserData().Translate("btn-quchu", false));
			}
			this.SetValue(PartnerWarehouseViewModel.ShowBtn, global::App2.GuiCore.Visibility.Visible);
		}

		protected override void OnPropertyChanged(global::App.Bindings2.BindableProperty property, object oldVal, object newVal)
		{
			base.OnPropertyChanged(property, oldVal, newVal);
            // A non-null pick in either list is applied and the other list's selection is set to
            // null. That nested SetValue re-enters here with a null value, which both branches
            // ignore, so the pair does not loop.
            if (property == PartnerWarehouseViewModel.SelectPartner)
            {
                if (newVal != null)
                {
                    // The value must be a PartnerItem: as yields null for anything else, and
                    // reading Partner would then throw.
                    this.ApplySelection((newVal as global::App.Partners.Items.PartnerItem).Partner);
                    this.SetValue(PartnerWarehouseViewModel.SelectPartnerW, null);
                }
            }
            else if (property == PartnerWarehouseViewModel.SelectPartnerW && newVal != null)
            {
                this.ApplySelection((newVal as global::App.Partners.Items.PartnerItem).Partner);
                this.SetValue(PartnerWarehouseViewModel.SelectPartner, null);
            }
		}

		/// <summary>
		/// Any partner update triggers a full rebuild, which keeps the selection where the partner
		/// is still listed.
		/// </summary>
		private void OnPartnerUpdate(global::ArmyEvents.ArmyEvent a)
		{
			this.RefreshPartners();
		}

		/// <summary>
		/// Only capacity changes here, so the stored list is reused and just the count text and buy
		/// flag are refreshed.
		/// </summary>
		private void OnRmbExtend(global::ArmyEvents.ArmyEvent a)
		{
			 string text = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("huoban-cangkuhuobanshu", new object[]
			{
				"amount1",
				this.warehousePartners.Count,
				"amount2",
				global::App.GameGlobals.GetInstance().GetLocalPlayerState().WarehouseCapacity
			});
            this.SetValue(PartnerWarehouseViewModel.WarehouseCount, text);
			this.UpdateCanBuy();
		}

		static PartnerWarehouseViewModel()
		{
            // SelectPartner and SelectPartnerW are typed as object with a null default, so both
            // lists can start with nothing selected.
            PartnerWarehouseViewModel.Mine = global::App.Bindings2.BindableProperty.Register("Mine", typeof (global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem>), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PartnerWarehouseViewModel.MyCount = global::App.Bindings2.BindableProperty.Register("MyCount", typeof (string), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerWarehouseViewModel.Warehouse = global::App.Bindings2.BindableProperty.Register("Warehouse", typeof (global::App.Collections.ObservableList<global::App.Partners.Items.PartnerItem>), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PartnerWarehouseViewModel.WarehouseCount = global::App.Bindings2.BindableProperty.Register("WarehouseCount", typeof (string), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata("0"));
            PartnerWarehouseViewModel.ActiveText = global::App.Bindings2.BindableProperty.Register("ActiveText", typeof (string), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));
            PartnerWarehouseViewModel.SelectPartner = global::App.Bindings2.BindableProperty.Register("SelectPartner", typeof (object), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PartnerWarehouseViewModel.SelectPartnerW = global::App.Bindings2.BindableProperty.Register("SelectPartnerW", typeof (object), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PartnerWarehouseViewModel.ShowBtn = global::App.Bindings2.BindableProperty.Register("ShowBtn", typeof (global::App2.GuiCore.Visibility), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
            PartnerWarehouseViewModel.CanBuy = global::App.Bindings2.BindableProperty.Register("CanBuy", typeof (global::App2.GuiCore.Visibility), typeof (PartnerWarehouseViewModel), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
		}
	}
}
