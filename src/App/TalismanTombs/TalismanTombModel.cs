/*
 * Builds the bindable state for the tomb tab. This covers the names and prices of up to four tomb
 * kinds, which of tombs 2 to 4 is enabled, a twenty-slot item grid, the two choice boxes and the
 * visibility of the auto option. Refresh fills all of it from game data and the local player's
 * state. A talisman-info subscription reruns the tomb and item updates whenever that event
 * arrives. When the player's Craft capacity is 4, a two-second effect also plays on the talisman
 * panel. TalismanFindTab creates this model as its data context and calls Refresh on display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Items10;
using App.Localization;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using GameData.Items;
using GameData.Wallet;
using Ui.Talisman;
using UiFactories;
using UnityEngine;
using x;

namespace App.TalismanTombs
{
    class TalismanTombModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Fixed size of the item grid. UpdateItems pads the grid with empty slots up to this
        /// count.
        /// </summary>
        const int LIMIT_COUNT = 20;
        public static BindableProperty Enabled2Property;
        public static BindableProperty Enabled3Property;
        public static BindableProperty Enabled4Property;
        public static BindableProperty TombName1Property;
        public static BindableProperty TombName2Property;
        public static BindableProperty TombName3Property;
        public static BindableProperty TombName4Property;
        public static BindableProperty TombPrice1Property;
        public static BindableProperty TombPrice2Property;
        public static BindableProperty TombPrice3Property;
        public static BindableProperty TombPrice4Property;
        public static BindableProperty ItemsProperty;
        public static BindableProperty Choice1Property;
        public static BindableProperty Choice2Property;
        public static BindableProperty UnlockAutoProperty;
        public static BindableProperty NotFullProperty;

        /// <summary>
        /// These arrays let the loops reach the numbered properties by index: mTombName[0] is
        /// TombName1, and so on.
        /// </summary>
        BindableProperty[] mTombName;
        BindableProperty[] mTombPrice;
        /// <summary>
        /// Holds only three entries, Enabled2 to Enabled4, so index i stands for tomb i + 2. Tomb 1
        /// has no enabled flag.
        /// </summary>
        BindableProperty[] mTombTnable;
        /// <summary>
        /// The selected box: 0 for none, or 1 or 2. UpdateChoices sets it from the player's comm
        /// value 2000, and TalismanFindTab writes it when a box is clicked.
        /// </summary>
        public int SelectedTomb;

        SubscriptionGroup mTalismanInfoEvent;

        public TalismanTombModel()
        {
            mTombName = new BindableProperty[] { TombName1Property, TombName2Property, TombName3Property, TombName4Property };
            mTombPrice = new BindableProperty[] { TombPrice1Property, TombPrice2Property, TombPrice3Property, TombPrice4Property };
            mTombTnable = new BindableProperty[] { Enabled2Property, Enabled3Property, Enabled4Property };
            mTalismanInfoEvent = new SubscriptionGroup();
            // This subscription stays active until Dispose.
            mTalismanInfoEvent.SubscribeDefault("talisman:info", OnTalismanInfoChanged);
        }

        public void Refresh()
        {
            //更新挖宝图鉴
            UpdateTombInfo();
            //更新物品
            UpdateItems();
            //更新选择框信息
            UpdateChoices();
            //更新自动挖宝显示
            UpdateUnLockAuto();
        }

        public void Dispose()
        {
            if (mTalismanInfoEvent != null)
            {
                mTalismanInfoEvent.UnsubscribeAll();
            }
        }

        void UpdateTombInfo()
        {
            TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
            // The kinds come sorted, and entry i fills the i-th name and price property. The list
            // must therefore hold no more than four entries.
            List<WalletInfo> kind = GameGlobals.GetInstance().GetDataManager().TalismanLocation().GetAllSorted();
            //更新挖宝图鉴显示
            for (int i = 0; i < kind.Count; i++)
            {
                this.SetValue(mTombName[i], ColorPalette.GetLevelColor(kind[i].GetExtra1()) + kind[i].name);
                // When Craft capacity is -1, the first tomb shows a price of 0 instead of its
                // configured money.
                if (i == 0 && GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetCapacity() == -1)
                {
                    this.SetValue(mTombPrice[i], localizer.Localize("money") + ": " + ColorPalette.GreenColor + 0);
                }
                else
                {
                    // Example: a kind with money 500 shows the localized "money" label, then ": ",
                    // then the green color code and 500.
                    this.SetValue(mTombPrice[i], localizer.Localize("money") + ": " + ColorPalette.GreenColor + kind[i].money);
                }
                
            }
            UpdateTombType();
        }

        void UpdateTombType()
        {
            int type = GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetCapacity();
            // Example: capacity 3 gives index 1, so only Enabled3 is set true. Capacity 2 enables
            // Enabled2. Capacity -1 or 1 gives an index outside 0 to 2 and clears all three flags.
            int index = type-2;
            for (int i=0;i<mTombTnable.Length;i++)
            {
                if (i == index)
                {
                    this.SetValue(mTombTnable[i], true);
                }
                else
                {
                    this.SetValue(mTombTnable[i], false);
                }
            }

            // Index 2 means capacity 4. The effect plays each time this method runs with that
            // capacity.
            if (index == 2)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(Ani(), 0u);
            }
        }

        private IEnumerator Ani()
        {
            float nMaxTime = 2.0f;
            // The effect is attached to the TalismanPanel popup at a fixed position. It is
            // destroyed after about two seconds of summed frame time.
            GameObject effect = WidgetFactory.CreateEffect("Comm/UI_Treasure01", GameGlobals.GetInstance().GetGuiManager().GetPopup<TalismanPanel>(), new Vector2(480f, 200f));
            while (nMaxTime > 0)
            {
                nMaxTime -= Time.deltaTime;
                yield return null;
            }
            UnityEngine.Object.Destroy(effect);
        }

        void UpdateItems()
        {
            List<ItemInfo> items = GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetEquippedItems();
            // A new list is built and assigned on each call instead of editing the previous one.
            ObservableList<ItemSlotModel> itemsList = new ObservableList<ItemSlotModel>();
            for (int i = 0; i < items.Count; i++)
            {
                itemsList.Add(new ItemSlotModel(items[i]));
            }
            // Example: 7 items give 7 filled slots and 13 empty ones. 20 or more items add no
            // padding.
            for (int j = items.Count; j < LIMIT_COUNT; j++)
            {
                itemsList.Add(new ItemSlotModel(null));
            }
            this.SetValue(ItemsProperty, itemsList);

            // NotFull becomes false once the item count reaches LIMIT_COUNT.
            if (items.Count >= LIMIT_COUNT)
            {
                this.SetValue(TalismanTombModel.NotFullProperty, false);
            }
            else
            {
                this.SetValue(TalismanTombModel.NotFullProperty, true);
            }
        }

        public void UpdateChoices()
        {
            int choice = 0;
            // Comm value 2000 holds the selected box. The return value tells whether a value has
            // been stored yet.
            bool unlock = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2000, out choice);
            this.SelectedTomb = choice;
            if (unlock && choice == 1)
            {
                this.SetValue(Choice1Property, "gouxuan");
                this.SetValue(Choice2Property, "empty");
            }
            else if (unlock && choice == 2)
            {
                this.SetValue(Choice1Property, "empty");
                this.SetValue(Choice2Property, "gouxuan");
            }
            else if (!unlock)
            {
                // With nothing stored, box 1 is saved as the default and shown ticked.
                GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2000, 1, true);
                this.SetValue(Choice1Property, "gouxuan");
                this.SetValue(Choice2Property, "empty");
            }
            else
            {
                // A stored value other than 1 or 2, such as 0 after a box was cleared, leaves both
                // boxes unticked.
                this.SetValue(Choice1Property, "empty");
                this.SetValue(Choice2Property, "empty");
            }
        }

        void UpdateUnLockAuto()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsFirstFlagSet())
            {
                this.SetValue(UnlockAutoProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                this.SetValue(UnlockAutoProperty, GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Updates tombs and items but not the choices or the auto option. UpdateTombInfo also
        /// calls UpdateTombType again at its end.
        /// </summary>
        void OnTalismanInfoChanged(ArmyEvent ievent)
        {
            UpdateTombType();
            UpdateItems();
            UpdateTombInfo();
        }

        static TalismanTombModel()
        {
            // All enabled flags start false and both choice boxes start with the "box" icon, which
            // stays until the first update.
            Enabled2Property = BindableProperty.Register("Enabled2", typeof(bool), typeof(TalismanTombModel), new PropertyMetadata(false));
            Enabled3Property = BindableProperty.Register("Enabled3", typeof(bool), typeof(TalismanTombModel), new PropertyMetadata(false));
            Enabled4Property = BindableProperty.Register("Enabled4", typeof(bool), typeof(TalismanTombModel), new PropertyMetadata(false));
            TombName1Property = BindableProperty.Register("TombName1", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombName2Property = BindableProperty.Register("TombName2", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombName3Property = BindableProperty.Register("TombName3", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombName4Property = BindableProperty.Register("TombName4", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombPrice1Property = BindableProperty.Register("TombPrice1", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombPrice2Property = BindableProperty.Register("TombPrice2", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombPrice3Property = BindableProperty.Register("TombPrice3", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            TombPrice4Property = BindableProperty.Register("TombPrice4", typeof(string), typeof(TalismanTombModel), new PropertyMetadata(""));
            ItemsProperty = BindableProperty.Register("Items", typeof(ObservableList<ItemSlotModel>), typeof(TalismanTombModel), new PropertyMetadata(null));
            Choice1Property = BindableProperty.Register("Choice1", typeof(string), typeof(TalismanTombModel), new PropertyMetadata("box"));
            Choice2Property = BindableProperty.Register("Choice2", typeof(string), typeof(TalismanTombModel), new PropertyMetadata("box"));
            UnlockAutoProperty = BindableProperty.Register("UnlockAuto", typeof(GuiCore.Visibility), typeof(TalismanTombModel), new PropertyMetadata(GuiCore.Visibility.Hidden));
            NotFullProperty = BindableProperty.Register("NotFull", typeof(bool), typeof(TalismanTombModel), new PropertyMetadata(true));
        }
    }
}
