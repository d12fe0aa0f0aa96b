/*
 * Converts game ids and raw numbers into display text, icon and sprite keys, formatted times and
 * ordered lists for the client UI, as static methods with no fields of their own. Most methods
 * read the GameGlobals singleton for data manager tables, the current localizer, the local player
 * state or the main player, so results follow the loaded data and the logged-in player. Numeric
 * wallet ids become WalletType through ToWalletType, and GetWalletText then names them;
 * GetRewardName, BuildGrowthTooltip and NotifyRewards all go through that pair. BuildGrowthTooltip
 * gets its attribute lines from CalculateGrowthBonus, which evaluates pow2 at two levels and
 * subtracts, while SortPartnersByRank groups partners by status before ranking each group with
 * ComparePartners. The time helpers count seconds from the Unix epoch and convert to local time.
 */
using System;
using System.Collections.Generic;
using x.Game;
using App.Player.Vitals;
using Game.Members;
using App.Equipment.Slots;
using App.Inventory.Containers;
using Game.Items4;
using App.Achievements;
using ItemWrappers;
using Shops;
using Game.Items3;
using App.Progress;
using Game.Weapons;
using GameData;
using GameConstants;
using Gui;
using App;
using App.Config.Functions;
using App.Localization;
using App.Text2;
using App.Messages.Scenes;
using UnityEngine;
using App.Player.Profile;
using AttrType = GameDefinitions.GameConstants2.AttrType;
using EffectType = GameDefinitions.GameConstants2.EffectType;
using ShopType = GameDefinitions.GameConstants2.ShopType;
using NPCFuncType = GameDefinitions.GameConstants2.NPCFuncType;
using SkillRange = GameDefinitions.GameConstants2.SkillRange;
using EthnicityType = GameDefinitions.GameConstants2.EthnicityType;
using WeaponType = GameDefinitions.GameConstants2.WeaponType;
using EquipSlot = GameDefinitions.GameConstants2.EquipSlot;
using FunctionUnlockType = GameDefinitions.GameConstants2.FunctionUnlockType;

namespace Client.Utilities
{
    /// <summary>
    /// 工具类
    /// </summary>
    public static class GameHelpers
    {
        /// <summary>
        /// Picks members out of list in a fixed wallet order: for each of the eleven WalletType
        /// values below, the first member whose GetMemberId equals that value's integer is added to
        /// the result. Output order follows the array, not the input; members matching none of the
        /// types are dropped, and if several share an id only the first found is kept. An empty
        /// input gives an empty list.
        /// </summary>
        public static List<PartyMember> FilterByWalletRewards(List<PartyMember> list)
        {
            // The order of this array is the order of the returned list, so reordering it reorders
            // the result.
            WalletType[] needList = new WalletType[] {
                WalletType.RMB,
                WalletType.STAMINA,
                WalletType.EXP,
                WalletType.MONEY,
                WalletType.CRYSTAL,
                WalletType.POTENTIAL,
                WalletType.HONOR,
                WalletType.BLUE_SOUL,
                WalletType.PURPLE_SOUL,
                WalletType.GOLDEN_SOUL,
                WalletType.FAITH
            };
            List<PartyMember> result = new List<PartyMember>();
            for (int i = 0; i < needList.Length; i++)
            {
                // List.Find returns the first match or null, so the null check below skips wallet
                // types the input does not contain.
                PartyMember data = list.Find(member => member.GetMemberId() == (int)needList[i]);
                if (data != null)
                {
                    result.Add(data);
                }
            }

            return result;
        }

        /// <summary>
        /// Ids strictly between 140000 and 169999 are treated as item ids and shown as the colored
        /// item name; everything else is read as a numeric wallet id and sent through ToWalletType,
        /// so an unknown id comes back with the MONEY label.
        /// </summary>
        public static string GetRewardName(int rewardId)
        {
            if (rewardId > 140000 && rewardId < 169999)
            {
                // Example: 150001 passes the range test, and its record's GetStat12 value picks
                // the color prefix placed in front of the item name.
                ItemRecord equip = GameGlobals.GetInstance().GetDataManager().Item().GetItem(rewardId).Value;
                return ColorPalette.GetLevelColor(equip.GetStat12()) + equip.name;
            }
            // highlight is passed as false here, so the plain wallet text is requested.
            return GetWalletText(ToWalletType(rewardId), false);
        }

        /// <summary>
        /// Below one million the number is printed as is; below one hundred million it is divided
        /// by 10000 and given the "unit-wan" suffix; otherwise it is divided by 100000000 with
        /// "unit-yi". Integer division truncates: 2500000 gives 250 plus the wan unit, and
        /// 123456789 gives 1 plus the yi unit. Every negative value is under one million, so
        /// negatives print unchanged.
        /// </summary>
        public static string FormatLargeNumber(int num)
        {
            TextLocalizer language = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            if (num < 1000000)
            {
                return num.ToString();
            }
            else if (num < 100000000)
            {
                return (num / 10000) + language.Translate("unit-wan");
            }
            else
            {
                return (num / 100000000) + language.Translate("unit-yi");
            }
        }

        /// <summary>
        /// Extension form of FormatLargeNumber, so callers can write count.ToAbbreviatedNumber()
        /// and get the same text.
        /// </summary>
        public static string ToAbbreviatedNumber(this int num)
        {
            return FormatLargeNumber(num);
        }

        /// <summary>
        /// 种族
        /// </summary>
        public static string GetEthnicityLabel(EthnicityType ethnicity)
        {
            // Each of the six listed ethnicity values has its own key passed to Localize; any
            // other value returns the empty string.
            switch (ethnicity)
            {
                case EthnicityType.Animal:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-dongwu");
                case EthnicityType.Dragon:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-longzu");
                case EthnicityType.Human:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-renzu");
                case EthnicityType.Immortal:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-xianzu");
                case EthnicityType.Machine:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-jixie");
                case EthnicityType.Monster:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("huoban-yaozu");
            }
            return "";
        }

        /// <summary>
        /// Returns the translated weapon restriction text, forwarding highlight to Translate
        /// unchanged. F and Wand use the same key, so both show the same label; values not listed
        /// return "".
        /// </summary>
        public static string GetWeaponLabel(WeaponType weaponType, bool highlight = true)
        {
            switch (weaponType)
            {
                case WeaponType.DualWield:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding7", highlight);
                case WeaponType.Empty:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding1", highlight);
                case WeaponType.F:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding4", highlight);
                case WeaponType.Gloves:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding2", highlight);
                case WeaponType.Gun:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding6", highlight);
                case WeaponType.Sword:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding5", highlight);
                case WeaponType.TwoHanded:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding3", highlight);
                case WeaponType.Wand:
                    return GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("huoban-wuqixianding4", highlight);
            }
            return "";
        }

