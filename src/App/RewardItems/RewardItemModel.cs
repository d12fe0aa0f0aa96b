/*
 * Converts one ItemQuota into display strings for a reward cell: the icon atlas, the icon, a
 * coloured name with its count, and a quality image key. The item id range picks the data source.
 * Ids 100000 to 109999 go through the hero table, ids 140000 to 169999 go through the item table,
 * and every other id is treated as a wallet type. The number taken from the chosen record drives
 * both the name colour and the quality key.
 */
using UnityEngine;
using App.Bindings2;
using App.Protocol.Inventory2;
using App.Text2;
using Client.Utilities;
using Game.Items3;
using GameData;

namespace App.RewardItems
{
    public class RewardItemModel : global::Dependency.ViewModelBase
    {

        public static readonly BindableProperty ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(RewardItemModel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        public static readonly BindableProperty ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(RewardItemModel), new global::App.Bindings.Sources.PropertyMetadata(""));
        public static readonly BindableProperty Quality = BindableProperty.Register("Quality", typeof(string), typeof(RewardItemModel), new global::App.Bindings.Sources.PropertyMetadata("null"));
        /// <summary>
        /// This property is registered under the name "IconAtlars", so bindings must use that
        /// spelling and not the field name.
        /// </summary>
        public static readonly BindableProperty IconAtlas = BindableProperty.Register("IconAtlars", typeof(string), typeof(RewardItemModel), new global::App.Bindings.Sources.PropertyMetadata("null"));

        public ItemRecord ItemConfig;

        public HeroData HeadConfig;

        public RewardItemModel(ItemQuota longGongReward)
        {
            int id = longGongReward.itemId;
            int num = 1;
            string icon = "";
            string name = "";
            string altarsIcon = "";
            if (id >= 100000
                && id < 110000)
            {
                // With a limit of 1, the hero record points at an item. The constructor writes
                // that record's GetLuck() value as the count and its itemId as the id back into
                // the ItemQuota passed in, then reads the item table with the new id.
                if (longGongReward.GetLimit() == 1)//指代道具
                {
                    longGongReward.SetCount(GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(id).itemBase.GetLuck());
                    longGongReward.itemId = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(id).itemBase.itemId;
                    ItemConfig = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(longGongReward.itemId).itemBase;
                    num = ItemConfig.GetStat12();
                    icon = ItemConfig.icon;
                    name = ItemConfig.name;
                    altarsIcon = "Item";
                }
                else//英雄包
                {
                    HeadConfig = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(id).itemBase;
                    icon = HeadConfig.icon;
                    num = HeadConfig.GetWisdom();
                    name = HeadConfig.name;
                    altarsIcon = "Head80";
                }
            }
            else if (id >= 140000
              && id <= 169999)//道具
            {
                ItemConfig = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(id).itemBase;
                num = ItemConfig.GetStat12();
                icon = ItemConfig.icon;
                name = ItemConfig.name;
                altarsIcon = "Item";
            }
            else//代币
            {
                altarsIcon = "Monetary";
                // Wallet rewards always use 1 for both the colour lookup and the quality lookup.
                num = 1;
                name = GameHelpers.GetWalletLabel((int)GameHelpers.ToWalletType(id), false);
                icon = GameHelpers.GetWalletIconKey((int)GameHelpers.ToWalletType(id));
            }

            SetValue(IconAtlas, altarsIcon);
            SetValue(ItemIcon, icon);//图片
            // The count is read after the possible SetCount above, so it shows the rewritten
            // value; a count of 3 ends the label with "x3".
            SetValue(ItemName, ColorPalette.GetLevelColor(num) + name + "x" + longGongReward.GetCount());
            SetValue(Quality, GameGlobals.GetInstance().GetLocalPlayerState().Dungeon.GetQualityColorKey(num));//品质图片
        }
    }
}
