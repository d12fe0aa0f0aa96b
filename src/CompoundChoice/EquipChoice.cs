/*
 * Pairs one equipment slot with the role holding it: 0 the player, -1 the bag, otherwise a partner
 * id.
 */
using ItemSlots;

namespace CompoundChoice
{
    class EquipChoice
    {
        #region 字段
        public ItemSlot2 Item;
        public int RoleId;
        #endregion
        #region 构造函数
        public EquipChoice(ItemSlot2 item, int roleId)
        {
            Item = item;
            this.RoleId = roleId;
        }
        #endregion
    }
}
