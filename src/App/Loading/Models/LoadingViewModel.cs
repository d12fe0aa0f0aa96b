/*
 * Holds the loading screen's bindable values: tip text, progress amount, image name, a second text
 * and a background height. The constructor sets BgHeight to 9/16 of Gui.GuiManager.UiWidth,
 * truncated. The other properties keep their registered defaults until a caller sets them.
 */
namespace App.Loading.Models
{ 
    using global::App.Bindings.Sources;
    using App.Bindings2;
    using global::Dependency;

    internal class LoadingViewModel : ViewModelBase
    {
        public static readonly BindableProperty BarTipProperty = BindableProperty.Register("BarTip", typeof(string), typeof(LoadingViewModel), new PropertyMetadata(null));
        public static readonly BindableProperty AmountValueProperty = BindableProperty.Register("AmountValue", typeof(float), typeof(LoadingViewModel), new PropertyMetadata(0f));
        public static readonly BindableProperty GirlNameProperty = BindableProperty.Register("GirlName", typeof(string), typeof(LoadingViewModel), new PropertyMetadata(null));
        public static readonly BindableProperty ProWordSProperty = BindableProperty.Register("ProWordS", typeof(string), typeof(LoadingViewModel), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to 1 but is overwritten in the constructor; it has no property wrapper in this
        /// class, so it is read through GetValue or a binding.
        /// </summary>
        public static readonly BindableProperty BgHeightProperty = BindableProperty.Register("BgHeight", typeof(int), typeof(LoadingViewModel), new PropertyMetadata(1));

        public static void Dummy()
        {
        }

        public LoadingViewModel()
        {
            int screenHeight = Gui.GuiManager.UiWidth;
            // A UiWidth of 1280 gives 720, and 1366 gives 768.375, which is truncated to 768.
            int bgHeight = (int)(9f / 16 * screenHeight);
            this.SetValue(BgHeightProperty, bgHeight);
        }

        /// <summary>
        /// Only forwards to the base; nothing in this class reacts to changes.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
        }

        /// <summary>
        /// 进度条滚动告示
        /// </summary>
        public string BarTip
        {
            get { return (string)this.GetValue(BarTipProperty); }
            set { this.SetValue(BarTipProperty, value); }
        }


        /// <summary>
        /// 提示话语
        /// </summary>
        public string ProWordS
        {
            get { return (string)this.GetValue(ProWordSProperty); }
            set { this.SetValue(ProWordSProperty, value); }
        }

        /// <summary>
        /// 进度比例
        /// </summary>
        public float AmountValue
        {
            get { return (float)this.GetValue(AmountValueProperty); }
            set { this.SetValue(AmountValueProperty, value); }
        }

        /// <summary>
        /// 姑娘图片名
        /// </summary>
        public string GirlName
        {
            get { return (string)this.GetValue(GirlNameProperty); }
            set { this.SetValue(GirlNameProperty, value); }
        }
    }
}
