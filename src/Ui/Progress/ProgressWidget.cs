/*
 * A progress bar control made of two NGUI sliced sprites: a background named by EmptySprite, and a
 * foreground named by FullSprite that is drawn over it. DoGenerateGameObjects first runs the base
 * generation to the end, reporting one unit of loader work per step, and only then creates the two
 * sprites. MeasureOverride reports the explicit Width and Height, clamped to the space available.
 * ArrangeOverride sizes the background to the full rect and the foreground to the
 * CurValue/MaxValue share of its width. It hides the foreground at zero and reapplies depth so the
 * fill stays on top.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Ui.Progress
{
    using App.Layout;
    using Annotations;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using Controls;
    using global::Dependency;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;

    [RegisteredName("Progress")]
    public class ProgressWidget : ControlElement
    {
        /// <summary>
        /// Both sprite names default to the empty string and are read only once, when the sprites
        /// are created.
        /// </summary>
        public static readonly BindableProperty FullSpriteProperty = BindableProperty.Register("FullSprite", typeof(string), typeof(ProgressWidget), new PropertyMetadata("", null));
        public static readonly BindableProperty EmptySpriteProperty = BindableProperty.Register("EmptySprite", typeof(string), typeof(ProgressWidget), new PropertyMetadata("", null));

        /// <summary>
        /// MaxValue defaults to 1 and CurValue to 0, so a bar with neither set starts empty;
        /// MaxValue is the divisor of the fill ratio in ArrangeOverride.
        /// </summary>
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Register("MaxValue", typeof(float), typeof(ProgressWidget), new PropertyMetadata(1f, null));
        public static readonly BindableProperty CurValueProperty = BindableProperty.Register("CurValue", typeof(float), typeof(ProgressWidget), new PropertyMetadata(0f, null));

        static ProgressWidget() {
            // Stores "Progress" as this type's metadata in the view-model class registry, the same
            // name given in RegisteredName.
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ProgressWidget), new PropertyMetadata("Progress"));
        }

        //----fore mbackground----

        public UISprite ForegroundSprite;
        public UISprite BackgroundSprite;

        public string FullSprite
        {
            get { return (string)GetValue(FullSpriteProperty); }
            set { SetValue(FullSpriteProperty, value); }
        }

        public string EmptySprite
        {
            get { return (string)GetValue(EmptySpriteProperty); }
            set { SetValue(EmptySpriteProperty, value); }
        }

        //----Value----
        public float CurValue
        {
            get { return (float)GetValue(CurValueProperty); }
            set { SetValue(CurValueProperty, value); }
        }

        public float MaxValue
        {
            get { return (float)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = base.DoGenerateGameObjects();
            // Each step of the base generation is forwarded as one unit of loader work, so base
            // objects exist before the sprites below are attached.
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            //----Create---
            ForegroundSprite = WidgetFactory.CreateSprite("foreground");
            ForegroundSprite.atlas = WidgetFactory.LoadAtlas(Atlas, ForegroundSprite.gameObject);
            ForegroundSprite.spriteName = FullSprite;
            ForegroundSprite.type = UIBasicSprite.Type.Sliced;
            ForegroundSprite.pivot = UIWidget.Pivot.TopLeft;
            AddChildGameObject(ForegroundSprite.gameObject);
            // MakePixelPerfect only sets the starting size; ArrangeOverride later replaces it with
            // the size of the final rect.
            ForegroundSprite.MakePixelPerfect();

            BackgroundSprite = WidgetFactory.CreateSprite("background");
            BackgroundSprite.atlas = WidgetFactory.LoadAtlas(Atlas, BackgroundSprite.gameObject);
            BackgroundSprite.spriteName = EmptySprite;
            BackgroundSprite.type = UIBasicSprite.Type.Sliced;
            BackgroundSprite.pivot = UIWidget.Pivot.TopLeft;
            AddChildGameObject(BackgroundSprite.gameObject);
            BackgroundSprite.MakePixelPerfect();
        }
        //----MEASUREMENT---
        public override LayoutSize MeasureOverride(LayoutSize available)
        {
            // The size comes only from the Width and Height properties, clamped per axis; for
            // example, Width 300 with 200 available measures 200 wide.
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
        //----LAYOUT---
        public override void ArrangeOverride(ArrangeRect final)
        {
            base.ArrangeOverride(final);
            if (ForegroundSprite != null)
            {
                // The fill width is CurValue / MaxValue times the final width, at full height; for
                // example, 25 / 100 * 200 gives 50, and 150 / 100 * 200 gives 300, wider than the
                // background.
                WidgetFactory.SetSize(ForegroundSprite, new Vector2((float)CurValue / MaxValue * final.Width, final.Height));
            }
            if (BackgroundSprite != null)
            {
                WidgetFactory.SetSize(BackgroundSprite, new Vector2(final.Width, final.Height));
            }

            // The foreground is deactivated only when CurValue is exactly zero and is reactivated
            // on any later arrange with a nonzero value.
            if (ForegroundSprite != null && CurValue == 0f)
            {
                ForegroundSprite.gameObject.SetActive(false);
            }
            else if (ForegroundSprite != null)
            {
                ForegroundSprite.gameObject.SetActive(true);
            }
            // Depth is reapplied on every arrange so the sprites follow the element's current
            // Depth.
            SetGUIDepth(Depth);
        }

        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (ForegroundSprite != null)
            {
                // The foreground sits one above the base depth and the background at it, so the
                // fill draws over the empty track.
                ForegroundSprite.depth = depth + 1;
            }
            if (BackgroundSprite != null)
            {
                BackgroundSprite.depth = depth;
            }
        }
    }
}
