/*
 * View model for the secret shop. Each BuyResultMessage, whether from the screen's OnInit or a
 * later ShopInfo event, first sets RefreshCost in ApplyShopState. LoadShopItems then rebuilds the
 * items, purchase records and refresh texts and restarts a per-second countdown coroutine that
 * sends a request when it runs out. Selecting a material through SelectRefreshMaterials stores it
 * in SelectedMaterial and sets IsLight from its CanBuy. Dispose removes the ShopInfo subscription
 * and stops the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Bindings2;
using App.Collections;
using App.DataTables;
using App.Events;
using App.Localization;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Game.Items3;
using Game.Items4;
using Game.Items5;
using ItemWrappers;
using Messages;
using Messages.Inventory2;
using Messages.Rewards;
using Shop.Material;
using Shop.Record;
using ShopMessages2;
using Shops;
using TaskRuntime;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Npc.Shop
{
    internal class BusinessmanViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty RefreshMaterials;
        public static BindableProperty SelectRefreshMaterials;
        public static BindableProperty IsLight;
        public static BindableProperty Clock;
        public static BindableProperty Count;
        public static BindableProperty Consume;
        public static BindableProperty ShowRefresh;
        public static BindableProperty ShowCount;
        public static BindableProperty IsLightLimit;
        public static BindableProperty PurchaseRecords;

        private ObservableList<ShopMaterial> materials;
        /// <summary>
        /// Scratch list filled before materials; it is cleared at the start of each load.
        /// </summary>
        private List<ShopMaterial> materialBuffer;
        private ObservableList<PurchaseRecord> records;
        public ShopMaterial SelectedMaterial;
        /// <summary>
        /// Static, so every instance uses the same value together with SHOP_SECRET to find the shop
        /// entry.
        /// </summary>
        public static int ShopIdValue;
        public int ShopItemId;
        public EventSubscription refreshSubscription;
        private string clockText;
        public int RefreshCost;
        /// <summary>
        /// Handle of the running countdown, kept so a new load or Dispose can stop it.
        /// </summary>
        private TaskHandle countdownTask;

        public BusinessmanViewModel()
        {
            materials = new ObservableList<ShopMaterial>();
            materialBuffer = new List<ShopMaterial>();
            records = new ObservableList<PurchaseRecord>();
            Init();
        }

        private void Init()
        {
            refreshSubscription = EventBus.Subscribe(MessageKeys.ShopInfo);
            refreshSubscription.Handler = OnShopInfo;
            // With a positive progress count, both refresh controls show and IsLightLimit is true
            // only while LoadStage is below that count: a count of 5 with stage 3 lights it, stage
            // 5 does not. Otherwise both controls are hidden and IsLightLimit keeps its default of
            // true.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.HasPositiveCount())
            {
                int limit = GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetCountValue();
                SetValue(ShowRefresh, GuiCore.Visibility.Visible);
                SetValue(ShowCount, GuiCore.Visibility.Visible);
                if (GameGlobals.GetInstance().GetLocalPlayerState().LoadStage < limit)
                {
                    SetValue(IsLightLimit, true);
                    return;
                }
                SetValue(IsLightLimit, false);
                return;
            }
            SetValue(ShowRefresh, GuiCore.Visibility.Hidden);
            SetValue(ShowCount, GuiCore.Visibility.Hidden);
        }

        public void ApplyShopState(BuyResultMessage msg)
        {
            // The cost row is lastCode + 1, capped at the table's largest id: with a largest id of
            // 10, a last code of 4 reads row 5, and a last code of 10 or more reads row 10.
            int lastCode = msg.Data.GetLastCode();
            int code;
            int maxCode = GameGlobals.GetInstance().GetDataManager().vhl().GetMaxId();
            if (lastCode >= maxCode)
            {
                code = maxCode;
            }
            else
            {
                code = lastCode + 1;
            }
            ItemRef<IdAmountData> cost = GameGlobals.GetInstance().GetDataManager().vhl().GetItem(code);
            RefreshCost = cost.Value.Amount;
        }

        public void LoadShopItems(Inventory3 data)
        {
            // All three lists are cleared first, so a load replaces its data; SelectedMaterial is
            // not cleared and can still refer to a material from the previous load.
            materials.Clear();
            records.Clear();
            materialBuffer.Clear();
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            ShopEntry shop = GameHelpers.FindShopItem(GameDefinitions.GameConstants2.ShopType.SHOP_SECRET, ShopIdValue);
            ShopItemId = shop.id;
            List<ItemStack> stacks = data.Items;
            List<InventoryItem> slots = data.GetSlots();
            // The seconds left are the GetFlags value minus the local elapsed seconds; zero or
            // less makes the countdown send its request as soon as it starts.
            int seconds = data.GetFlags() - GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds();
            // Stopping the previous coroutine keeps one countdown per view model.
            if (countdownTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(countdownTask, null);
            }
            countdownTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(RefreshCountdown(seconds), 0u);

            foreach (ItemStack stack in stacks)
            {
                ShopMaterial material = new ShopMaterial(stack.itemId, stack.GetCount());
                materialBuffer.Add(material);
            }
            foreach (ShopMaterial material in materialBuffer)
            {
                materials.Add(material);
            }
            foreach (InventoryItem slot in slots)
            {
                DataTable<ItemRecord> itemTable = GameGlobals.GetInstance().GetDataManager().Item();
                ItemRef<ItemRecord> item = itemTable.GetItem(slot.itemId);
                // Each record shows the buyer's name in purple, then a time-ago text for the
                // elapsed seconds minus the slot's GetQuantity value; for example, 1000 and 400
                // pass 600.
                string playerText = ColorPalette.PurpleColor + slot.name + ColorPalette.DefaultColor + GameHelpers.GetTimeAgoText(GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds() - slot.GetQuantity());
                string text = localizer.LocalizeFormat("shangdian-goumaijilu", new object[] { "PlayerName", playerText, "ItemName", ColorPalette.GetLevelColor(item.Value.GetStat12()) + item.Value.name });
                records.Add(new PurchaseRecord(text));
            }

            // With an empty shop nothing below runs, so Count, Consume, IsLightLimit and the list
            // properties are not set again.
            if (materials.Count > 0)
            {
                string consume = localizer.LocalizeFormat("shangdian-lijishuaxin", new object[] { "Num", ColorPalette.GreenColor + RefreshCost + ColorPalette.DefaultColor });
                int limit = GameGlobals.GetInstance().GetLocalPlayerState().Progress.GetCountValue();
                // Remaining refreshes are limit minus LoadStage: 5 - 3 = 2 shows in green, and
                // exactly 0 shows in red.
                int remaining = limit - GameGlobals.GetInstance().GetLocalPlayerState().LoadStage;
                string color = ColorPalette.GreenColor;
                if (remaining == 0)
                {
                    color = ColorPalette.RedColor;
                }
                string countText = localizer.LocalizeFormat("shangdian-shuaxincishu", new object[] { "num", color + remaining });
                if (GameGlobals.GetInstance().GetLocalPlayerState().LoadStage < limit)
                {
                    SetValue(IsLightLimit, true);
                }
                else
                {
                    SetValue(IsLightLimit, false);
                }
                SetValue(RefreshMaterials, materials);
                // Republishes the current selection, which is null until a material has been
                // selected.
                SetValue(SelectRefreshMaterials, SelectedMaterial);
                SetValue(PurchaseRecords, records);
                // IsLight follows OwnedCount here, which matches ShopMaterial's CanBuy for
                // non-negative counts.
                if (SelectedMaterial != null)
                {
                    if (SelectedMaterial.OwnedCount > 0)
                    {
                        SetValue(IsLight, true);
                    }
                    else
                    {
                        SetValue(IsLight, false);
                    }
                }
                SetValue(Count, countText);
                SetValue(Consume, consume);
            }
        }

        /// <summary>
        /// Counts down once per second of frame time. Each pass decrements seconds, shows the new
        /// time in green, and then yields frames until deltaTime adds up to one second. Starting
        /// from 3, it shows 2, 1 and 0, then sends the request with ShopItemId.
        /// </summary>
        private IEnumerator RefreshCountdown(int seconds)
        {
            while (seconds > 0)
            {
                seconds--;
                clockText = ColorPalette.GreenColor + GameHelpers.FormatClock(seconds);
                SetValue(Clock, clockText);
                float frameTimer = 1f;
                while (frameTimer > 0f)
                {
                    frameTimer -= Time.deltaTime;
                    yield return null;
                }
            }
            RequestSender.GetInstance().SendPairRequestH(GameGlobals.GetInstance().GetNetManager().GetResultCode(), ShopItemId);
        }

        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);
            if (prop == SelectRefreshMaterials && newValue != null)
            {
                // Only a non-null ShopMaterial is stored in SelectedMaterial; IsLight then mirrors
                // that material's CanBuy.
                ShopMaterial material = newValue as ShopMaterial;
                if (material != null)
                {
                    SelectedMaterial = material;
                    SetValue(SelectRefreshMaterials, material);
                }
                SetValue(IsLight, material.CanBuy);
            }
        }

        public void Dispose()
        {
            // Removes the ShopInfo handler and stops any running countdown.
            refreshSubscription.Unsubscribe();
            if (countdownTask != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(countdownTask, null);
            }
        }

        private void OnShopInfo(ArmyEvent msg)
        {
            BuyResultMessage result = msg as BuyResultMessage;
            // The order matches the screen's OnInit: RefreshCost must be set before LoadShopItems,
            // whose Consume text includes it.
            ApplyShopState(result);
            LoadShopItems(result.Data);
            EventBus.BroadcastEmpty(MessageKeys.ArmyBoxDestroy);
        }

        /// <summary>
        /// IsLightLimit defaults to true and both refresh visibility flags default to Hidden.
        /// </summary>
        static BusinessmanViewModel()
        {
            RefreshMaterials = BindableProperty.Register("RefreshMaterials", typeof(ObservableList<ShopMaterial>), typeof(BusinessmanViewModel), new PropertyMetadata(null));
            SelectRefreshMaterials = BindableProperty.Register("SelectRefreshMaterials", typeof(object), typeof(BusinessmanViewModel), new PropertyMetadata(null));
            IsLight = BindableProperty.Register("IsLight", typeof(bool), typeof(BusinessmanViewModel), new PropertyMetadata(false, null));
            Clock = BindableProperty.Register("Clock", typeof(string), typeof(BusinessmanViewModel), new PropertyMetadata(null));
            Count = BindableProperty.Register("Count", typeof(string), typeof(BusinessmanViewModel), new PropertyMetadata(null));
            Consume = BindableProperty.Register("Consume", typeof(string), typeof(BusinessmanViewModel), new PropertyMetadata(null));
            ShowRefresh = BindableProperty.Register("ShowRefresh", typeof(GuiCore.Visibility), typeof(BusinessmanViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            ShowCount = BindableProperty.Register("ShowCount", typeof(GuiCore.Visibility), typeof(BusinessmanViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            IsLightLimit = BindableProperty.Register("IsLightLimit", typeof(bool), typeof(BusinessmanViewModel), new PropertyMetadata(true, null));
            PurchaseRecords = BindableProperty.Register("PurchaseRecords", typeof(ObservableList<PurchaseRecord>), typeof(BusinessmanViewModel), new PropertyMetadata(null));
        }
    }
}
