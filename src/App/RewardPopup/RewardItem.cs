/*
 * View model for one reward entry. The constructor sets the reward text, icon and quality, then
 * hides all three state widgets through SetVisibilities. Callers afterwards call SetVisibilities
 * to choose which state shows, and SetWeiLableText to fill the WeiLableText label. The button
 * caption is localized only when the button is made visible.
 */
using System;
using UnityEngine;
using App.Bindings2;
using Object = UnityEngine.Object;
using global::App.Bindings.Sources;
using App2;
using Dependency;

namespace App.RewardPopup
{
    class RewardItem : ViewModelBase
	{
        #region Dependency Properties

        public static BindableProperty RewardThings = BindableProperty.Register("RewardThings", typeof(string),
            typeof(RewardItem), new PropertyMetadata(default(string)));
        public static BindableProperty IconName = BindableProperty.Register("IconName", typeof(string),
            typeof(RewardItem), new PropertyMetadata(default(string)));
        public static BindableProperty TextButton = BindableProperty.Register("TextButton", typeof(string),
            typeof(RewardItem), new PropertyMetadata(default(string)));
        public static BindableProperty WeiLableText = BindableProperty.Register("WeiLableText", typeof(string),
            typeof(RewardItem), new PropertyMetadata(default(string)));
        /// <summary>
        /// Quality defaults to 1 until the constructor overwrites it with the caller's value.
        /// </summary>
        public static BindableProperty Quality = BindableProperty.Register("Quality", typeof(int), typeof(RewardItem),
            new PropertyMetadata(1)); 
        public static BindableProperty ShowReceived = BindableProperty.Register("ShowReceived", typeof(GuiCore.Visibility),
            typeof(RewardItem), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty ShowButton = BindableProperty.Register("ShowButton", typeof(GuiCore.Visibility),
            typeof(RewardItem), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty ShowWeiJiHuo = BindableProperty.Register("ShowWeiJiHuo", typeof(GuiCore.Visibility),
            typeof(RewardItem), new PropertyMetadata(GuiCore.Visibility.Hidden));
        #endregion
        
        public RewardItem(string reward, string icon, int quality)
        {
            this.SetValue(RewardThings, reward);
            this.SetValue(IconName, icon);
            this.SetValue(Quality, quality);

            // This overrides the registered ShowReceived default of Visible, so a freshly built
            // item shows none of the three state widgets.
            this.SetVisibilities(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
        }

        public void SetVisibilities(GuiCore.Visibility recivedTake, GuiCore.Visibility takeShow, GuiCore.Visibility weijihuo)
        {
            // Passing Hidden leaves the previous caption in place; only a Visible button causes
            // the caption to be written again.
            if (takeShow == GuiCore.Visibility.Visible)
            {
                this.SetValue(TextButton, GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("xiaozhushou-lingqujiangli", false));
            }
            this.SetValue(ShowReceived, recivedTake);
            this.SetValue(ShowButton, takeShow);
            this.SetValue(ShowWeiJiHuo, weijihuo);
        }

        /// <summary>
        /// Stores the name verbatim, with no color prefix or translation.
        /// </summary>
        public void SetWeiLableText(string name)
        {
            this.SetValue(WeiLableText, name);
        }
    }
}
