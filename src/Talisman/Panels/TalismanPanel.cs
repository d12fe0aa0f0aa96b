/*
 * Fills a talisman list and detail view from the talisman table. Refresh builds one item for each
 * record, pads the list with non-selectable placeholders up to eight entries, and selects the
 * first. Changes to SelectedItem update SelectedEntry and then rewrite the exp, attribute, split
 * list, cost, shard, name and icon fields from it. A "talisman:get" event starts ShowPromote with
 * the selected talisman's icon. Dispose removes that subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Items2;
using App.Labels4;
using App.Localization;
using App.Text2;
using ArmyEvents;
using GameData.Items;
using ItemWrappers;
using Talisman.Items;
using TalismanBuyViews;
using UiFactories;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Talisman.Panels
{
    class TalismanPanel : ViewModelBase, System.IDisposable
    {
        /// <summary>
        /// The list is padded up to this count; when there are more talismans than this, all of
        /// them are listed and no placeholders are added.
        /// </summary>
        const int MaxItemCount = 8;

        public static void Dummy() { }

        /// <summary>
        /// 当前选择的项
        /// </summary>
        public static readonly BindableProperty SelectedItem = BindableProperty.Register("SelectedItem", typeof(object), typeof(TalismanPanel), new PropertyMetadata(null));

        public static readonly BindableProperty Items = BindableProperty.Register("Items", typeof(ObservableList<TalismanItem>), typeof(TalismanPanel), new PropertyMetadata(null));

        /// <summary>
        /// 名称
        /// </summary>
        public static readonly BindableProperty Name = BindableProperty.Register("name", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));

        /// <summary>
        /// 属性加成
        /// </summary>
        public static readonly BindableProperty Stats = BindableProperty.Register("ShuXing", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));

        /// <summary>
        /// Need
        /// </summary>
        public static readonly BindableProperty NeedText = BindableProperty.Register("Need", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));

        public static readonly BindableProperty Icon = BindableProperty.Register("icon1", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));

        public static readonly BindableProperty ExpText = BindableProperty.Register("Exp", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));

        public static readonly BindableProperty AttrText = BindableProperty.Register("Attr", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));
        /// <summary>
        /// 可分解道具
        /// </summary>
        public static readonly BindableProperty SplitText = BindableProperty.Register("Split", typeof(string), typeof(TalismanPanel), new PropertyMetadata(null));
        //碎片掉落及方式
        public static readonly BindableProperty ShardText = BindableProperty.Register("SuiPian", typeof(string), typeof(TalismanPanel), new PropertyMetadata(""));
        /// <summary>
        /// 分解列表
        /// </summary>
        public static readonly BindableProperty SplitList = BindableProperty.Register("SplitList", typeof(ObservableList<IconLabel>), typeof(TalismanPanel), new PropertyMetadata(null));

        ObservableList<TalismanItem> talismanItems;
        List<ItemInfo> talismans;
        public ItemInfo SelectedEntry;
        SubscriptionGroup subscriptions;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TalismanPanel()
        {
            talismanItems = new ObservableList<TalismanItem>();
            subscriptions = new SubscriptionGroup();
            subscriptions.SubscribeDefault("talisman:get", OnTalismanGet);
        }

        public IEnumerator ShowPromote(string strIcon)
        {
            // The timer drives two phases. The first loop runs until it falls to 1, and the second
            // runs until 0, so each phase lasts about one second.
            float timer = 2.0f;

            var promoteBackdrop = WidgetFactory.CreateEffect("Comm/UI_Promote01", GameGlobals.Instance().GetGuiManager().GetPopup<TalismanBuyTab>(), new Vector2(460, 340));
            var iconPanel = WidgetFactory.CreatePanel("img");
            iconPanel.transform.parent = GameGlobals.Instance().GetGuiManager().GetPopup<TalismanBuyTab>().GameObject.transform;
            iconPanel.transform.localScale = new Vector3(1f, 1f, 1f);
            iconPanel.depth = 200;

            var iconSprite = WidgetFactory.CreateSprite("abca", "TalismanIcon", strIcon, iconPanel.gameObject, false, 0);

            var tabPanel = GameGlobals.Instance().GetGuiManager().GetPopup<global::Ui.Talisman.TalismanPanel>();
            var fabaoElement = tabPanel.FindChildElement("FaBao");

            // Despite its name, startPosition is where the flying effect ends: the FaBao element's
            // position shifted by +105 in x and -140 in y.
            var startPosition = fabaoElement.GameObject.transform.localPosition;
            startPosition.x = startPosition.x + 105;
            startPosition.y = startPosition.y + -140;

            // The flight begins from this point.
            var currentPosition = new Vector3(460, -340, 0);
            iconSprite.transform.localPosition = new Vector3(-19, -18, 0);

            while (timer > 1f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

            Object.Destroy(promoteBackdrop);
            Object.Destroy(iconSprite.gameObject);

            var flyIcon = WidgetFactory.CreateEffect("Comm/UI_Promote01_1", GameGlobals.Instance().GetGuiManager().GetPopup<TalismanBuyTab>(), new Vector2(460, 340));
            // Dividing by 1 means the whole distance is spread over one second, and each frame
            // moves by the step times deltaTime. From x 460 to an end x of 300, stepX is 160, or
            // about 2.7 per frame at 60 frames per second. The move stops when the timer runs out,
            // so the final position is only approximate.
            var stepX = (currentPosition.x - startPosition.x) / 1;
            var stepY = (startPosition.y - currentPosition.y) / 1;

            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                currentPosition.x -= stepX * Time.deltaTime;
                currentPosition.y += stepY * Time.deltaTime;
                flyIcon.transform.localPosition = currentPosition;

                yield return null;
            }
            Object.Destroy(flyIcon);
        }

        public void Refresh()
        {
            LoadItems();
        }

        public void Dispose()
        {
            subscriptions.UnsubscribeAll();
        }

        void LoadItems()
        {
            // Clearing first keeps repeated Refresh calls from piling up items.
            talismanItems.Clear();
            talismans = GameGlobals.Instance().GetDataManager().GetTalismanTable().GetAll();

            for (var i = 0; i < talismans.Count; i++)
            {
                talismanItems.Add(new TalismanItem(talismans[i]));
            }

            // With 5 talismans, slots 5, 6 and 7 become placeholders marked as not selectable.
            for (var i = talismans.Count; i < MaxItemCount; i++)
            {
                talismanItems.Add(new TalismanItem(null));
                ItemsControl.SetCanSelect(talismanItems[i], false);
            }

            SetValue(Items, talismanItems);
            // Index 0 always exists because of the padding. If it is a placeholder, its Item is
            // null, so SelectedEntry keeps its previous value.
            SetValue(SelectedItem, talismanItems[0]);
            UpdateDetails();
        }

        void UpdateDetails()
        {
            GameGlobals.Instance().GetDataManager().GetLocalizer();
            // With nothing selected, every detail field keeps its previous value.
            if (SelectedEntry == null)
            {
                return;
            }

            // Level 1 is passed here and to BuildSplitList below.
            var exp = GameGlobals.Instance().GetLocalPlayerState().Craft.GetExpText(SelectedEntry.id, 1);
            SetValue(ExpText, exp);
            var attr = GameGlobals.Instance().GetLocalPlayerState().Craft.GetAttrText(SelectedEntry.id, 1);
            SetValue(AttrText, attr);
            SetValue(SplitList, BuildSplitList(SelectedEntry.id, 1));

            var need = TalismanItem.BuildCostText(SelectedEntry);
            SetValue(NeedText, need);

            // Uses the same overwrite order as TalismanItem, so Attr5 or Attr6 wins over Attr4.
            if (SelectedEntry.GetAttr4() > 0)
            {
                SetValue(ShardText, "zisesuipian");
            }
            if (SelectedEntry.GetAttr5() > 0)
            {
                SetValue(ShardText, "jinsesuipian");
            }
            if (SelectedEntry.GetAttr6() > 0)
            {
                SetValue(ShardText, "jinsesuipian");
            }

            var name = ColorPalette.GetLevelColor(SelectedEntry.GetAttr1()) + SelectedEntry.name;
            SetValue(Name, name);
            var icon = SelectedEntry.icon;
            SetValue(Icon, icon);
        }

        ObservableList<IconLabel> BuildSplitList(int id, int level)
        {
            var splitList = new ObservableList<IconLabel>();
            TextLocalizer localizer = GameGlobals.Instance().GetCurrentUserData();
            ItemRef<ItemInfo> talisman = GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(id);

            if (talisman.Value.GetAttr8() > 0)
            {
                // The soul count is Attr8 plus Attr12 times 2^i for i from 0 to level - 2. With
                // Attr8 = 10, Attr12 = 5 and level 3, that is 10 + 5 + 10 = 25. At level 1 the
                // loop does not run and the count is just Attr8.
                int soulCount = talisman.Value.GetAttr8();
                for (var i = 0; i < level - 1; i++)
                {
                    soulCount += (int)(talisman.Value.GetAttr12() * System.Math.Pow(2d, i));
                }
                splitList.Add(new IconLabel("jinghun", ColorPalette.DefaultColor + localizer.Translate("fabao-jinghun", false) + "X" + soulCount));
            }
            // Each nonzero shard attribute adds one label with its own count, independent of the
            // others.
            if (talisman.Value.GetAttr9() > 0)
            {
                splitList.Add(new IconLabel("zisesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-zise", false) + "X" + talisman.Value.GetAttr9()));
            }
            if (talisman.Value.GetAttr10() > 0)
            {
                splitList.Add(new IconLabel("jinsesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-jinse", false) + "X" + talisman.Value.GetAttr10()));
            }
            if (talisman.Value.GetAttr11() > 0)
            {
                splitList.Add(new IconLabel("jinsesuipian", ColorPalette.DefaultColor + localizer.Translate("fabao-chengse", false) + "X" + talisman.Value.GetAttr11()));
            }
            return splitList;
        }

        protected override void OnPropertyChanged(BindableProperty pro, object oldValue, object newValue)
        {
            base.OnPropertyChanged(pro, oldValue, newValue);
            if (pro == SelectedItem)
            {
                // A value that is not a TalismanItem, or a placeholder, leaves SelectedEntry as it
                // was, but the details are still recomputed.
                var value = newValue as TalismanItem;
                if (value != null)
                {
                    SelectedEntry = value.Item;
                }

                UpdateDetails();
            }
        }

        void OnTalismanGet(ArmyEvent e)
        {
            // Reads the icon of the current SelectedEntry, so a talisman must already be selected
            // when the event arrives.
            GameGlobals.Instance().TaskManager.StartTask(ShowPromote(SelectedEntry.icon), 0u);
        }
    }
}
