/*
 * Builds the list of consume-tip toggles from the unlock table. Each row takes its open and close
 * flags from whether Social.IsPending is true for that unlock id, and gets its own tab group name.
 * ReloadTips recreates every row from the plain fields of the current rows, and SetOneTip fills
 * the single tip text and button label. TipItems is the same list instance that is bound, so the
 * bound list changes as rows are added or cleared.
 */
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.ConsumerTips.Models;
using global::App.Bindings.Sources;
using global::Dependency;
using Game.Unlocks;

//抽卡UI管理
namespace App.ConsumerTips
{
    #region ConsumerTipsModel
    internal class ConsumerTipsModel : ViewModelBase
    {
        #region val
        //一连十抽的提示文本
        public static BindableProperty OneTipTextProp = BindableProperty.Register("OneTipText", typeof(string), typeof(ConsumerTipsModel), new PropertyMetadata(null));
        public static BindableProperty OneTipBtnProp = BindableProperty.Register("OneTipBtn", typeof(string), typeof(ConsumerTipsModel), new PropertyMetadata(null));//一连十抽确认按钮

        //铜币抽卡可选列表
        public static BindableProperty ConsumerTipsItemsProp = BindableProperty.Register("ConsumerTipsItems", typeof(ObservableList<ConsumerTipItem>), typeof(ConsumerTipsModel), new PropertyMetadata(null));

        public ObservableList<ConsumerTipItem> TipItems;
        #endregion

        #region func

        /// <summary>
        /// 初始化数据
        /// </summary>
        public ConsumerTipsModel()
        {
            TipItems = new ObservableList<ConsumerTipItem>();
            InitDataList();
        }

        /// <summary>
        /// 初始化物品列表
        /// </summary>
        private void InitDataList()
        {
            List<FunctionUnlockData> sellerDBData = GameGlobals.GetInstance().GetDataManager().GetUnlockTable().GetAll();
            for (int i = 0; i < sellerDBData.Count; i++)
            {
                ConsumerTipItem item = null;

                // An unlock that is not pending gets open false and close true, and a pending one
                // gets open true and close false, so exactly one of the pair is checked.
                if (!GameGlobals.GetInstance().GetLocalPlayerState().Social.IsPending(sellerDBData[i].id, 0))
                {
                    // The group name is "Choose" plus the row index, so each row's toggles form
                    // their own group; row 2, for example, uses "Choose2". The value from GetIcon
                    // becomes the row's ItemText.
                    item = new ConsumerTipItem(sellerDBData[i].id, sellerDBData[i].GetIcon(), false, true, "Choose" + i);
                }
                else
                {
                    item = new ConsumerTipItem(sellerDBData[i].id, sellerDBData[i].GetIcon(), true, false, "Choose" + i);
                }
                TipItems.Add(item);
            }
            SetValue(ConsumerTipsItemsProp, TipItems);
        }
        
        /// <summary>
        /// 刷新物品列表
        /// </summary>
        public void ReloadTips()
        {
            ObservableList<ConsumerTipItem> itemList = new ObservableList<ConsumerTipItem>();
            // Values are first copied into a separate list because TipItems is cleared before it
            // is refilled. The rows are rebuilt from the plain fields IsOpenChecked and
            // IsCloseChecked, not from the bound properties.
            for (int i = 0; i < TipItems.Count; i++)
            {
                ConsumerTipItem itemTemp = new ConsumerTipItem(TipItems[i].ItemId, TipItems[i].ItemText, TipItems[i].IsOpenChecked, TipItems[i].IsCloseChecked, "Choose" + i);
                itemList.Add(itemTemp);
            }
            TipItems.Clear();
            for (int i = 0; i < itemList.Count; i++)
            {
                ConsumerTipItem item = new ConsumerTipItem(itemList[i].ItemId, itemList[i].ItemText, itemList[i].IsOpenChecked, itemList[i].IsCloseChecked, "Choose" + i);
                TipItems.Add(item);
            }
            SetValue(ConsumerTipsItemsProp, TipItems);

        }

        /// <summary>
        /// 铜币抽卡提示显示
        /// </summary>
        /// <param name="btnText"></param>
        /// <param name="tipText"></param>
        public void SetOneTip(string btnText, string tipText)
        {
            SetValue(OneTipTextProp, tipText);
            SetValue(OneTipBtnProp, btnText);

        }
        #endregion
    }
#endregion
}
