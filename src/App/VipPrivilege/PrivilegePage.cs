/*
 * View model for one VIP privilege page. It is built from a page number and that page's milestone
 * group. It turns each milestone into a numbered text row and sets a tip from the VIP exp table
 * row for the page number. ResetScroll lets the owning panel send the page back to the top when
 * another page is selected.
 */
using App;
using App.Bindings2;
using App.Collections;
using App.Config.Milestones;
using App.Config.Profiles;
using App.Text2;
using App.VipPrivilegeItem;
using global::App.Bindings.Sources;
using global::Dependency;
using ItemWrappers;
using System.Collections.Generic;

namespace App.VipPrivilege
{
	internal class PrivilegePage : ViewModelBase
	{
		public static void Dummy()
		{
		}

		public PrivilegePage(int vipLv, List<ItemRef<Milestone>> ItemArrayStruct)
		{
			this.vipItemPrivilegeItems = new ObservableList<PrivilegeItemView>();
			this.Level = vipLv;
			for (int i = 0; i < ItemArrayStruct.Count; i++)
			{
				// Each row reads "Amount.Description" after the default colour prefix. For
				// example, amount 3 gives a row starting "3.".
				string str = ColorPalette.DefaultColor + ItemArrayStruct[i].Value.Amount + "." + ItemArrayStruct[i].Value.Description;
				PrivilegeItemView item = new PrivilegeItemView(str);
				this.vipItemPrivilegeItems.Add(item);
			}
			base.SetValue(PrivilegePage.PrivilegeItems, this.vipItemPrivilegeItems);
			// The exp table row is looked up by the page number, not by the rights group's sort
			// value. Its CurrencyAmount fills the Count placeholder.
			ItemRef<ProfileStats> privilegesItem = GameGlobals.GetInstance().GetDataManager().GetVipExpTable().GetItem(this.Level);
			base.SetValue(PrivilegePage.PrivilegeTip, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormatWith(false, "vip-tequanshuoming", new object[]
			{
				"Count",
				privilegesItem.Value.CurrencyAmount,
				"Lv",
				this.Level
			}));
		}

		public void ResetScroll()
		{
			// The nonzero write comes first so that the final write of 0 always differs from the
			// previous value, even when the scroll was already at 0.
			base.SetValue(PrivilegePage.ScrollPos, 0.001f);
			base.SetValue(PrivilegePage.ScrollPos, 0f);
		}

		static PrivilegePage()
		{
			PrivilegePage.PrivilegeItems = BindableProperty.Register("PrivilegeItems", typeof(ObservableList<PrivilegeItemView>), typeof(PrivilegePage), new PropertyMetadata(null));
			PrivilegePage.PrivilegeTip = BindableProperty.Register("PrivilegeTip", typeof(string), typeof(PrivilegePage), new PropertyMetadata(null));
			PrivilegePage.ScrollPos = BindableProperty.Register("ScrollPos", typeof(float), typeof(PrivilegePage), new PropertyMetadata(0f));
		}

		public static BindableProperty PrivilegeItems;

		public static BindableProperty PrivilegeTip;

		public static BindableProperty ScrollPos;

		private ObservableList<PrivilegeItemView> vipItemPrivilegeItems;

		/// <summary>
		/// 1-based page number given by the panel. The panel uses it for the page title and to
		/// derive its 0-based Page index.
		/// </summary>
		public int Level;
	}
}
