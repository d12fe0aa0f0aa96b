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
		/// <summary>
		/// Holds the subscriptions that this panel registers.
		/// </summary>
		private SubscriptionGroup m_Subscriptions = new SubscriptionGroup();

		public int itemId;
		public InventoryBag itemInfo;

		public void RegisterHandler()
		{
			m_Subscriptions.SubscribeDefault(MessageKeys.EquipInfo, new Action<ArmyEvent>(OnItemReceived));
		}

		public void OnItemReceived(ArmyEvent evt)
		{
			EquipmentMessage msg = evt as EquipmentMessage;
			// Assumes every event on this key is an EquipmentMessage; any other type gives a null
			// reference here.
			itemInfo = msg.itemData.GetItem();
			itemId = msg.itemData.itemId;
			GameGlobals.abht().GetGuiManager().actf();
		}
		 
		public  string GetWeaponText(WeaponType weaponType,int partsType)
		{
			switch(weaponType)
			{
			case WeaponType.Empty:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding1");
				
			case WeaponType.Gloves:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding2");
				
			case WeaponType.TwoHanded:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding3");
				
			case WeaponType.Wand:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding4");
				
			case WeaponType.Sword:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding5");
				
			case WeaponType.Gun:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding6");
				
			case WeaponType.DualWield:
                return GameGlobals.abht().GetDataManager().vje().vcj("huoban-wuqixianding7");
				
			// For equipment, the text comes from the slot type instead of the weapon type.
			case WeaponType.F: //装备 
				return GetEquipSlotText(partsType);
			
			default:
				return ""; 
			}
		} 
		
		public  string GetEquipSlotText(int partsType)
		{ 
			switch(partsType)
			{
			// Slot codes map to their localized names; any unknown code gives an empty string.
			case 2:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Head");

			case 3:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Body");
				
			case 4:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Leg");
				
			case 5:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Shoe");
				
			case 7:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Necklace");

			case 8:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Ear");
				
			case 6:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Ring");
				
			case 9:
                return GameGlobals.abht().GetDataManager().vje().vcj("zhuangbei-Bracelet");
				 
			default: 
				return "";
			}
		}
		
		public string GetExtAttrText(UnitConfig item)
		{ 
			string str = "";
			// Only the first nonzero attribute, in this order, is shown; the rest are skipped.
			if(item.GetPart4().adns() != 0)
                 str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_STR", false) + item.GetPart4().adns();
			else if(item.GetPart5().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_INT", false) + item.GetPart5().adns();
			else if(item.GetPart6().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_DEX", false) + item.GetPart6().adns();
			else if(item.GetPart7().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_CON", false) + item.GetPart7().adns();
			else if(item.GetPart8().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_PATK", false) + item.GetPart8().adns();
			else if(item.GetPart9().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_MATK", false) + item.GetPart9().adns();
			else if(item.GetPart10().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_MDEF", false) + item.GetPart10().adns();
			else if(item.GetPart11().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_HP", false) + item.GetPart11().adns();
			else if(item.speed.adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_SPEED", false) + item.speed.adns();
			else if(item.GetPart13().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_TAO", false) + item.GetPart13().adns();
			else if(item.GetPart6().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_DEX", false) + item.GetPart6().adns();
			else if(item.GetPart14().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_PDEF_ANTI", false) + item.GetPart14().adns();
			else if(item.GetPart15().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_MDEF_ANTI", false) + item.GetPart15().adns();
			else if(item.GetPart16().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_PARP", false) + item.GetPart16().adns();
			else if(item.GetPart17().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_CRIP", false) + item.GetPart17().adns();
			else if(item.GetPart18().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_PENP", false) + item.GetPart18().adns();
			else if(item.GetPart19().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_DODP", false) + item.GetPart19().adns();
			else if(item.GetPart20().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_RESP", false) + item.GetPart20().adns();
			else if(item.GetPart21().adns() != 0)
                str = GameGlobals.abht().GetDataManager().vje().vco("EXTATTR_HITP", false) + item.GetPart21().adns();

			return str;
		}
		

	}
}
