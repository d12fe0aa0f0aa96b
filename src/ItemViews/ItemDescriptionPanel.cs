/*
 * Shows one item's details in a templated control, or a placeholder when no item is set. The
 * static constructor registers the read-only ItemID property with -1 as its default and binds the
 * control to its registered name and template. OnDisplay looks up the child elements by name and
 * shows the current ItemID; after that, each ItemID change redraws through OnPropertyChanged and
 * ShowItem.
 */
namespace ItemViews
{
	using Annotations;
	using App;
	using App.Bindings2;
	using App.Layout.Panels;
	using App.Localization;
	using App.Text2;
	using App.Ui.Labels;
	using global::App.Bindings.Sources;
	using Controls;
	using CustomControls;
	using global::Dependency;
	using Game.Items3;
	using QualitySpriteWidgets;
	using System;
	using Widgets;
	using Visibility = App2.GuiCore.Visibility;
	
	/// <summary>Description of item</summary>
	[RegisteredName("ItemDescription")]
	internal class ItemDescriptionPanel : CustomUserControl
	{
		private static readonly BindableProperty ItemIDProperty;
		private GuiElement tag_Info;
		private GuiElement tag_noInfo;
		private GuiElement tag_ItemIcon;
		private GuiElement tag_ItemName;
		private GuiElement tag_ItemDes;
		private GuiElement tag_ItemCount;
		private GuiElement tag_ItemPrice;
		private GuiElement tip;
		public int ItemID
		{
			get { return (int) GetValue(ItemIDProperty); }
		}
		public static void Dummy()
		{
		}
		static ItemDescriptionPanel()
		{
			ItemIDProperty = BindableProperty.Register("ItemID", typeof(int), typeof(
				ItemDescriptionPanel), new PropertyMetadata(-1, null));
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(
				ItemDescriptionPanel), new PropertyMetadata("ItemDescription"));
			ControlElement.TemplateProperty.SetTypeMetadata(typeof(ItemDescriptionPanel), new PropertyMetadata("Template_ItemDescription", null, new Func<object, object>(
				        ControlElement.LoadTemplate)));
		}
		public ItemDescriptionPanel()
		{
		}
		/// <summary>
		/// 显示具体信息
		/// </summary>
		public void ShowItem(int item)
		{
			// -1 is the only value treated as empty; any other id is looked up in the item table.
			if(item != -1)
			{
				ItemRecord itemInfo = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(item).Record;
				TextLocalizer info = GameGlobals.GetInstance().GetCurrentUserData();
				
				tag_Info.Visibility = Visibility.Visible;
				tag_noInfo.Visibility = Visibility.Hidden;
				(tag_ItemIcon as QualitySpriteWidget).Sprite = itemInfo.icon;
				(tag_ItemIcon as QualitySpriteWidget).Quality = itemInfo.GetStat12();
				(tag_ItemName as Label2).Text = ColorPalette.GetLevelColor(itemInfo.GetStat12()) + itemInfo.name;
				(tag_ItemDes as Label2).Text = itemInfo.des;
				(tag_ItemCount as Label2).Text = string.Format("{0}: {1}", info.Localize("beibao-duidieshuliang"), itemInfo.GetStat5().ToString());
				(tag_ItemPrice as Label2).Text = string.Format("{0}: {1}{2}", info.Localize("beibao-chushoujiage"), itemInfo.GetStat8().ToString(), info.Localize("money"));
				
				InvalidateArrange();
				// After the arrange is invalidated, tip takes the info stack's ActualHeight.
				tip.Height = (tag_Info as StackPanel).ActualHeight;
				
				return;
			}
			
			tag_Info.Visibility = Visibility.Hidden;
			tag_noInfo.Visibility = Visibility.Visible;
		}
		protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object currValue)
		{
			base.OnPropertyChanged(prop, oldValue, currValue);
			
			if(prop == ItemIDProperty && tag_Info != null)
			{
				// ItemID changes before OnDisplay has looked up the child elements are
				// shown by OnDisplay instead.
				ShowItem((int) currValue);
			}
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			
			// The placeholder shows first, and ShowItem below switches views when ItemID is not
			// -1.
			tag_Info = FindChildElement("HaveItem");
			tag_Info.Visibility = Visibility.Hidden;
			tag_noInfo = FindChildElement("des");
			tag_noInfo.Visibility = Visibility.Visible;
			
			tag_ItemIcon = FindChildElement("ItemIcon");
			tag_ItemName = FindChildElement("ItemName");
			tag_ItemDes = FindChildElement("ItemDes");
			tag_ItemCount = FindChildElement("ItemCount");
			tag_ItemPrice = FindChildElement("ItemPrice");
			tip = FindChildElement("btn");
			ShowItem(ItemID);
		}
	}
}
