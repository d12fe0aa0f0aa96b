/*
 * Builds the loading screen and keeps a bordered image strip in step with a progress value. After
 * base generation, which reports one unit of markup work per base step, it picks the short or full
 * layout paths by IsShort. It then adds a LoadingGear to the gear object and starts
 * AnimateGirlName through the TaskManager. Later GirlWay changes resize GirlBorder through
 * UpdateGirlBorderWidth, and Dispose stops the animation task.
 */
namespace App.Loading
{
    using System;
    using System.Collections;
    using TaskRuntime;
    using global::App.Bindings.Sources;
    using App.Attributes;
    using App.Bindings2;
    using App.Loading.Models;
    using UiMarkup;
    using global::Ui;
    using global::Widgets;
    using UnityEngine;
    using x.Game.MonoBehavior;

    [Name("UI_Loading")]
    internal class LoadingView : BaseWindow, IDisposable
    {
        private UISprite bar;
        private GuiElement girlBorderImage;
        private Transform bottomTransform;
        private TaskHandle girlTaskHandle;
        private LoadingViewModel viewModel;

        /// <summary>
        /// Read during DoGenerateGameObjects to pick the layout paths, so it must be set before
        /// generation; only the short layout assigns bar.
        /// </summary>
        public static readonly BindableProperty IsShortProperty = BindableProperty.Register("IsShort", typeof(bool), typeof(LoadingView), new PropertyMetadata(false));

        //用于加载 控制姑娘的小窗口的大小
        public static readonly BindableProperty GirlWayProperty = BindableProperty.Register("GirlWay", typeof(float), typeof(LoadingView), new PropertyMetadata(0f));

        public bool IsShort
        {
            get
            {
                return (bool)this.GetValue(IsShortProperty);
            }
            set
            {
                this.SetValue(IsShortProperty, value);
            }
        }

        public static void Dummy()
        {
        }

        public LoadingView()
        {
            viewModel = new LoadingViewModel();
            DataContext = viewModel;
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator loadEnumerator = base.DoGenerateGameObjects();
            while (loadEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            // In the full layout, bar stays null, so ArrangeOverride and OnPropertyChanged never
            // call UpdateGirlBorderWidth.
            if (IsShort)
            {
                bottomTransform = GameObject.transform.Find("AllS/ProgressBackgroundS/ProgressBarAllS/PAllS/GearBottomS");
                Transform girlProgressBarSTransform = GameObject.transform.Find("AllS/ProgressBackgroundS/ProgressBarAllS/PAllS/ProgressBarFS");
                bar = girlProgressBarSTransform.gameObject.GetComponentInChildren<UISprite>();
            }

            else
            {
                bottomTransform = GameObject.transform.Find("All/ProgressBackground/ProgressBarAll/PAll/GearBottom");
            }
            girlBorderImage = FindChildElement("GirlBorder");


            bottomTransform.gameObject.AddComponent<LoadingGear>();
            this.girlTaskHandle = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.AnimateGirlName(), 0u);
            // Set after bar and girlBorderImage are looked up, so a change here can reach
            // UpdateGirlBorderWidth.
            this.SetValue(GirlWayProperty, 0f);
        }

        /// <summary>
        /// 姑娘渐变
        /// </summary>
        private IEnumerator AnimateGirlName()
        {
            // Loops while the view's GameObject exists; i runs from 1 to 12 and wraps, so i % 13
            // always equals i and the names end in 1 through 12.
            for (int i = 1; GameObject != null;)
            {

                if (i > 12)
                {
                    i = 1;
                }
                (DataContext as LoadingViewModel).GirlName = "pojunnv-" + i % 13;
                i++;
                // Waits about 0.1 s per name by subtracting frame times, so one full cycle of 12
                // names takes about 1.2 s.
                for (float t = 0.1f; t > 0;)
                {

                    t -= Time.deltaTime;
                    yield return null;
                }
            }
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect availableSize)
        {
            base.ArrangeOverride(availableSize);
            // ArrangeOverride can run before the element lookup, so the width update waits until
            // the border and the bar exist.
            if (bar != null && girlBorderImage != null)
            {
                this.UpdateGirlBorderWidth((float)this.GetValue(GirlWayProperty));
            }
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {

            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == GirlWayProperty && bar != null && girlBorderImage != null)
            {
                this.UpdateGirlBorderWidth((float)newValue);
            }
        }

        private void UpdateGirlBorderWidth(float width)
        {
            // The width is 230 plus the GirlWay fraction of the bar width, truncated; a GirlWay of
            // 0.5 with a 400-wide bar gives 430.
            int left = 230 + (int)(width * bar.width);
            girlBorderImage.Width = left;
        }

        public void Dispose()
        {
            // The handle is null only if generation never reached the StartCoroutine call.
            if (girlTaskHandle != null)
            {
                GameGlobals.GetInstance().TaskManager.StopTask(girlTaskHandle, null);
            }
        }
    }
}
