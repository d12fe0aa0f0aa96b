/*
 * Backs the equipment tooltip. On construction it reads an item id and a bag from the HUD manager
 * and finds the equipment template through the item's GetStat13. It then fills the header texts
 * and a list of StatLabel rows bound as "ArmorAttribute". The rows run in this order: a heading,
 * the template's Attr1 and Attr2 rows, a heading plus Attr3 row for weapon-slot items, a bag
 * heading plus one row per bag entry when a bag exists, and a heading plus one gray row per entry
 * in the template's suit group. The owning panel's EmptyButton, when found, takes its width from
 * the UI manager's "ChatRoom:WatchEquip" value, which also sets IsChatRoom visibility.
 */
using UnityEngine;
namespace EquipTipModel
{
    internal  class EquipTipModel2 : global::Dependency.ViewModelBase
    {
        public static App.Bindings2.BindableProperty  ArmorAttributes; 
        public static App.Bindings2.BindableProperty  WeaponLimit; 
        public static App.Bindings2.BindableProperty  WeaponName; 
        public static App.Bindings2.BindableProperty  JobLimit; 
        public static App.Bindings2.BindableProperty  LevelLimit; 
        public static App.Bindings2.BindableProperty  CurIcon; 
        public static App.Bindings2.BindableProperty  CurQuality; 
        public static App.Bindings2.BindableProperty  IsChatRoomVisibility; 
        /// <summary>
        /// One list, set once on ArmorAttributes. RefreshAttributes clears and refills it in place.
        /// </summary>
        private App.Collections.ObservableList<global::StatLabels.StatLabel> attributes;
        private int itemId = 0;
        private App.Inventory.Bags.InventoryBag bag;

        private EquipTipView.EquipTipPanel owner;

        static EquipTipModel2()
        {
            ArmorAttributes = App.Bindings2.BindableProperty.Register("ArmorAttribute", typeof(App.Collections.ObservableList<global::StatLabels.StatLabel>), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata(null));
            WeaponLimit = App.Bindings2.BindableProperty.Register("WeaponLimit", typeof(string), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata("", null));
            WeaponName = App.Bindings2.BindableProperty.Register("WeaponName", typeof(string), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata("", null));
            JobLimit = App.Bindings2.BindableProperty.Register("JobLimit", typeof(string), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata("", null));
            LevelLimit = App.Bindings2.BindableProperty.Register("LevelLimit", typeof(string), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata("", null));
            CurIcon = App.Bindings2.BindableProperty.Register("CurIcon", typeof(string), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata("", null));
            CurQuality = App.Bindings2.BindableProperty.Register("CurQuality", typeof(int), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            IsChatRoomVisibility = App.Bindings2.BindableProperty.Register("IsChatRoom", typeof(App2.GuiCore.Visibility), typeof(EquipTipModel2), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Collapsed, null));
        }

