/*
 * Holds the item last received for the equipment tip and builds localized labels for it.
 * RegisterHandler subscribes OnItemReceived to EquipInfo events. Each event replaces itemInfo and
 * itemId from its trade offer before the GUI manager opens the equipment tip, so the tip reads
 * fresh values. The text methods are independent lookups: weapon type to a localized key, slot
 * number to a slot key, and a unit config to its first nonzero extra attribute.
 */
using System;
using App;
using App.Config.Units;
using App.Events.Groups;
using App.Inventory.Bags;
using ArmyEvents;
using EquipmentMessages;
using Messages;
using WeaponType = GameDefinitions.GameConstants2.WeaponType;

namespace EquipmentPanels
{

	/// <summary>
	/// 装备信息
	/// </summary>
	public class EquipmentInfoPanel
	{
		private SubscriptionGroup m_Subscriptions = new SubscriptionGroup();

		public int itemId;
		public InventoryBag itemInfo;

		public void RegisterHandler()
		{
			// Must run before EquipInfo events arrive; nothing here removes the subscription.
			m_Subscriptions.SubscribeDefault(MessageKeys.EquipInfo, new Action<ArmyEvent>(OnItemReceived));
		}

		public void OnItemReceived(ArmyEvent evt)
		{
			EquipmentMessage msg = evt as EquipmentMessage;
			// Both fields are set before OpenEquipTip so the tip reads this event's item.
			itemInfo = msg.itemData.GetItem();
			itemId = msg.itemData.itemId;
			GameGlobals.GetInstance().GetGuiManager().OpenEquipTip();
		}
		 
		public  string GetWeaponText(WeaponType weaponType,int partsType)
		{
			// Each of the seven named weapon types maps to its own numbered key. WeaponType.F
			// defers to the slot text for partsType, which is ignored for all other types, and
			// unlisted types give an empty string.
			switch(weaponType)
			{
			case WeaponType.Empty:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding1");
				
			case WeaponType.Gloves:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding2");
				
			case WeaponType.TwoHanded:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding3");
				
			case WeaponType.Wand:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding4");
				
			case WeaponType.Sword:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding5");
				
			case WeaponType.Gun:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding6");
				
			case WeaponType.DualWield:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-wuqixianding7");
				
			case WeaponType.F: //装备 
				return GetEquipSlotText(partsType);
			
			default:
				return ""; 
			}
		} 
		
		public  string GetEquipSlotText(int partsType)
		{ 
			// Slots 2 through 9 each map to one key, although the cases are not in numeric order.
			// Any other number, including 0 and 1, gives an empty string.
			switch(partsType)
			{
			case 2:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Head");

			case 3:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Body");
				
			case 4:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Leg");
				
			case 5:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Shoe");
				
			case 7:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Necklace");

			case 8:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Ear");
				
			case 6:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Ring");
				
			case 9:
                return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zhuangbei-Bracelet");
				 
			default: 
				return "";
			}
		}
		
		public string GetExtAttrText(UnitConfig item)
		{ 
			// Checks the parts in a fixed order and keeps only the first nonzero value, as its
			// translated label followed by the number. For example, Part4 at zero and Part5 at 12
			// give the EXTATTR_INT label and 12; if every value is zero the result stays empty.
			string str = "";
			if(item.GetPart4().DurationSeconds() != 0)
                 str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_STR", false) + item.GetPart4().DurationSeconds();
			else if(item.GetPart5().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_INT", false) + item.GetPart5().DurationSeconds();
			else if(item.GetPart6().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_DEX", false) + item.GetPart6().DurationSeconds();
			else if(item.GetPart7().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_CON", false) + item.GetPart7().DurationSeconds();
			else if(item.GetPart8().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_PATK", false) + item.GetPart8().DurationSeconds();
			else if(item.GetPart9().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_MATK", false) + item.GetPart9().DurationSeconds();
			else if(item.GetPart10().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_MDEF", false) + item.GetPart10().DurationSeconds();
			else if(item.GetPart11().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_HP", false) + item.GetPart11().DurationSeconds();
			else if(item.speed.DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_SPEED", false) + item.speed.DurationSeconds();
			else if(item.GetPart13().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_TAO", false) + item.GetPart13().DurationSeconds();
			else if(item.GetPart6().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_DEX", false) + item.GetPart6().DurationSeconds();
			else if(item.GetPart14().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_PDEF_ANTI", false) + item.GetPart14().DurationSeconds();
			else if(item.GetPart15().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_MDEF_ANTI", false) + item.GetPart15().DurationSeconds();
			else if(item.GetPart16().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_PARP", false) + item.GetPart16().DurationSeconds();
			else if(item.GetPart17().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_CRIP", false) + item.GetPart17().DurationSeconds();
			else if(item.GetPart18().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_PENP", false) + item.GetPart18().DurationSeconds();
			else if(item.GetPart19().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_DODP", false) + item.GetPart19().DurationSeconds();
			else if(item.GetPart20().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_RESP", false) + item.GetPart20().DurationSeconds();
			else if(item.GetPart21().DurationSeconds() != 0)
                str = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("EXTATTR_HITP", false) + item.GetPart21().DurationSeconds();

			return str;
		}
		

	}
}
