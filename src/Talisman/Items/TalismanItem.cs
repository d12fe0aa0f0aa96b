/*
 * Wraps one talisman record for display, exposing its icon, a level-colored name, a cost text, and
 * a shard resource name through bindable properties. A null record gives an empty placeholder with
 * icon "null". The static BuildCostText is also used by TalismanPanel to fill its cost field.
 */
using App;
using App.Bindings2;
using App.Text2;
using GameData.Items;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Talisman.Items
{
    class TalismanItem : ViewModelBase
    {
        public static readonly BindableProperty Icon = BindableProperty.Register("Icon", typeof(string), typeof(TalismanItem), new PropertyMetadata(""));

        public static readonly BindableProperty Text = BindableProperty.Register("Text", typeof(string), typeof(TalismanItem), new PropertyMetadata(""));

        public static readonly BindableProperty DisplayName = BindableProperty.Register("res", typeof(string), typeof(TalismanItem), new PropertyMetadata(""));
        /// <summary>
        /// 碎片资源名
        /// </summary>
        public static readonly BindableProperty ShardType = BindableProperty.Register("suipian", typeof(string), typeof(TalismanItem), new PropertyMetadata("null"));

        public ItemInfo Item;

        public static void Dummy() { }

        public TalismanItem(ItemInfo tal)
        {
            // In the placeholder case Item stays null and ShardType keeps its default "null".
            if (tal == null)
            {
                SetValue(Icon, "null");
                SetValue(Text, "");
                SetValue(DisplayName, "");
                return;
            }

            Item = tal;
            SetValue(Icon, tal.icon);
            // The color prefix from GetLevelColor for Attr1 is placed before the name.
            SetValue(DisplayName, ColorPalette.GetLevelColor(tal.GetAttr1()) + tal.name);
            SetValue(Text, BuildCostText(tal));
            // Later checks overwrite earlier ones, and Attr5 and Attr6 map to the same resource.
            // With Attr4 = 3 and Attr6 = 1, the result is "jinsesuipian".
            if (tal.GetAttr4() > 0)
            {
                SetValue(ShardType, "zisesuipian");
            }
            if (tal.GetAttr5() > 0)
            {
                SetValue(ShardType, "jinsesuipian");
            }
            if (tal.GetAttr6() > 0)
            {
                SetValue(ShardType, "jinsesuipian");
            }
        }

        /// <summary>
        /// 获取需要条件的文本信息
        /// </summary>
        /// <param name="tal"></param>
        /// <returns></returns>
        public static string BuildCostText(ItemInfo tal)
        {
            // Starts as null and gets one line for each shard attribute above zero, so a record
            // with no such cost returns null. C# concatenation treats the null start as empty.
            string strNeedAll = null;
            string strResources;

            if (tal.GetAttr4() > 0)
            {
                // The line is green when the player owns at least the required count and red
                // otherwise. Needing 5 purple shards while owning 7 gives a green line ending in
                // ":5" and a newline.
                if (GameGlobals.Instance().GetLocalPlayerState().Craft.GetPurpleShardCount() >= tal.GetAttr4())
                {
                    strResources = ColorPalette.GreenColor;
                }
                else
                {
                    strResources = ColorPalette.RedColor;
                }
                strNeedAll += strResources + GameGlobals.Instance().GetDataManager().GetLocalizer().Translate("fabao-zise", false) + ":" + tal.GetAttr4() + "\n";
            }
            if (tal.GetAttr5() > 0)
            {
                if (GameGlobals.Instance().GetLocalPlayerState().Craft.GetGoldShardCount() >= tal.GetAttr5())
                {
                    strResources = ColorPalette.GreenColor;
                }
                else
                {
                    strResources = ColorPalette.RedColor;
                }
                strNeedAll += strResources + GameGlobals.Instance().GetDataManager().GetLocalizer().Translate("fabao-jinse", false) + ":" + tal.GetAttr5() + "\n";
            }

            if (tal.GetAttr6() > 0)
            {
                if (GameGlobals.Instance().GetLocalPlayerState().Craft.GetOrangeShardCount() >= tal.GetAttr6())
                {
                    strResources = ColorPalette.GreenColor;
                }
                else
                {
                    strResources = ColorPalette.RedColor;
                }
                strNeedAll += strResources + GameGlobals.Instance().GetDataManager().GetLocalizer().Translate("fabao-chengse", false) + ":" + tal.GetAttr6() + "\n";
            }
            return strNeedAll;
        }

    }
}