        /// <summary>
        /// Reports whether the first role of the local player has an entry whose slot equals the
        /// enum's integer value; only RoleList[0] is examined.
        /// </summary>
        public static bool IsSlotEquipped(EquipSlot equipSlot)
        {
            int needSlot = (int)equipSlot;
            bool result = false;
            // Indexing RoleList[0] means the local player state must hold at least one role when
            // this is called; the loop breaks at the first matching slot.
            foreach (var item in GameGlobals.GetInstance().GetLocalPlayerState().RoleList[0].GetEntries())
            {
                if (needSlot == item.slot)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Translates a numeric wallet id, 1 to 15 plus 98, into WalletType. Any other id,
        /// including 0 and negatives, falls back to MONEY, so the result alone cannot tell an
        /// unknown id from id 1.
        /// </summary>
        public static WalletType ToWalletType(int walletId)
        {
            switch (walletId)
            {
                case 1:
                    return WalletType.MONEY;
                case 2:
                    return WalletType.HONOR;
                case 3:
                   return WalletType.RMB;
                case 4:
                   return WalletType.CRYSTAL;
                case 5:
                   return WalletType.POTENTIAL;
                case 6:
                   return WalletType.BLUE_SOUL;
                case 7:
                   return WalletType.PURPLE_SOUL;
                case 8:
                   return WalletType.GOLDEN_SOUL;
                case 9:
                   return WalletType.IMMORTAL;
                case 10:
                   return WalletType.PRESTIGE;
                case 11:
                   return WalletType.STAMINA;
                case 12:
                   return WalletType.FAITH;
                case 13:
                   return WalletType.ORDER;
                case 14:
                   return WalletType.NOTE;
                case 15:
                   return WalletType.YONGQI;
                case 98:
                   return WalletType.EXP;
            }

            return WalletType.MONEY;
        }

        /// <summary>
        /// Returns the icon key for a numeric wallet id, using the same numbering as ToWalletType.
        /// Ids 9, 13 and 14 and any unknown id give the literal text "null" rather than a null
        /// reference, so callers have to compare against that string.
        /// </summary>
        public static string GetWalletIconKey(int walletId)
        {
            string result = "null";

            switch (walletId)
            {
                case 1:
                    result = "yinbi";
                    break;
                case 2:
                    result = "rongyu";
                    break;
                case 3:
                    result = "yuanbao";
                    break;
                case 4:
                    result = "jingshi";
                    break;
                case 5:
                    result = "qianneng";
                    break;
                case 6:
                    result = "lanhun";
                    break;
                case 7:
                    result = "zihun";
                    break;
                case 8:
                    result = "jinhun";
                    break;
                case 9:
                case 13:
                case 14:
                    result = "null";
                    break;
                case 10:
                    result = "shengwang";
                    break;
                case 11:
                    result = "huoli";
                    break;
                case 12:
                    result = "xinyangzhi";
                    break;
                case 15:
                    result = "yongqi";
                    break;
                case 98:
                    result = "exp";
                    break;
            }


            return result;
        }

        /// <summary>
        /// Same icon keys as GetWalletIconKey but indexed by WalletType; IMMORTAL, ORDER and NOTE
        /// give the string "null", as does any enum value not listed. A key changed in one of the
        /// two methods has to be changed in the other to keep them consistent.
        /// </summary>
        public static string GetWalletIconName(WalletType walletType)
        {
            string result = "null";
            switch (walletType)
            {
                case WalletType.BLUE_SOUL:
                    result = "lanhun";
                    break;
                case WalletType.CRYSTAL:
                    result = "jingshi";
                    break;
                case WalletType.FAITH:
                    result = "xinyangzhi";
                    break;
                case WalletType.GOLDEN_SOUL:
                    result = "jinhun";
                    break;
                case WalletType.HONOR:
                    result = "rongyu";
                    break;
                case WalletType.MONEY:
                    result = "yinbi";
                    break;
                case WalletType.POTENTIAL:
                    result = "qianneng";
                    break;
                case WalletType.PRESTIGE:
                    result = "shengwang";
                    break;
                case WalletType.PURPLE_SOUL:
                    result = "zihun";
                    break;
                case WalletType.RMB:
                    result = "yuanbao";
                    break;
                case WalletType.STAMINA:
                    result = "huoli";
                    break;
                case WalletType.IMMORTAL:
                    result = "null";
                    break;
                case WalletType.EXP:
                    result = "exp";
                    break;
                case WalletType.YONGQI:
                    result = "yongqi";
                    break;
                case WalletType.ORDER:
                    result = "null";
                    break;
                case WalletType.NOTE:
                    result = "null";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Localized name for a numeric wallet id, using the same numbering as ToWalletType; ids 9,
        /// 13, 14 and unknown ids return the string "null" without any lookup.
        /// </summary>
        public static string GetWalletLabel(int walletId, bool highlight)
        {
            string result = "null";
            // The localizer here comes from GetCurrentUserData, while FormatLargeNumber and
            // FormatSeconds use the data manager's MultiLanguage; both are typed TextLocalizer.
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();
            switch (walletId)
            {
                case 1:
                    result = language.Translate("money", highlight);
                    break;
                case 2:
                    result = language.Translate("honor", highlight);
                    break;
                case 3:
                    result = language.Translate("rmb", highlight);
                    break;
                case 4:
                    result = language.Translate("stone", highlight);
                    break;
                case 5:
                    result = language.Translate("potential", highlight);
                    break;
                case 6:
                    result = language.Translate("bluesoul", highlight);
                    break;
                case 7:
                    result = language.Translate("purplesoul", highlight);
                    break;
                case 8:
                    result = language.Translate("goldsoul", highlight);
                    break;
                case 9:
                    result = "null";
                    break;
                case 10:
                    result = language.Translate("fame", highlight);
                    break;
                case 11:
                    result = language.Translate("energy", highlight);
                    break;
                case 12:
                    result = language.Translate("faith", highlight);
                    break;
                case 15:
                    result = language.Translate("courage", highlight);
                    break;
                case 98:
                    result = language.Translate("exp", highlight);
                    break;
                case 13:
                case 14:
                    result = "null";
                    break;
            }

            return result;
        }

        /// <summary>
        /// WalletType counterpart of GetWalletLabel with the same translation keys; GetRewardName,
        /// BuildGrowthTooltip and NotifyRewards reach wallet names through this method after
        /// ToWalletType.
        /// </summary>
        public static string GetWalletText(WalletType walletType, bool highlight)
        {
            string result = "null";
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();
            switch (walletType)
            {
                case WalletType.BLUE_SOUL:
                    result = language.Translate("bluesoul", highlight);
                    break;
                case WalletType.CRYSTAL:
                    result = language.Translate("stone", highlight);
                    break;
                case WalletType.FAITH:
                    result = language.Translate("faith", highlight);
                    break;
                case WalletType.GOLDEN_SOUL:
                    result = language.Translate("goldsoul", highlight);
                    break;
                case WalletType.HONOR:
                    result = language.Translate("honor", highlight);
                    break;
                case WalletType.MONEY:
                    result = language.Translate("money", highlight);
                    break;
                case WalletType.POTENTIAL:
                    result = language.Translate("potential", highlight);
                    break;
                case WalletType.PRESTIGE:
                    result = language.Translate("fame", highlight);
                    break;
                case WalletType.PURPLE_SOUL:
                    result = language.Translate("purplesoul", highlight);
                    break;
                case WalletType.RMB:
                    result = language.Translate("rmb", highlight);
                    break;
                case WalletType.STAMINA:
                    result = language.Translate("energy", highlight);
                    break;
                case WalletType.IMMORTAL:
                    result = "null";
                    break;
                case WalletType.EXP:
                    result = language.Translate("exp", highlight);
                    break;
                case WalletType.YONGQI:
                    result = language.Translate("courage", highlight);
                    break;
                case WalletType.ORDER:
                    result = "null";
                    break;
                case WalletType.NOTE:
                    result = "null";
                    break;
            }

            return result;
        }

        /// <summary>
        /// 商店新的goods丢进去返回特殊那个商店有的id
        /// </summary>
        public static ShopEntry FindShopItem(ShopType shopType, int id)
        {
            // Loads every shop entry grouped under id and returns the first whose shop type equals
            // shopType; a missing or empty group, or a group with no entry of that type, returns
            // null. If a group holds entries for two shop types, asking for the second type skips
            // past the first entry.
            List<ItemRef<ShopEntry>> goods = GameGlobals.GetInstance().GetDataManager().Shop().TryGetGroup(id);
            if (goods != null && goods.Count > 0)
            {
                foreach (ItemRef<ShopEntry> data in goods)
                {
                    if (data.Value.GetShopType() == shopType)
                    {
                        return data.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts a GameObject's world position into UI-root units by dividing each axis by the
        /// UIRoot transform's local scale; with a root x scale of 0.5, a world x of 10 becomes 20.
        /// </summary>
        public static Vector3 GetUiScaledPosition(UnityEngine.GameObject target)
        {
            UIRoot root = GameGlobals.GetInstance().GetGuiManager().UiRoot;
            Vector3 scale = root.transform.localScale;
            Vector3 pos = target.transform.position;
            // The division is per component in float, so a zero scale on an axis yields infinity
            // or NaN on that axis instead of throwing.
            return new Vector3(pos.x / scale.x, pos.y / scale.y, pos.z / scale.z);
        }
        /// <summary>
        /// 转换时间（天、年）
        /// </summary>
        public static string FormatDuration(int days)
        {
            // Days above 365 are shown as whole years through integer division, otherwise as days:
            // 400 gives 1 year, 730 gives 2 years, and exactly 365 stays 365 days.
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();

            string timeStr = "";
            if (days > 365)
            {
                timeStr = (days / 365) + language.Localize("unit-nian");
            }
            else
            {
                timeStr = days + language.Localize("unit-tian");
            }
            return timeStr;
        }

        /// <summary>
        /// Builds the same colored name as the item branch of GetRewardName, but a null lookup
        /// result returns "" instead of reading Value.
        /// </summary>
        public static string GetItemDisplayName(int id)
        {
            ItemRef<ItemRecord> data = GameGlobals.GetInstance().GetDataManager().Item().GetItem(id);
            if (data != null)
            {
                return ColorPalette.GetLevelColor(data.Value.GetStat12()) + data.Value.name;
            }
            return "";
        }

        /// <summary>
        /// Inclusive range check from 140000 to 169999; both bounds count as inside.
        /// </summary>
        public static bool IsPartnerId(int id)
        {
            if (id >= 140000 && id <= 169999)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the local player's entry whose GetHealth equals roleId and returns a key chosen by
        /// its GetStamina value: one key when it equals GameConstants2.qdr, another when it equals
        /// qds. No entry, or any other value, returns "empty". SortPartnersByRank uses the same two
        /// constants to group partners.
        /// </summary>
        public static string GetPartnerStatusText(int roleId)
        {
            List<Vitals2> bizAssistants = GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
            // Find returns the first entry with that value; any later entries with the same value
            // are not looked at.
            Vitals2 bizAssistant = bizAssistants.Find(data => data.GetHealth() == roleId);
            if (bizAssistant != null)
            {
                if (bizAssistant.GetStamina() == GameConstants2.qdr)
                {
                    return "canzhanzhong";
                }
                else if (bizAssistant.GetStamina() == GameConstants2.qds)
                {
                    return "luezhenzhong";
                }
            }

            return "empty";
        }

        /// <summary>
        /// Builds the tooltip text for one growth-line record: a level line, optional unlock lines,
        /// six attribute gains and a wallet reward. The record's condition value is used as the
        /// level reached, and the gains are measured from the level just below it.
        /// </summary>
        public static string BuildGrowthTooltip(int pixiuId)
        {
            var lvAboutPixiuData = GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(pixiuId);
            var language = GameGlobals.GetInstance().GetCurrentUserData();
            string str = ColorPalette.WhiteColor + lvAboutPixiuData.Value.GetConditionValue() + language.Translate("Level");
            // The unlock header is added only when at least one of the three extra texts is
            // non-empty; each non-empty one then becomes its own "-" line, so empty texts leave no
            // blank bullets.
            if (!string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText1()) || !string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText4()) || !string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText7()))
            {
                str += "\n" + language.Translate("chengzhangxian-dengjijiesuo");
                if (!string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText1()))
                {
                    str += "\n-" + lvAboutPixiuData.Value.GetExtraText1();
                }
                if (!string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText4()))
                {
                    str += "\n-" + lvAboutPixiuData.Value.GetExtraText4();
                }
                if (!string.IsNullOrEmpty(lvAboutPixiuData.Value.GetExtraText7()))
                {
                    str += "\n-" + lvAboutPixiuData.Value.GetExtraText7();
                }
            }

            str += "\n\n" + language.Localize("chengzhangxian-shuxingtisheng");
            // Gains come from CalculateGrowthBonus(level - 1, level); a condition value of 5
            // compares level 4 with level 5.
            var attrs = CalculateGrowthBonus(lvAboutPixiuData.Value.GetConditionValue()-1,lvAboutPixiuData.Value.GetConditionValue());
            // Labels pair with the returned array by position: indexes 0 to 5 are printed in the
            // order HP, SPEED, PATK, PDEF, MATK, MDEF, so reordering the array in
            // CalculateGrowthBonus changes which number each label shows.
            str+= "  \n"+ColorPalette.WhiteColor+ language.Translate("EXTATTR_HP") + " +" + attrs[0] + "\n" +
                 language.Translate("EXTATTR_SPEED") + " +" + attrs[1] + "\n" +
                 language.Translate("EXTATTR_PATK") + " +" + attrs[2] + "\n" +
                 language.Translate("EXTATTR_PDEF") + " +" + attrs[3] + "\n" +
                 language.Translate("EXTATTR_MATK") + " +" + attrs[4] + "\n" +
                 language.Translate("EXTATTR_MDEF") + " +" + attrs[5];
            // The reward type is read as a numeric wallet id and converted through ToWalletType,
            // so an unknown id shows the MONEY name; the amount follows after " +" in green.
            str += "\n" +
                 language.Translate("chengzhangxian-tilijiangli")+ ColorPalette.GreenColor + GetWalletText(ToWalletType((int)lvAboutPixiuData.Value.GetReward()), false) +" +"+ lvAboutPixiuData.Value.GetRewardValue();

            return str;
        }

        /// <summary>
        /// 返回进化后增加属性值
        /// </summary>
        public static int[] CalculateGrowthBonus(int thisElementLv, int nextElementLv)
        {
            // Every slot below reads the Player and Profession tables by the main player's job
            // together with the two level records, so the result depends on the logged-in
            // character as well as on the two levels passed.
            var evo = GameGlobals.GetInstance().GetDataManager();
            var set = evo.Player().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Job).Value;
            var combat = evo.Profession().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Job).Value;
            var lv = evo.Level();
            var next = lv.GetItem(nextElementLv).Value;
            var pre = lv.GetItem(thisElementLv).Value;
            // Each gain is pow2 at the next level minus pow2 at this level, truncated to int after
            // the subtraction. Example with after values 10 and 5, c1 3, c2 0.5 and c3 1: level 2
            // gives 10 + 4 * 2 = 18, level 1 gives 5 + 3 * 1.5 = 9.5, so the gain is 8.
            int hp = (int)(pow2(nextElementLv, next.GetStartTime(), set.GetRank(), combat.Section17.DurationSeconds(), combat.Section18.DurationSeconds()) - pow2(thisElementLv, pre.GetStartTime(), set.GetRank(), combat.Section17.DurationSeconds(), combat.Section18.DurationSeconds()));
            // The second slot is a fixed 10 rather than a computed difference.
            int quick = 10;
            // This slot adds two separate differences; the second passes 0 as the base value, so
            // only the growth term contributes to it.
            int pow = (int)(pow2(nextElementLv, next.GetEndTime(), set.GetWeight(), combat.Section3.DurationSeconds(), combat.Section4.DurationSeconds()) - pow2(thisElementLv, pre.GetEndTime(), set.GetWeight(), combat.Section3.DurationSeconds(), combat.Section4.DurationSeconds())) +
                      (int)(pow2(nextElementLv, 0, set.GetSlot(), combat.Section15.DurationSeconds(), combat.Section16.DurationSeconds()) - pow2(thisElementLv, 0, set.GetSlot(), combat.Section15.DurationSeconds(), combat.Section16.DurationSeconds()));
            int patk = (int)(pow2(nextElementLv, next.GetScore(), set.GetRank(), combat.Section5.DurationSeconds(), combat.Section6.DurationSeconds()) - pow2(thisElementLv, pre.GetScore(), set.GetRank(), combat.Section5.DurationSeconds(), combat.Section6.DurationSeconds()));
            // The last two slots share the level record value and GetTier but draw on different
            // section pairs of the profession record.
            int matk = (int)(pow2(nextElementLv, next.GetLevel(), set.GetTier(), combat.Section7.DurationSeconds(), combat.Section8.DurationSeconds()) - pow2(thisElementLv, pre.GetLevel(), set.GetTier(), combat.Section7.DurationSeconds(), combat.Section8.DurationSeconds()));
            int matn = (int)(pow2(nextElementLv, next.GetLevel(), set.GetTier(), combat.Section9.DurationSeconds(), combat.Section10.DurationSeconds()) - pow2(thisElementLv, pre.GetLevel(), set.GetTier(), combat.Section9.DurationSeconds(), combat.Section10.DurationSeconds()));
            return new int[] { hp, quick, pow, patk, matk, matn };
        }

        /// <summary>
        /// Evaluates after + (c1 + lv - 1) * (c2 * lv + c3) in float; at lv 1 this is after + c1 *
        /// (c2 + c3).
        /// </summary>
        private static float pow2(int lv, int after, int c1, float c2, float c3)
        {
            return after + (c1 + lv - 1) * (c2 * lv + c3);
        }

        /// <summary>
        /// The listed effect types hold fractions and are shown as percentages with at most two
        /// decimals, so 0.125 prints "12.5%" and 0.5 prints "50%". Every other type is truncated
        /// toward zero and printed as an integer: 3.9 prints "3" and -3.9 prints "-3".
        /// </summary>
        public static string FormatEffectValue(EffectType mode, float value)
        {
            switch (mode)
            {
                case EffectType.EFFECT_EXP:
                case EffectType.EFFECT_MONEY:
                case EffectType.EFFECT_CRYSTAL:
                case EffectType.EFFECT_POTENTIAL:
                case EffectType.EFFECT_HUMAN_DRAGON:
                case EffectType.EFFECT_IMMORTAL_ANIMAL:
                case EffectType.EFFECT_MONSTER_MACHINE:
                    value *= 100;
                    return value.ToString("0.##") + "%";
                default:
                    return ((int)value).ToString();
            }
        }

        /// <summary>
        /// Same rule as FormatEffectValue for attribute types: listed types are fractions shown as
        /// percentages (0.0625 gives "6.25%"), others are truncated integers. A new percentage
        /// attribute has to be added to this list or it prints as a whole number.
        /// </summary>
        public static string FormatAttributeValue(AttrType mode, float value)
        {
            switch (mode)
            {
                case AttrType.PERATTR_STR:
                case AttrType.PERATTR_INT:
                case AttrType.PERATTR_DEX:
                case AttrType.PERATTR_CON:
                case AttrType.PERATTR_CRIP:
                case AttrType.PERATTR_RESP:
                case AttrType.PERATTR_HITP:
                case AttrType.PERATTR_DODP:
                case AttrType.PERATTR_PENP:
                case AttrType.PERATTR_PARP:
                case AttrType.EXTATTR_CRIR:
                case AttrType.EXTATTR_RESR:
                case AttrType.EXTATTR_HITR:
                case AttrType.EXTATTR_DODR:
                case AttrType.EXTATTR_PENR:
                case AttrType.EXTATTR_PARR:
                case AttrType.EXTATTR_CRIX:
                case AttrType.EXTATTR_PARX:
                case AttrType.EXTATTR_DAM_REVISE:
                case AttrType.EXTATTR_DAM_ANTI:
                case AttrType.PERATTR_HP:
                case AttrType.PERATTR_EATK_MET:
                case AttrType.PERATTR_EATK_WOO:
                case AttrType.PERATTR_EATK_WAT:
                case AttrType.PERATTR_EATK_FIR:
                case AttrType.PERATTR_EATK_EAR:
                case AttrType.PERATTR_EDEF_MET:
                case AttrType.PERATTR_EDEF_WOO:
                case AttrType.PERATTR_EDEF_WAT:
                case AttrType.PERATTR_EDEF_FIR:
                case AttrType.PERATTR_EDEF_EAR:
                case AttrType.PERATTR_PATK:
                case AttrType.PERATTR_MATK:
                case AttrType.PERATTR_PDEF:
                case AttrType.PERATTR_MDEF:
                case AttrType.PERATTR_PDEF_ANTI:
                case AttrType.PERATTR_MDEF_ANTI:
                    value *= 100;
                    return value.ToString("0.##") + "%";
                default:
                    return ((int)value).ToString();
            }
        }

        /// <summary>
        /// Each listed attribute uses its own enum name as the translation key; values not listed
        /// return "".
        /// </summary>
        public static string GetAttributeLabel(AttrType attrType)
        {
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();
            switch (attrType)
            {
                case AttrType.EXTATTR_NONE:
                    return language.Translate("EXTATTR_NONE");
                case AttrType.EXTATTR_ATK:
                    return language.Translate("EXTATTR_ATK");
                case AttrType.EXTATTR_STR:
                    return language.Translate("EXTATTR_STR");
                case AttrType.EXTATTR_INT:
                    return language.Translate("EXTATTR_INT");
                case AttrType.EXTATTR_DEX:
                    return language.Translate("EXTATTR_DEX");
                case AttrType.EXTATTR_CON:
                    return language.Translate("EXTATTR_CON");
                case AttrType.EXTATTR_CRIP:
                    return language.Translate("EXTATTR_CRIP");
                case AttrType.EXTATTR_RESP:
                    return language.Translate("EXTATTR_RESP");
                case AttrType.EXTATTR_HITP:
                    return language.Translate("EXTATTR_HITP");
                case AttrType.EXTATTR_DODP:
                    return language.Translate("EXTATTR_DODP");
                case AttrType.EXTATTR_PENP:
                    return language.Translate("EXTATTR_PENP");
                case AttrType.EXTATTR_PARP:
                    return language.Translate("EXTATTR_PARP");
                case AttrType.PERATTR_STR:
                    return language.Translate("PERATTR_STR");
                case AttrType.PERATTR_INT:
                    return language.Translate("PERATTR_INT");
                case AttrType.PERATTR_DEX:
                    return language.Translate("PERATTR_DEX");
                case AttrType.PERATTR_CON:
                    return language.Translate("PERATTR_CON");
                case AttrType.PERATTR_CRIP:
                    return language.Translate("PERATTR_CRIP");
                case AttrType.PERATTR_RESP:
                    return language.Translate("PERATTR_RESP");
                case AttrType.PERATTR_HITP:
                    return language.Translate("PERATTR_HITP");
                case AttrType.PERATTR_DODP:
                    return language.Translate("PERATTR_DODP");
                case AttrType.PERATTR_PENP:
                    return language.Translate("PERATTR_PENP");
                case AttrType.PERATTR_PARP:
                    return language.Translate("PERATTR_PARP");
                case AttrType.EXTATTR_HP:
                    return language.Translate("EXTATTR_HP");
                case AttrType.EXTATTR_EATK_MET:
                    return language.Translate("EXTATTR_EATK_MET");
                case AttrType.EXTATTR_EATK_WOO:
                    return language.Translate("EXTATTR_EATK_WOO");
                case AttrType.EXTATTR_EATK_WAT:
                    return language.Translate("EXTATTR_EATK_WAT");
                case AttrType.EXTATTR_EATK_FIR:
                    return language.Translate("EXTATTR_EATK_FIR");
                case AttrType.EXTATTR_EATK_EAR:
                    return language.Translate("EXTATTR_EATK_EAR");
                case AttrType.EXTATTR_EDEF_MET:
                    return language.Translate("EXTATTR_EDEF_MET");
                case AttrType.EXTATTR_EDEF_WOO:
                    return language.Translate("EXTATTR_EDEF_WOO");
                case AttrType.EXTATTR_EDEF_WAT:
                    return language.Translate("EXTATTR_EDEF_WAT");
                case AttrType.EXTATTR_EDEF_FIR:
                    return language.Translate("EXTATTR_EDEF_FIR");
                case AttrType.EXTATTR_EDEF_EAR:
                    return language.Translate("EXTATTR_EDEF_EAR");
                case AttrType.EXTATTR_PATK:
                    return language.Translate("EXTATTR_PATK");
                case AttrType.EXTATTR_MATK:
                    return language.Translate("EXTATTR_MATK");
                case AttrType.EXTATTR_PDEF:
                    return language.Translate("EXTATTR_PDEF");
                case AttrType.EXTATTR_MDEF:
                    return language.Translate("EXTATTR_MDEF");
                case AttrType.EXTATTR_PDEF_ANTI:
                    return language.Translate("EXTATTR_PDEF_ANTI");
                case AttrType.EXTATTR_MDEF_ANTI:
                    return language.Translate("EXTATTR_MDEF_ANTI");
                case AttrType.EXTATTR_CRIR:
                    return language.Translate("EXTATTR_CRIR");
                case AttrType.EXTATTR_RESR:
                    return language.Translate("EXTATTR_RESR");
                case AttrType.EXTATTR_HITR:
                    return language.Translate("EXTATTR_HITR");
                case AttrType.EXTATTR_DODR:
                    return language.Translate("EXTATTR_DODR");
                case AttrType.EXTATTR_PENR:
                    return language.Translate("EXTATTR_PENR");
                case AttrType.EXTATTR_PARR:
                    return language.Translate("EXTATTR_PARR");
                case AttrType.EXTATTR_CRIX:
                    return language.Translate("EXTATTR_CRIX");
                case AttrType.EXTATTR_PARX:
                    return language.Translate("EXTATTR_PARX");
                case AttrType.EXTATTR_DAM_REVISE:
                    return language.Translate("EXTATTR_DAM_REVISE");
                case AttrType.EXTATTR_DAM_ANTI:
                    return language.Translate("EXTATTR_DAM_ANTI");
                case AttrType.EXTATTR_REAL_DAM:
                    return language.Translate("EXTATTR_REAL_DAM");
                case AttrType.EXTATTR_SPEED:
                    return language.Translate("EXTATTR_SPEED");
                case AttrType.EXTATTR_TAO:
                    return language.Translate("EXTATTR_TAO");
                case AttrType.EXTATTR_PVPATK:
                    return language.Translate("EXTATTR_PVPATK");
                case AttrType.EXTATTR_PVPDEF:
                    return language.Translate("EXTATTR_PVPDEF");
                case AttrType.PERATTR_HP:
                    return language.Translate("PERATTR_HP");
                case AttrType.PERATTR_EATK_MET:
                    return language.Translate("PERATTR_EATK_MET");
                case AttrType.PERATTR_EATK_WOO:
                    return language.Translate("PERATTR_EATK_WOO");
                case AttrType.PERATTR_EATK_WAT:
                    return language.Translate("PERATTR_EATK_WAT");
                case AttrType.PERATTR_EATK_FIR:
                    return language.Translate("PERATTR_EATK_FIR");
                case AttrType.PERATTR_EATK_EAR:
                    return language.Translate("PERATTR_EATK_EAR");
                case AttrType.PERATTR_EDEF_MET:
                    return language.Translate("PERATTR_EDEF_MET");
                case AttrType.PERATTR_EDEF_WOO:
                    return language.Translate("PERATTR_EDEF_WOO");
                case AttrType.PERATTR_EDEF_WAT:
                    return language.Translate("PERATTR_EDEF_WAT");
                case AttrType.PERATTR_EDEF_FIR:
                    return language.Translate("PERATTR_EDEF_FIR");
                case AttrType.PERATTR_EDEF_EAR:
                    return language.Translate("PERATTR_EDEF_EAR");
                case AttrType.PERATTR_PATK:
                    return language.Translate("PERATTR_PATK");
                case AttrType.PERATTR_MATK:
                    return language.Translate("PERATTR_MATK");
                case AttrType.PERATTR_PDEF:
                    return language.Translate("PERATTR_PDEF");
                case AttrType.PERATTR_MDEF:
                    return language.Translate("PERATTR_MDEF");
                case AttrType.PERATTR_PDEF_ANTI:
                    return language.Translate("PERATTR_PDEF_ANTI");
                case AttrType.PERATTR_MDEF_ANTI:
                    return language.Translate("PERATTR_MDEF_ANTI");
                case AttrType.EXTATTR_DEF:
                    return language.Translate("EXTATTR_DEF");
            }
            return "";
        }

        /// <summary>
        /// Numbers 1 to 5 each map to their own translation key; any other number gives "".
        /// </summary>
        public static string GetElementName(int number)
        {
            var language = GameGlobals.GetInstance().GetCurrentUserData();
            switch (number)
            {
                case 1:
                    return language.Translate("attr-jin");
                case 2:
                    return language.Translate("attr-mu");
                case 3:
                    return language.Translate("attr-shui");
                case 4:
                    return language.Translate("attr-huo");
                case 5:
                    return language.Translate("attr-tu");
            }
            return "";
        }


        /// <summary>
        /// Splits a second count into the largest units it needs. Example: 3725 is under 86400, so
        /// 3725 / 3600 = 1 hour, 125 / 60 = 2 minutes and 5 seconds remain; 90061 gives 1 day, 1
        /// hour, 1 minute and 1 second. Values under 60, negatives included, print as plain
        /// seconds.
        /// </summary>
        public static string FormatSeconds(int time)
        {
            string rewardTimeText = "";
            TextLocalizer language = GameGlobals.GetInstance().GetDataManager().MultiLanguage();

            if (time < 60)
            {
                rewardTimeText = time + language.Translate("unit-miao");

            }
            else if (time < 3600)
            {
                rewardTimeText = (time / 60) + language.Translate("unit-fen") + (time % 60) + language.Translate("unit-miao");
            }
            else if (time < 86400)
            {
                rewardTimeText = (time / 3600) + language.Translate("unit-shi") + ((time % 3600) / 60) + language.Translate("unit-fen") + (time % 60) + language.Translate("unit-miao");
            }
            else
            {
                // The nested modulo keeps only what is left inside the current day before
                // splitting it into hours, minutes and seconds.
                rewardTimeText = (time / 86400) + language.Translate("unit-tian") + ((time % 86400) / 3600) + language.Translate("unit-shi") + (((time % 86400) % 3600) / 60) + language.Translate("unit-fen") + (((time % 86400) % 3600) % 60) + language.Translate("unit-miao");
            }

            return rewardTimeText;
        }

        /// <summary>
        /// Adds the local logic's elapsed-seconds count to the Unix epoch. The epoch DateTime has
        /// unspecified Kind, which ToLocalTime treats as UTC, so the result is shifted into the
        /// device's time zone.
        /// </summary>
        public static System.DateTime GetCurrentServerTime()
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds()).ToLocalTime();
        }

