/*
 * Carries shop data in an Inventory3 payload for shop event handlers.
 */
using ArmyEvents;
using Messages.Inventory2;

namespace ShopMessages2
{
    public class BuyResultMessage : ArmyEvent
    {
        public Inventory3 Data;
    }
}