        public EquipTipModel2( EquipTipView.EquipTipPanel   panel) : base()
        {
            attributes = new App.Collections.ObservableList<global::StatLabels.StatLabel>();
            owner = panel;
            itemId = App.GameGlobals.GetInstance().GetHudManager().itemId;
			// May be null, and then the whole bag section is left out of the rows.
			bag = App.GameGlobals.GetInstance().GetHudManager().itemInfo;
			// Bound before it is filled, so the binding holds the same list that RefreshAttributes
			// then fills.
			SetValue(ArmorAttributes, attributes);
			RefreshBaseInfo();
			// Needs both EmptyButton found by the panel and a value stored under the key. The cast
			// unboxes, so the stored value must be a boxed int.
			if (owner.EmptyButton != null )
			{
				if ( App.GameGlobals.GetInstance().GetUiManager ().GetValue("ChatRoom:WatchEquip") != null )
				{
					int temp = (int ) App.GameGlobals.GetInstance().GetUiManager ().GetValue("ChatRoom:WatchEquip");
					owner.EmptyButton.Width = temp;
					// Only a width of exactly 638 makes the IsChatRoom element visible; any other
					// width collapses it.
					if ( temp == 638 )
					{
						SetValue ( IsChatRoomVisibility , App2.GuiCore .Visibility.Visible);
					}
					else
					{
						SetValue ( IsChatRoomVisibility , App2.GuiCore .Visibility.Collapsed);
					}
				}
			}
        }
        public void RefreshBaseInfo ()
			{
			
				// The item's GetStat13 value is the key into the Equip() table.
				int templateId =App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value.GetStat13();
				App.Equipment.Templates.EquipmentTemplate template=App.GameGlobals.GetInstance().GetDataManager().Equip().GetItem(templateId).Value;
				 string weaponText = App.GameGlobals.GetInstance().GetHudManager().GetWeaponText (template.GetWeaponType(), (int )template.GetEquipSlot());
				SetValue ( CurIcon , App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value.icon);//icon
				// An empty icon string replaces CurIcon with "null" and leaves CurQuality at its
				// current value, which starts at 0. Otherwise quality comes from GetStat12.
				if ( App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value.icon =="")
				{
					SetValue ( CurIcon , "null");
				} else
				{
					SetValue ( CurQuality , App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value.GetStat12());//quality
				}
				SetValue ( WeaponLimit , weaponText);
				SetValue ( WeaponName , App.Text2.ColorPalette .GetLevelColor( App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value.GetStat12()) + template.Name);
				// For Job 999 the Profession table is skipped and a fixed text fills the job
				// placeholder. Any other value is looked up there.
				if ( template.Job != 999 )
				{
					SetValue ( JobLimit , Localization.LocaleHelper.FormatPlaceholders( App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-shihezhiye"), 
					new [] {"job" , App.GameGlobals.GetInstance().GetDataManager().Profession ().GetItem ( template.Job ).Value.GetTitle ()} ) );
				} else
				{
					SetValue ( JobLimit , Localization.LocaleHelper.FormatPlaceholders( App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-shihezhiye"), new [] {"job" , "全职业" } ) );
				}
				SetValue ( LevelLimit , Localization.LocaleHelper.FormatPlaceholders( App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-xuyaodengji"), new [] {"level" , template.level .ToString ()} ) );
				RefreshAttributes ( template );
				
			}
		private void RefreshAttributes (App.Equipment.Templates.EquipmentTemplate  template)
			{
			
				
				attributes.Clear();
				string  fumoTxt = "";
				// The bag's own itemId names the bag section. Its colour code is "c" followed by
				// GetStat12 plus one, e.g. stat 2 gives "c3".
				if ( bag != null )
				{
					Game.Items3.ItemRecord temp = App.GameGlobals.GetInstance().GetDataManager().Item().GetItem(bag.itemId).Value;
					string itemName = temp.name;
					string itemQualityColor = App.Text2.ColorPalette.GetColorCode("c" + ( temp.GetStat12() +1 ));
					fumoTxt = itemQualityColor + itemName;
				}
				// Heading rows carry an empty value column.
				global::StatLabels.StatLabel tempa = new global::StatLabels.StatLabel ( App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-jichushuxing") , "");
				
						attributes.Add(tempa);
						// Attr1 and Attr2 rows appear only when their type is not EXTATTR_NONE.
						// The label key is the enum name of the type.
						if (template.GetAttr1Type() != GameDefinitions.GameConstants2.AttrType.EXTATTR_NONE)
						{
							tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr1Type().ToString()), template.attr1.ToString());
							attributes.Add(tempa);
						}
						if (template.GetAttr2Type() != GameDefinitions.GameConstants2.AttrType.EXTATTR_NONE)
						{
							tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr2Type().ToString()), template.attr2.ToString());
							attributes.Add(tempa);
						}
					// For weapons the Attr3 row is added with no EXTATTR_NONE check.
					if ( template.GetEquipSlot () == GameDefinitions.GameConstants2.EquipSlot.Weapon)
					{

						tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-wuqitexing"), "");
						attributes.Add(tempa);
							tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(template.GetAttr3Type().ToString()), template.GetAttr3Value().ToString());
							attributes.Add(tempa);
					}
					if (bag!= null )
					{
						// The bag heading's value column holds the coloured item name built above.
						tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-fumoshuxing"), fumoTxt);
							attributes.Add(tempa);
					foreach ( Game.Attributes2.StatAttribute attribute in bag.GetEntries() )
					{
						// The raw attribute type is cast to AttrType, so its enum name becomes the
						// localization key.
						string name = (( GameDefinitions.GameConstants2.AttrType )attribute.GetAttrType ()).ToString();
						tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(name), attribute.value.ToString());
						attributes.Add(tempa);
					}
					}
				// This heading is added even when the suit group has no entries.
				tempa = new global::StatLabels.StatLabel(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("zhuangbei-taozhuangshuxing"), "");
				attributes.Add(tempa);
				{
					// The suit group is found by the template's GetStat1 value. Each entry gives a
					// row labelled with its GetLevel number and valued with GetExtAttrText.
					System.Collections.Generic.List< ItemWrappers.ItemRef < App.Config.Units.UnitConfig > > suitEntries = App.GameGlobals.GetInstance().GetDataManager().Suit().FindGroup( template.GetStat1 ()  );
					foreach( ItemWrappers.ItemRef < App.Config.Units.UnitConfig >  suitEntry in suitEntries)
					{
						string s1 = Localization.LocaleHelper.FormatPlaceholders( App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("zhuangbei-taozhuangjianshu", false), new [] {"number" ,  suitEntry.Value.GetLevel().ToString() } );
						tempa = new global::StatLabels.StatLabel(App.Text2.ColorPalette.GrayColor + s1, App.Text2.ColorPalette.GrayColor + App.GameGlobals.GetInstance().GetHudManager().GetExtAttrText(suitEntry.Value));
						attributes.Add(tempa);
					}
				}
			}
    }
}