        /// <summary>
        /// Same instant as GetCurrentServerTime, rendered with a standard DateTime format string.
        /// </summary>
        public static string FormatServerTime(string format)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds()).ToLocalTime().ToString(format);
        }

        /// <summary>
        /// 根据时间戳 格式转换
        /// </summary>
        public static string FormatTimestamp(string format, int time)
        {
            // Converts a Unix timestamp in seconds to local time and formats it; an int holds
            // timestamps up to 2147483647.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(time).ToLocalTime().ToString(format);
        }

        /// <summary>
        /// Builds the instant from the local logic's elapsed seconds with the same epoch and
        /// local-time conversion as GetCurrentServerTime.
        /// </summary>
        public static System.DateTime GetServerDateTime(int time)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds()).ToLocalTime();
        }

        /// <summary>
        /// Unix seconds to a local DateTime without formatting; an argument of 0 returns the epoch
        /// shifted into the local zone.
        /// </summary>
        public static System.DateTime ConvertTimestamp(int time)
        {
            return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(time).ToLocalTime();
        }

        /// <summary>
        /// Formats a countdown as zero-padded "HH:MM:SS", returning "" for zero or negative input.
        /// Example: 3725 gives 1 hour, 125 seconds left give 2 minutes, then 5 seconds, producing
        /// "01:02:05". Each field is split into tens and units through a ten-entry digit table, so
        /// each field has to stay between 0 and 99.
        /// </summary>
        public static string FormatClock(int countDown)
        {
            if (countDown <= 0)
            {
                return "";
            }
            // 算出时
            int countDownHour = (countDown - countDown % 3600) / 3600;
            // 算出分
            countDown -= countDownHour * 3600;
            // Subtracting the remainder before dividing gives the same value as integer division
            // for non-negative numbers.
            int countDownMinute = (countDown - countDown % 60) / 60;
            // 算出秒
            countDown -= countDownMinute * 60;
            int countDownSecond = countDown;

            // The table turns each value 0 to 9 into its digit character by index.
            string[] numberList = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

            string hourTen = numberList[(countDownHour - countDownHour % 10) / 10];
            string hourGet = numberList[countDownHour % 10];
            string minuteTen = numberList[(countDownMinute - countDownMinute % 10) / 10];
            string minuteGet = numberList[countDownMinute % 10];
            string secondTen = numberList[(countDownSecond - countDownSecond % 10) / 10];
            string secondGet = numberList[countDownSecond % 10];

            return hourTen + hourGet + ":" + minuteTen + minuteGet + ":" + secondTen + secondGet;
        }

        /// <summary>
        /// Same split as FormatClock but returns only "HH:MM", and zero is not filtered: 0 gives
        /// "00:00" and 3725 gives "01:02". Input has to be zero or more, since a negative value
        /// produces negative table indexes.
        /// </summary>
        public static string FormatMinuteClock(int countDown)
        {
            // 算出时
            int countDownHour = (countDown - countDown % 3600) / 3600;
            // 算出分
            countDown -= countDownHour * 3600;
            int countDownMinute = (countDown - countDown % 60) / 60;
            // 算出秒
            countDown -= countDownMinute * 60;
            int countDownSecond = countDown;

            string[] numberList = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

            string hourTen = numberList[(countDownHour - countDownHour % 10) / 10];
            string hourGet = numberList[countDownHour % 10];
            string minuteTen = numberList[(countDownMinute - countDownMinute % 10) / 10];
            string minuteGet = numberList[countDownMinute % 10];
            string secondTen = numberList[(countDownSecond - countDownSecond % 10) / 10];
            string secondGet = numberList[countDownSecond % 10];

            return hourTen + hourGet + ":" + minuteTen + minuteGet;
        }

        /// <summary>
        /// 获得出征剩余时间描述
        /// </summary>
        public static string GetTimeAgoText(int seconds)
        {
            // Picks a relative-time key by thresholds from over 30 days down to over 300 seconds;
            // anything up to 300 seconds, zero and negatives included, gives the last key. Each
            // test is strictly greater, so a value on a boundary falls into the next smaller
            // bucket: 3600 lands in the over-1800 branch and 86401 in the over-one-day branch.
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();

            if (seconds > 30 * 24 * 3600)
            {
                return language.Localize("shijian-yigeyueqian");
            }
            else if (seconds > 7 * 24 * 3600)
            {
                return language.Localize("shijian-qitianqian");
            }
            else if (seconds > 3 * 24 * 3600)
            {
                return language.Localize("shijian-santianqian");

            }
            else if (seconds > 24 * 3600)
            {
                return language.Localize("shijian-yitianqian");

            }
            else if (seconds > 12 * 3600)
            {
                return language.Localize("shijian-bantianqian");

            }
            else if (seconds > 3 * 3600)
            {
                return language.Localize("shijian-sanxiaoshiqian");

            }
            else if (seconds > 2 * 3600)
            {
                return language.Localize("shijian-erxiaoshiqian");

            }
            else if (seconds > 3600)
            {
                return language.Localize("shijian-yixiaoshiqian");

            }
            else if (seconds > 1800)
            {
                return language.Localize("shijian-banxiaoshiqian");

            }
            else if (seconds > 600)
            {
                return language.Localize("shijian-shifenzhongqian");

            }
            else if (seconds > 300)
            {
                return language.Localize("shijian-wufenzhongqian");

            }
            else
            {
                return language.Localize("shijian-ganggang");
            }
        }

        /// <summary>
        /// True for strings of six characters or fewer, counted as UTF-16 code units, so an empty
        /// string passes.
        /// </summary>
        public static bool IsShortName(string input)
        {
            if (input.Length > 6)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获得功能解锁类型
        /// </summary>
        public static FunctionUnlockType GetFunctionUnlockType(int functionId)
        {
            // The unlock type is read from the TotalActivity table first; when that lookup returns
            // null, the Activity table supplies it for the same id.
            ItemRef<FunctionInfo> detail = GameGlobals.GetInstance().GetDataManager().TotalActivity().GetItem(functionId);
            if (detail != null)
            {
                return detail.Value.GetUnlockType();
            }

            return GameGlobals.GetInstance().GetDataManager().Activity().GetItem(functionId).Value.GetUnlockType();
        }

        /// <summary>
        /// Values 1 to 7 map to the seven rank list types; any other value falls back to RLT_LV,
        /// the same result as 1.
        /// </summary>
        public static xNetwork.RankListType ToRankListType(int value)
        {
            switch (value)
            {
                case 1:
                    return xNetwork.RankListType.RLT_LV;
                case 2:
                    return xNetwork.RankListType.RLT_PLAYER;
                case 3:
                    return xNetwork.RankListType.RLT_PARTNER;
                case 4:
                    return xNetwork.RankListType.RLT_TEAM;
                case 5:
                    return xNetwork.RankListType.RLT_ARMY;
                case 6:
                    return xNetwork.RankListType.RLT_MOUNTS;
                case 7:
                    return xNetwork.RankListType.RLT_IMMORTAL;
                default:
                    return xNetwork.RankListType.RLT_LV;

            }
        }

        /// <summary>
        /// Days 1 to 6 each get their own key, while 0 and 7 share one, so either numbering for
        /// that day gives the same text. Any other value returns the key used for 1.
        /// </summary>
        public static string GetWeekdayName(int day)
        {
            TextLocalizer language = GameGlobals.GetInstance().GetCurrentUserData();

            switch (day)
            {
                case 1:
                    return language.Localize("riqishijian-zhouyi");
                case 2:
                    return language.Localize("riqishijian-zhouer");
                case 3:
                    return language.Localize("riqishijian-zhousan");
                case 4:
                    return language.Localize("riqishijian-zhousi");
                case 5:
                    return language.Localize("riqishijian-zhouwu");
                case 6:
                    return language.Localize("riqishijian-zhouliu");
                case 0:
                case 7:
                    return language.Localize("riqishijian-zhouri");
                default:
                    return language.Localize("riqishijian-zhouyi");
            }
        }

        #region SplitDigits

        /// <summary>
        /// Splits a number into its decimal digits, most significant first: 305 gives [3, 0, 5] and
        /// 0 gives [0]. A negative number puts a minus sign in the text, and int.Parse on that
        /// character alone throws a FormatException.
        /// </summary>
        public static List<int> SplitDigits(int number)
        {
            char[] charArray = number.ToString().ToCharArray();
            List<int> list = new List<int>();
            for (int i = 0; i < charArray.Length; i++)
            {
                list.Add(int.Parse(charArray[i].ToString()));
            }
            return list;
        }
        #endregion


        /// <summary>
        /// 根据基础数据 返回计算后的数据
        /// </summary>
        public static float ComputeScaledValue(float start, float attackValue, float baseValue, int tiems = 1)
        {
            // Multiplies start by tiems, adds attackValue, then scales by baseValue: start 2,
            // tiems 3, attackValue 4 and baseValue 1.5 give (6 + 4) * 1.5 = 15. With the default
            // tiems of 1 it is (start + attackValue) * baseValue.
            return (start * tiems + attackValue) * baseValue;
        }

        /// <summary>
        /// 避免output出现乱码 不显示非法关键字
        /// </summary>
        public static bool IsValidName(string input)
        {
            // Returns false as soon as any of these characters appears anywhere in input,
            // including a space or a line feed; an empty string contains none of them and passes.
            char[] charArray = new char[]{ '$', '#', '@', '%', '&', '*', '(', ')', '^', '[', ']', '<', '>', ' ', '\n' };
            for (int i = 0; i < charArray.Length; i++)
            {
                int index = input.IndexOf(charArray[i]);
                if (index >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For every entry in ColorPalette.ColorCodes, replaces the key wrapped in backticks with
        /// the entry's value. With an entry whose key is k and value v, the text "`k`x" becomes
        /// "vx"; a key that appears without backticks is left alone.
        /// </summary>
        public static string ReplaceTextTokens(string text)
        {
            Dictionary<string, string> voices = ColorPalette.ColorCodes;
            foreach (KeyValuePair<string, string> voice in voices)
            {
                string oldField = "`" + voice.Key + "`";
                text = text.Replace(oldField, voice.Value);
            }

            return text;
        }

        /// <summary>
        /// 主角升级用，检查有没有要提示的
        /// </summary>
        public static void NotifyRewards(SceneGraph info)
        {
            // Posts chat messages for what info adds over the local state as it stands now:
            // experience, bag items and wallets. Every gain is the new value minus the current
            // one, so this has to run before the local state takes the new values; once it has,
            // the differences are zero and nothing is posted.
            int exp = GameGlobals.GetMainPlayer().GetActorInfo().Exp;

            int oldLv = GameGlobals.GetMainPlayer().GetActorInfo().Level;
            // Experience is reported only when the level is unchanged and the new total is higher;
            // when info carries a different level no experience message is sent.
            if (oldLv == info.Level && info.Experience > exp)
            {
                GameGlobals.GetInstance().GetGuiManager().SendChatMessage(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xitongtishi-huodejingyan", "num", info.Experience - exp));
            }

            var oldItemDatas = GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
            foreach (ItemStack reward in info.GetNodes())
            {
                // An item is reported when its id is new to the bag or its count in info is higher
                // than the bag's count.
                if (!oldItemDatas.ContainsKey(reward.itemId) || (oldItemDatas.ContainsKey(reward.itemId) && reward.GetCount() > oldItemDatas[reward.itemId].count))
                {
                    int itemId = reward.itemId;
                    // Ids from qep up to but not including qeq are resolved through the equipment
                    // list by equipIndex, and ids at or above qeq through the enchant list by slot
                    // count, so the message names the underlying item; without a match the reward
                    // id itself is used.
                    if (reward.itemId >= GameConstants2.qep && reward.itemId < GameConstants2.qeq)
                    {
                        List<EquipSlot2> equips = GameGlobals.GetInstance().GetLocalPlayerState().EquipmentList;
                        var equip = equips.Find(data => data.equipIndex == reward.itemId);
                        if (equip != null)
                        {
                            itemId = equip.itemId;
                        }
                    }
                    else if (reward.itemId >= GameConstants2.qeq)
                    {
                        List<ItemContainer> immortals = GameGlobals.GetInstance().GetLocalPlayerState().EnchantList;
                        var immortal = immortals.Find(data => data.GetSlotCount() == reward.itemId);
                        if (immortal != null)
                        {
                            itemId = immortal.GetBag().itemId;
                        }
                    }
                    // The previous count is read under the reward id, not the resolved one, and
                    // the reported amount is new count minus that; holding 3 and receiving a total
                    // of 5 reports 2.
                    int stillback = oldItemDatas.ContainsKey(reward.itemId) ? oldItemDatas[reward.itemId].count : 0;
                    ItemRecord equipInfo = GameGlobals.GetInstance().GetDataManager().Item().GetItem(itemId).Value;
                    GameGlobals.GetInstance().GetGuiManager().SendChatMessage(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xitongxiaoxi71", "RewardId", ColorPalette.GetLevelColor(equipInfo.GetStat12()) + equipInfo.name, "Num", reward.GetCount() - stillback));
                }
            }

            // Wallet gains follow the same rule: a wallet type missing from the local wallets
            // counts as 0 held, so the whole value is reported.
            foreach (var reward in info.GetFrames())
            {
                // The member id is read as a numeric wallet id, so an unknown id becomes MONEY and
                // is compared against the money balance.
                var type = ToWalletType(reward.GetMemberId());
                var playerDatas = GameGlobals.GetInstance().GetLocalPlayerState().Wallets;
                if (!playerDatas.ContainsKey(type) ||
                    (playerDatas.ContainsKey(type) && reward.value > playerDatas[type]))
                {
                    var stillback = playerDatas.ContainsKey(type) ? playerDatas[type] : 0;
                    GameGlobals.GetInstance().GetGuiManager().SendChatMessage(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(
                        "xitongxiaoxi71", "RewardId", GetWalletText(type, true), "Num", reward.value - stillback));
                }
            }
        }

        /// <summary>
        /// Returns a translation key, not translated text, so the caller still has to localize it;
        /// ranges not listed give "".
        /// </summary>
        public static string GetSkillRangeText(SkillRange range)
        {
            switch (range)
            {
                case SkillRange.All:
                    return "jinengfanweibiaoshi-quanti";
                case SkillRange.Center:
                    return "jinengfanweibiaoshi-zhongxin";
                case SkillRange.Column:
                    return "jinengfanweibiaoshi-hengpai";
                case SkillRange.Four:
                    return "jinengfanweibiaoshi-suijiduoren-si";
                case SkillRange.Row:
                    return "jinengfanweibiaoshi-shulie";
                case SkillRange.Single:
                    return "jinengfanweibiaoshi-danti";
                case SkillRange.Three:
                    return "jinengfanweibiaoshi-suijiduoren-san";
                case SkillRange.Two:
                    return "jinengfanweibiaoshi-suijiduoren-er";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Orders partners in three groups: those whose status entry equals qdr, then those equal
        /// to qds, then the rest, including partners with no entry at all. Each group is sorted on
        /// its own by ComparePartners before the groups are joined, so group membership always
        /// outranks the comparison.
        /// </summary>
        public static List<PlayerProfile2> SortPartnersByRank(List<PlayerProfile2> list)
        {
            var result = new List<PlayerProfile2>();
            var havePartnerList = new List<PlayerProfile2>();
            var lockedPartnerList = new List<PlayerProfile2>();
            var notHavePartnerList = new List<PlayerProfile2>();
            foreach (var data in list)
            {
                // The task list is only searched here, never changed.
                List<Vitals2> vzps = GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
                var partner = vzps.Find(vzp => vzp.GetHealth() == data.partnerId);
                if (partner != null)
                {
                    if (partner.GetStamina() == GameConstants2.qdr)
                    {
                        havePartnerList.Add(data);
                    }
                    else if (partner.GetStamina() == GameConstants2.qds)
                    {
                        lockedPartnerList.Add(data);
                    }
                    else
                    {
                        notHavePartnerList.Add(data);
                    }
                }
                else
                {
                    notHavePartnerList.Add(data);
                }
            }

            // List.Sort is not stable, so partners that compare equal may swap places between
            // calls.
            havePartnerList.Sort(ComparePartners);
            lockedPartnerList.Sort(ComparePartners);
            notHavePartnerList.Sort(ComparePartners);

            result.AddRange(havePartnerList);
            result.AddRange(lockedPartnerList);
            result.AddRange(notHavePartnerList);
            return result;
        }

        /// <summary>
        /// Orders by the partner record's GetWisdom, highest first: a higher value returns -1 and
        /// so sorts earlier. Equal values fall back to the difference of the two records' hash
        /// codes.
        /// </summary>
        private static int ComparePartners(PlayerProfile2 dataA, PlayerProfile2 dataB)
        {
            var a = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(dataA.partnerId).Value;
            var b = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(dataB.partnerId).Value;
            if (a.GetWisdom() > b.GetWisdom())
            {
                return -1;
            }
            else if (a.GetWisdom() < b.GetWisdom())
            {
                return 1;
            }
            else
            {
                return a.GetHashCode() - b.GetHashCode();
            }
        }

        

        /// <summary>
        /// 把有兵法的ITEM转换为兵法的ID（历史遗留问题，价值观的颜色ID和兵法ID不统一）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int MapLegacyId(int value)
        {
            // Only these four values have a mapping; every other input returns -1, which callers
            // have to treat as no match.
            switch (value)
            {
                case 2103:
                    return 2003;
                case 2104:
                    return 2006;
                case 2211:
                    return 2008;
                case 2001:
                    return 2007;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Each of the four exchange NPC functions maps to the matching shop type; any other
        /// function falls back to SHOP_EXCHANGE.
        /// </summary>
        public static ShopType ToShopType(NPCFuncType funcType)
        {
            switch (funcType)
            {
                case NPCFuncType.NPCFUNC_EXCHANGE:
                    return ShopType.SHOP_EXCHANGE;
                case NPCFuncType.NPCFUNC_EXCHANGE1:
                    return ShopType.SHOP_EXCHANGE1;
                case NPCFuncType.NPCFUNC_EXCHANGE2:
                    return ShopType.SHOP_EXCHANGE2;
                case NPCFuncType.NPCFUNC_EXCHANGE3:
                    return ShopType.SHOP_EXCHANGE3;
                default:
                    return ShopType.SHOP_EXCHANGE;
            }
        }

        /// <summary>
        /// Accepts only ASCII digits with a non-zero first digit: "120" passes, while "", "0",
        /// "007", "+5" and "-3" fail. Length is not limited, so a passing string can still be too
        /// large for int.Parse.
        /// </summary>
        public static bool IsPositiveInteger(string text)
        {
            char[] charArray = text.ToCharArray();
            if (charArray.Length == 0)
            {
                return false;
            }
            if (!(charArray[0] >= '1' && charArray[0] <= '9'))
            {
                return false;
            }
            for (int i = 1; i < charArray.Length; i++)
            {
                if (!(charArray[i] >= '0' && charArray[i] <= '9'))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Opens an OK message box titled with a localized resource text; confirming it calls
        /// OnLuckyWheelConfirm.
        /// </summary>
        public static void ShowLuckyWheel(string text)
        {
            string title = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ziyuanbuzu-xingyundazhuanpan");
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(title, Game.MessageBox.MessageBox2.ButtonType.OK, OnLuckyWheelConfirm, null);
        }

        /// <summary>
        /// Confirmation callback for ShowLuckyWheel; it opens the worship window through the GUI
        /// manager.
        /// </summary>
        private static void OnLuckyWheelConfirm()
        {
            GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
        }

        /// <summary>
        /// Computes initValue + (initValue * 0.1 * baseValue^1.1 + 50 * baseValue) * (star - 1)^0.2
        /// in double and truncates to int. At star 1 the last factor is 0, so the result is
        /// initValue truncated; initValue 100, baseValue 1 and star 2 give 100 + (10 + 50) * 1 =
        /// 160.
        /// </summary>
        public static int CalculateExpCost(float initValue, int baseValue, int star)
        {
            return (int)(initValue + ((initValue * 0.1 * Math.Pow(baseValue, 1.1)) + 50 * baseValue) * (Math.Pow((star - 1), 0.2)));
        }

        /// <summary>
        /// 获取npc伙伴颜色指示图
        /// </summary>
        public static string GetStarText(int star)
        {
            // Stars 1 to 5 map to their own sprite name; any other value, 0 included, uses the
            // one-star name.
            switch (star)
            {
                case 1:
                    return "1xing";
                case 2:
                    return "2xing";
                case 3:
                    return "3xing";
                case 4:
                    return "4xing";
                case 5:
                    return "5xing";
                default:
                    return "1xing";
            }
        }

        /// <summary>
        /// 获取英雄品质最大星星
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int GetMaxBreakthrough(int type)
        {
            // Maps quality 2 to 3, 3 to 4, and both 4 and 5 to 5; any other quality returns 3. The
            // dictionary is built anew on every call.
            Dictionary<int, int> typeMapping = new Dictionary<int, int>
             {
                 { 2, 3 },
                 { 3, 4 },
                 { 4, 5 },
                 { 5, 5 }
             };
            if (typeMapping.ContainsKey(type))
            {
                return typeMapping[type];
            }

            return 3;
        }

        /// <summary>
        /// Qualities 1 to 7 each have their own localized name through the data manager's
        /// MultiLanguage; any other id gives "".
        /// </summary>
        public static string GetQualityText(int id)
        {
            TextLocalizer language = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            switch (id)
            {
                case 1:
                    return language.Localize("pinzhi1");
                case 2:
                    return language.Localize("pinzhi2");
                case 3:
                    return language.Localize("pinzhi3");
                case 4:
                    return language.Localize("pinzhi4");
                case 5:
                    return language.Localize("pinzhi5");
                case 6:
                    return language.Localize("pinzhi6");
                case 7:
                    return language.Localize("pinzhi7");
                default:
                    return "";
            }
        }

        /// <summary>
        /// 通过NPC商店类型获取商店图标
        /// </summary>
        public static string GetShopIconName(NPCFuncType mode)
        {
            // Three of the exchange functions share one icon name; NPC functions missing from this
            // table give "".
            Dictionary<NPCFuncType, string> iconMapping = new Dictionary<NPCFuncType, string>
             {
                 {NPCFuncType.NPCFUNC_EXCHANGE,"ICON-duihuanshangren"},
                 {NPCFuncType.NPCFUNC_EXCHANGE1,"ICON-mofaduihuan"},
                 {NPCFuncType.NPCFUNC_EXCHANGE2,"ICON-mofaduihuan"},
                 {NPCFuncType.NPCFUNC_EXCHANGE3,"ICON-mofaduihuan"},
                 {NPCFuncType.NPCFUNC_PARTNER,"ICON-huobanshangren"},
                 {NPCFuncType.NPCFUNC_SECRET,"ICON-shenmishangren"},
                 {NPCFuncType.NPCFUNC_LIMIT,"ICON-xiangoushangren"},
                 {NPCFuncType.NPCFUNC_ITEM,"ICON-zhuangbeishangren"},
             };
            if (iconMapping.ContainsKey(mode))
            {
                return iconMapping[mode];
            }

            return "";

        }

        /// <summary>
        /// Halves with integer division, multiplies by 50, then clamps to the range 20 to 200:
        /// value 5 gives 2 * 50 = 100, value 1 gives 0 and is raised to 20, and value 10 gives 250
        /// and is lowered to 200. Odd values round down first, so 6 and 7 both give 150.
        /// </summary>
        public static int GetClampedCost(int value)
        {
            int num = value / 2 * 50;
            if (num < 20)
            {
                num = 20;
            }
            if (num > 200)
            {
                num = 200;
            }
            return num;
        }
    }
}
