/*
 * Gift entry for the first-recharge list holding a description, icon name and amount. Only the
 * icon is published as a bound property; Title is read directly when a tip is shown.
 */
namespace App.RechargeGifts
{
    using global::Dependency;
    using UnityEngine;
    using App.Bindings2;
    using global::App.Bindings.Sources;

    class RechargeGiftItem : ViewModelBase
    {
        public static BindableProperty GiftPic = BindableProperty.Register("giftPic", typeof(string), typeof(RechargeGiftItem), new PropertyMetadata((object)null));

        public string Icon;
        public int Amount;
        public int Extra;
        public string Title;

        public RechargeGiftItem(string xdes,string pickName,int iNum)
        {
            Amount = iNum;
            Icon = pickName;
            Title = xdes;
            this.SetProperty(GiftPic, Icon);
        }

        public new static void Dummy()
        {
        }
    }
}
