/*
 * Event carrying an EnergyBundle; OnEnergyLoaded reads its energy and rewards.
 */
using ArmyEvents;
using Energy;

namespace EnergyEvents {
    class EnergyDataArgs : ArmyEvent {
        public EnergyBundle EnergyData;                         // 协议信息
    }
}
