/*
 * Supplies the platform login page's background height, computed once from the UI width at a 16:9
 * ratio.
 */
namespace PageBackgroundModels
{
    using Gui;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using UnityEngine;

    /// <summary>
    /// 平台登录界面数据上下文
    /// </summary>
    internal class BackgroundViewModel : ViewModelBase
    {
        #region 属性、字段
        public static readonly BindableProperty BgHeightProperty;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public BackgroundViewModel()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            int width = GuiManager.UiWidth;
            // The height is 9/16 of the width, truncated: 1280 gives 720 and 1000 gives 562.
            int height = (int)((9 * width) / 16f);
            this.SetValue(BgHeightProperty, height);
        }
        #endregion

        #region 方法
        protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
        {
            base.OnPropertyChanged(p, oldValue, newValue);
        }
        #endregion

        static BackgroundViewModel() // 类构造器
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // BgHeight defaults to 1 until the constructor sets the computed height.
            BgHeightProperty = BindableProperty.Register("BgHeight", typeof(int), typeof(BackgroundViewModel), new PropertyMetadata(1));
        }
    }
}
