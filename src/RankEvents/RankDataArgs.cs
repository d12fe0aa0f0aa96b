/*
 * Event carrying an InventoryList whose revision and records OnRankLoaded reads.
 */
using App.Inventory2;
using ArmyEvents;

namespace RankEvents {
    class RankDataArgs : ArmyEvent {
        public InventoryList RankData;
    }
}
