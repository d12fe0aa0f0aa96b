/*
 * Builds a bindable row model for one activity's consumption entry: the constructor stores the raw
 * costs and the Amount value in public fields and pushes display strings into five registered
 * properties. Each consumption line is the yellow color prefix, a translated label and the raw
 * integer, so a cost of 50 ends in "50". The localizer is fetched from the global data manager
 * before any value is set, because both composed lines depend on it.
 */
using System;
using UnityEngine;
using App.Bindings2;
using global::App.Bindings.Sources;
using Object = UnityEngine.Object;
using App.Text2;
using App.Localization;
using Dependency;

namespace App.ActivityReward
{
    class ActivityConsumeItem:ViewModelBase
	{
        #region Dependency Properties

        /// <summary>
        /// Each registered property defaults to null and is filled once by the constructor; the
        /// name and the two text properties take the caller's strings verbatim.
        /// </summary>
        public static BindableProperty ActivityName = BindableProperty.Register("ActivityName", typeof(string), typeof(ActivityConsumeItem),
          new PropertyMetadata(default(string)));
        public static BindableProperty YinLiangText = BindableProperty.Register("YinLiangText", typeof(string), typeof(ActivityConsumeItem),
          new PropertyMetadata(default(string)));
        public static BindableProperty YuanBaoText = BindableProperty.Register("YuanBaoText", typeof(string), typeof(ActivityConsumeItem),
          new PropertyMetadata(default(string)));
        public static BindableProperty ConsumYinLiang = BindableProperty.Register("ConsumYinLiang", typeof(string), typeof(ActivityConsumeItem),
          new PropertyMetadata(default(string))); // 消耗的银两
       public static BindableProperty ConsumYuanBao = BindableProperty.Register("ConsumYuanBao", typeof(string), typeof(ActivityConsumeItem),
          new PropertyMetadata(default(string)));
        #endregion
        

        private TextLocalizer curLauguageMng;
        public int Amount;
        public int YinLiangCost;
        public int YuanBaoCost;

        public ActivityConsumeItem(string activityname, string yinliang, string yuanbao, int consumyinliang, int consumyuanbao, int tsype)
        {
            curLauguageMng = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // Amount takes the last constructor argument unchanged, while the two cost fields keep
            // the raw integers that the text properties show only in formatted form.
            this.Amount = tsype;
            this.YinLiangCost = consumyinliang;
            this.YuanBaoCost = consumyuanbao;
            this.SetValue(ActivityName, activityname);
            this.SetValue(YinLiangText, yinliang);
            this.SetValue(YuanBaoText, yuanbao);
            this.SetValue(ConsumYinLiang, ColorPalette.YellowColor + curLauguageMng.Translate("jianglizhaohui-xiaohaoyinliang", false) + consumyinliang);
            this.SetValue(ConsumYuanBao, ColorPalette.YellowColor + curLauguageMng.Translate("jianglizhaohui-xiaohaoyuanbao", false) + consumyuanbao);
           
        }
    }
}
