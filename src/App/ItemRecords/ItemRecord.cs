/*
 * Holds one talisman item's config id, slot and rank, and resolves its ItemInfo from the talisman
 * table only in the constructor, so Config does not follow later ConfigId changes.
 */
using App;
using GameData.Items;

namespace App.ItemRecords
{
    public class ItemRecord : AbstractModels.ModelBase
    {
        public int Rank;         //消耗类型
        public int Slot;         //消耗数量
        public int ConfigId;         //秘诀/队友/挂机ID
        public ItemInfo Config;

        public ItemRecord(int configId, int slot, int rank)
        {
            ConfigId = configId;
            Slot = slot;
            Rank = rank;
            Config = GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(configId).Value;
        }
    }
}
