/*
 * View model for one recharge entry, built from a charge rule. The rule's width selects the icon
 * from the charge item table, its label becomes the title and its height becomes the price in
 * yuan. The constructor flag chooses between the caption and the footer text. The rule's duration,
 * read as a timestamp, can mark the entry as not purchasable. GetRecord returns the rule for
 * callers that act on the entry.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using GameData.Avatars;
using Client.Utilities;
using Profiles;
using System;
using x;

namespace App.VipRecharge
{
	internal class RechargeItem : ViewModelBase
	{
		public static void Dummy()
		{
		}

		public RechargeItem(Layout2 vipcharge, bool isCanPurchese)
		{
			this.chargeRule = vipcharge;
			AvatarInfo data = GameGlobals.GetInstance().GetDataManager().GetChargeItemTable().GetItem(vipcharge.GetWidth()).Value;
			base.SetValue(RechargeItem.VIPChongzhiObj, data.icon);
			base.SetValue(RechargeItem.VIPChongzhiFirstTitle, ColorPalette.YellowColor + vipcharge.GetLabel());
			// The flag is true when the panel found this rule's deposit in NewItemIds. It only
			// picks the description text and does not set IsCanPurchese.
			if (isCanPurchese)
			{
				base.SetValue(RechargeItem.VIPChongzhiFirstDesc, ColorPalette.DefaultColor + vipcharge.GetCaption());
			}
			else
			{
				base.SetValue(RechargeItem.VIPChongzhiFirstDesc, ColorPalette.DefaultColor + vipcharge.GetFooter());
			}
			base.SetValue(RechargeItem.VIPChongzhiDeposit, ColorPalette.WhiteColor + vipcharge.GetHeight() + ColorPalette.WhiteColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("unit-yuan", false));
			// The isFirst marker stays visible only when GetMarginTop() is exactly 1.
			if (vipcharge.GetMarginTop() != 1)
			{
				base.SetValue(RechargeItem.isFirst, GuiCore.Visibility.Hidden);
			}
			// A duration of 0 skips the time check, so IsCanPurchese keeps its default of true.
			if (vipcharge.GetDuration() != 0)
			{
				DateTime utcNow = GameHelpers.GetCurrentServerTime();
				DateTime timer = GameHelpers.ConvertTimestamp(vipcharge.GetDuration());
				// Whole days from the converted timestamp to server time. Example: a timestamp 10
				// days ago gives 10, so the entry is blocked, while 28 or more days allows
				// purchase. A timestamp in the future gives a negative count, which also blocks
				// it.
				int days = (utcNow - timer).Days;
				if (days <= 27)
				{
					base.SetValue(RechargeItem.IsCanPurchese, false);
				}
			}
		}

		public Layout2 GetRecord()
		{
			return this.chargeRule;
		}

		static RechargeItem()
		{
			RechargeItem.VIPChongzhiObj = BindableProperty.Register("VIPChongzhiObj", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.VIPChongzhiCommonDesc = BindableProperty.Register("VIPChongzhiCommonDesc", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.VIPChongzhiFirstDesc = BindableProperty.Register("VIPChongzhiFirstDesc", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.VIPChongzhiCommonTitle = BindableProperty.Register("VIPChongzhiCommonTitle", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.VIPChongzhiFirstTitle = BindableProperty.Register("VIPChongzhiFirstTitle", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.VIPChongzhiDeposit = BindableProperty.Register("VIPChongzhiDeposit", typeof(string), typeof(RechargeItem), new PropertyMetadata(null));
			RechargeItem.isFirst = BindableProperty.Register("isFirst", typeof(GuiCore.Visibility), typeof(RechargeItem), new PropertyMetadata(GuiCore.Visibility.Visible, (BindableProperty.ValueChangedHandler)null));
			// Defaults to true. Only the time check in the constructor sets it to false.
			RechargeItem.IsCanPurchese = BindableProperty.Register("IsCanPurchese", typeof(bool), typeof(RechargeItem), new PropertyMetadata(true));
		}

		public static BindableProperty VIPChongzhiObj;

		public static BindableProperty VIPChongzhiCommonDesc;

		public static BindableProperty VIPChongzhiFirstDesc;

		public static BindableProperty VIPChongzhiCommonTitle;

		public static BindableProperty VIPChongzhiFirstTitle;

		public static BindableProperty VIPChongzhiDeposit;

		public static BindableProperty isFirst;

		public static BindableProperty IsCanPurchese;

		private Layout2 chargeRule;
	}
}
