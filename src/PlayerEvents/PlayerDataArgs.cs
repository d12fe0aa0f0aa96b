/*
 * Event carrying a PlayerStats, which OnPlayerLoaded copies into the player model.
 */
using App.Stats5;
using ArmyEvents;

namespace PlayerEvents {
    class PlayerDataArgs : ArmyEvent {
        public PlayerStats PlayerData;
    }
}
