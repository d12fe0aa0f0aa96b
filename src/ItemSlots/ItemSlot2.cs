/*
 * Holds an item id and count, optionally with a slot index, and resolves the id to its record
 * through the item table at construction or whenever SetSlotItem changes it.
 */
namespace ItemSlots
{
    using Logging;
    using SceneManagement;
    using App;

    public class ItemSlot2
    {
        public ItemWrappers.ItemRef<Game.Items3.ItemRecord> itemRef;
        public int count;
        public int spare;
        public int itemId;
        public int slot;

        public ItemSlot2(int itemId, int count)
        {
            // -1 marks an entry created without a slot; only this constructor logs an id the table
            // cannot resolve.
            this.slot = -1;
            this.itemId = itemId;
            this.itemRef = GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(itemId);
            if (this.itemRef == null)
            {
                DebugLog.LogError("item id error : " + itemId);
            }
            this.count = count;
        }

        public ItemSlot2(int slot, int itemId, int count)
        {
            this.slot = -1;
            this.slot = slot;
            this.count = count;
            this.itemId = itemId;
            this.itemRef = GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(itemId);
        }

        public void SetSlotItem(int slot, int itemId, int count)
        {
            this.slot = slot;
            this.count = count;
            this.itemId = itemId;
            this.itemRef = GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(itemId);
        }

        public Game.Items3.ItemRecord ItemData()
        {
            // ItemRef applies as to Game.Items3.ItemRecord, so that type is a reference type and
            // the default returned here after logging the id is null.
            if (this.itemRef == null)
            {
                DebugLog.LogWarning(this.itemId);
                return default(Game.Items3.ItemRecord);
            }
            return this.itemRef.Value;
        }
    }
}
