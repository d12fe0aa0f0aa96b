/*
 * Builds a contact row from either a player profile or a player message, copying each field
 * through the source's accessors exactly as shown. The icon comes from the player data table,
 * looked up by CharacterId. Both constructors mark the contact online when the chosen source value
 * is nonzero.
 */
using ItemWrappers;

namespace App.Contacts
{
    public class FriendEntry
    {
        public int Uid;
        public string DisplayName;
        public int CharacterId;
        public int Profession;
        public int Level;
        public bool IsOnline;
        public Status ContactStatus;
        public string Icon;
        public enum Status
        {
            None,
            Friends,
            Blacklist,
            Stranger
        }
        public FriendEntry(global::Protocol.Profile.PlayerProfile2 profile)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            Uid = profile.uid;
            DisplayName = profile.name;
            CharacterId = profile.GetVipLevel();
            // This lookup must come after CharacterId is assigned, because it uses that value.
            Icon = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(CharacterId).Value.icon;
            Profession = profile.GetGold();
            // The gems value is cast straight to Status, so 0 gives None and 1 to 3 give Friends,
            // Blacklist and Stranger; any other number gives an unnamed Status value.
            ContactStatus = (Status)profile.GetGems();
            Level = profile.lv;
            if (profile.GetHonor() == 0)
            {
                IsOnline = false;
            }
            else
            {
                IsOnline = true;
            }
        }
        /// <summary>
        /// This constructor never assigns ContactStatus, so it keeps its default of None.
        /// </summary>
        public FriendEntry(App.Messages.Player.PlayerMessage message)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            Uid = message.Uid;
            DisplayName = message.Name;
            CharacterId = message.GetGold();
            Icon = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(CharacterId).Value.icon;
            Profession = message.GetRank();
            Level = message.Level;
            if (message.GetScore() == 0)
            {
                IsOnline = false;
            }
            else
            {
                IsOnline = true;
            }
        }
    }
}
