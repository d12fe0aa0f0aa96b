/*
 * Event that carries the trade offer read by the equipment info handler.
 */
using ArmyEvents;
using Protocol.Trades;

namespace EquipmentMessages
{
	/// <summary>
	/// 装备信息消息
	/// </summary>
	class EquipmentMessage : ArmyEvent
	{
		public TradeOffer itemData;
	}
}
