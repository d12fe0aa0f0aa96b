/*
 * Turns the progress bar into a draggable slider by driving the inherited foreground and
 * background sprites with an NGUI UISlider, plus an optional thumb sprite. The value flows both
 * ways. CurValue / MaxValue is pushed into the slider's value on generation, on arrange and when
 * CurValue changes. The slider's onChange writes value * MaxValue back into CurValue. Both sprites
 * are reparented under the slider, so all of the slider's parts share one transform.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Ui.Sliders
{
    using App.Layout;
    using Annotations;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using System.Collections;
    using System.Collections.Generic;
    using Ui.Progress;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;

    [RegisteredName("Slider")]
    class SliderWidget : ProgressWidget
    {
        /// <summary>
        /// An empty ThumbSprite, the default, means no thumb is created.
        /// </summary>
        public static readonly BindableProperty ThumbSpriteProperty = BindableProperty.Register("ThumbSprite", typeof(string), typeof(SliderWidget), new PropertyMetadata("", null));
        /// <summary>
        /// True until the first arrange has called ForceUpdate, so that call happens once.
        /// </summary>
        private bool mSliderReady = true;
        private UISprite mThumb;
        private UISlider mSlider;

        static SliderWidget() {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(SliderWidget), new PropertyMetadata("Slider"));
        }

        public string ThumbSprite
        {
            get { return (string)GetValue(ThumbSpriteProperty); }
            set { SetValue(ThumbSpriteProperty, value); }
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            // The slider is created only after the base sprites exist, because it takes them as
            // its foreground and background widgets.
            mSlider = WidgetFactory.CreateTriggerSlider(Name);
            if (ThumbSprite != "")
            {
                mThumb = WidgetFactory.CreateSprite("thumb");
                // The collider and event listener make the thumb grabbable, and
                // autoResizeBoxCollider keeps the collider matched to the sprite's size.
                mThumb.gameObject.AddComponent<BoxCollider>();
                mThumb.gameObject.AddComponent<UIEventListener>();
                mThumb.autoResizeBoxCollider = true;
                mThumb.atlas = WidgetFactory.LoadAtlas(Atlas, mThumb.gameObject);
                mThumb.spriteName = ThumbSprite;
                mThumb.pivot = UIWidget.Pivot.Center;
                mThumb.MakePixelPerfect();

                mSlider.thumb = mThumb.transform;
                AddChildGameObject(mThumb.gameObject);
            }

            // The initial value is the ratio of current to maximum; for example, CurValue 30 with
            // MaxValue 60 gives 0.5.
            mSlider.value = (float)CurValue / (float)MaxValue;
            mSlider.foregroundWidget = ForegroundSprite;
            mSlider.backgroundWidget = BackgroundSprite;
            mSlider.fillDirection = UIProgressBar.FillDirection.LeftToRight;
            AddChildGameObject(mSlider.gameObject);

            //--make child--
            BackgroundSprite.transform.parent = mSlider.transform;
            ForegroundSprite.transform.parent = mSlider.transform;
            EventDelegate.Add(mSlider.onChange, OnSliderChanged);
        }
        //---------MEASURE-----------
        public override LayoutSize MeasureOverride(LayoutSize available)
        {
            var size = new LayoutSize(Width, Height);
            if (size.Width > available.Width)
            {
                size.Width = available.Width;
            }
            if (size.Height > available.Height)
            {
                size.Height = available.Height;
            }
            return size;
        }
        //----LAYOUT--
        public override void ArrangeOverride(ArrangeRect final)
        {
            base.ArrangeOverride(final);
            if (ForegroundSprite != null)
            {
                // Replaces the base class's fractional width with the full rect; how much of the
                // foreground shows is then set by the slider value assigned below.
                WidgetFactory.SetSize(ForegroundSprite, new Vector2(final.Width, final.Height));
            }

            // The first arrange needs DoGenerateGameObjects to have created mSlider.
            if (mSliderReady)
            {
                mSlider.ForceUpdate();
                mSliderReady = false;
            }

            if (mSlider != null)
            {
                mSlider.value = (float)CurValue / (float)MaxValue;
            }
            SetGUIDepth(Depth);
        }

        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (mThumb != null)
            {
                // The thumb is drawn at depth + 2, above the foreground at +1 and the background
                // at the base depth.
                mThumb.depth = depth + 2;
            }
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == CurValueProperty)
            {
                // Before generation there is no slider, so the new value is only stored and is
                // applied at creation.
                if (newValue != null && mSlider != null)
                {
                    var value = (float)newValue;
                    mSlider.value = value / MaxValue;
                }
            }
        }

        public void OnSliderChanged()
        {
            // As in the base arrange, the foreground is hidden at exactly zero.
            if (mSlider.value == 0) {
                ForegroundSprite.gameObject.SetActive(false);
            }
            else {
                ForegroundSprite.gameObject.SetActive(true);
            }
            // Writes back in property units; for example, value 0.25 with MaxValue 8 gives
            // CurValue 2, and the resulting property change sets the slider to the same 0.25.
            CurValue = mSlider.value * MaxValue;
        }
    }
}
