using ItemWrappers;

namespace App.Emotes
{
    /// <summary>
    /// Holds one emote's item record; the use count starts at zero.
    /// </summary>
    public class EmoteSlot
    {
        public ItemWrappers.ItemRef<App.Data.Item.ItemData> EmoteData;
        public int EmoteId;
        public int UseCount;
        public EmoteSlot(int emoteId)
        {
            Bootstrapper.Bootstrap3.atbt();

            EmoteId = emoteId;
            EmoteData = App.GameGlobals.abht().GetDataManager().via().GetItem(emoteId);
            UseCount = 0;
            return;
        }
    }
}
