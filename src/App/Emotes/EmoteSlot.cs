/*
 * Pairs an emote id with its record from the MountsSkill table, looked up once in the constructor,
 * and starts a use counter at zero.
 */
using ItemWrappers;

namespace App.Emotes
{
    public class EmoteSlot
    {
        public ItemWrappers.ItemRef<App.Data.Item.ItemData> EmoteData;
        public int EmoteId;
        public int UseCount;
        public EmoteSlot(int emoteId)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            EmoteId = emoteId;
            EmoteData = App.GameGlobals.GetInstance().GetDataManager().MountsSkill().GetItem(emoteId);
            UseCount = 0;
            return;
        }
    }
}
