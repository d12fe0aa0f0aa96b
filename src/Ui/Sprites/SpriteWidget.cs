/*
 * A control showing one NGUI sprite from the element's atlas. Generation adds nothing of its own:
 * the sprite is attached to the element's GameObject on the first measure. MeasureOverride uses
 * explicit Width and Height, or otherwise the sprite's native size. That size is cached in
 * mPreferredSize, so later measures are not affected by the resizing that ArrangeOverride does.
 * The cache is cleared when the sprite is created or its name or atlas changes. ArrangeOverride
 * stretches the sprite over the final rect and places its pivot point within that rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Ui.Sprites
{
    using App.Layout;
    using Annotations;
    using App.Bindings2;
    using App.Converters.Enum;
    using global::App.Bindings.Sources;
    using Controls;
    using global::Dependency;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;
    using Widgets;

    [RegisteredName("Sprite")]
    public class SpriteWidget : ControlElement
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled,
        }

        /// <summary>
        /// Defaults to the empty string; it is applied to the sprite at creation and again on every
        /// change after that.
        /// </summary>
        public static readonly BindableProperty SpriteNameProperty =
            BindableProperty.Register("SpriteName", typeof(string), typeof(SpriteWidget), new PropertyMetadata("", null));

        public static readonly BindableProperty FillCenterProperty =
            BindableProperty.Register("FillCenter", typeof(bool), typeof(SpriteWidget), new PropertyMetadata(true, null));

        /// <summary>
        /// Defaults to Center; each GuiElement pivot is mapped to the NGUI pivot of the same name
        /// in CreateSpriteObjects and ArrangeOverride.
        /// </summary>
        public static readonly BindableProperty PivotProperty =
            BindableProperty.Register("Pivot", typeof(GuiElement.Pivot), typeof(SpriteWidget), new PropertyMetadata(GuiElement.Pivot.Center));

        //----sprite------
        private UISprite mSprite;
        //----Autolayout solve a problem that the preferred size is changed when configing sprite in editor
        private LayoutSize? mPreferredSize;

        static SpriteWidget() {
            MarkupLoader.RegisterConverter(new EnumConverter<Type>());
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(SpriteWidget), new PropertyMetadata("Sprite"));
        }

        //---Property-----
        public string SpriteName
        {
            get { return (string)GetValue(SpriteNameProperty); }
            set { SetValue(SpriteNameProperty, value); }
        }

        public bool FillCenter
        {
            get { return (bool)GetValue(FillCenterProperty); }
            set { SetValue(FillCenterProperty, value); }
        }

        public Pivot GetPivot()
        {
            return (Pivot)GetValue(PivotProperty);
        }

        public void SetPivot(Pivot value)
        {
            SetValue(PivotProperty, value);
        }

        protected override GameObject CreateContainerGameObject()
        {
            return base.CreateContainerGameObject();
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            // Only the base generation runs here; the sprite itself is attached later, by the
            // first measure.
            var baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
        }

        void CreateSpriteObjects()
        {
            // This makes creation run once; later measures return here straight away.
            if (mSprite != null)
            {
                return;
            }
            // The sprite is attached to this element's own GameObject, so measure has to follow
            // generation.
            mSprite = WidgetFactory.AttachSprite(Name, Atlas, SpriteName, GameObject);

            SetType();
            // There is no default case, so a pivot outside these nine leaves the pivot that
            // AttachSprite gave the sprite.
            switch (GetPivot())
            {
                case Pivot.Left:
                    mSprite.pivot = UIWidget.Pivot.Left;
                    break;

                case Pivot.Center:
                    mSprite.pivot = UIWidget.Pivot.Center;
                    break;

                case Pivot.Right:
                    mSprite.pivot = UIWidget.Pivot.Right;
                    break;

                case Pivot.TopLeft:
                    mSprite.pivot = UIWidget.Pivot.TopLeft;
                    break;

                case Pivot.Top:
                    mSprite.pivot = UIWidget.Pivot.Top;
                    break;

                case Pivot.TopRight:
                    mSprite.pivot = UIWidget.Pivot.TopRight;
                    break;

                case Pivot.BottomLeft:
                    mSprite.pivot = UIWidget.Pivot.BottomLeft;
                    break;

                case Pivot.Bottom:
                    mSprite.pivot = UIWidget.Pivot.Bottom;
                    break;

                case Pivot.BottomRight:
                    mSprite.pivot = UIWidget.Pivot.BottomRight;
                    break;
            }
            // The cache is cleared and the sprite snapped to its native size so that the next
            // measure reads a fresh preferred size.
            mPreferredSize = null;
            mSprite.spriteName = SpriteName;
            mSprite.MakePixelPerfect();
        }

        public override LayoutSize MeasureOverride(LayoutSize available)
        {
            CreateSpriteObjects();
            // When the sprite is not valid, for example when the name is not found, each axis
            // without an explicit size measures 0.
            var isSpriteReady = mSprite.isValid;
            var size = new LayoutSize(Width, Height);

            if (!IsValueSet(GuiElement.WidthProperty))
            {
                if (isSpriteReady)
                {
                    // On the first measure a native width of 64 is used and cached; later measures
                    // reuse 64 even after ArrangeOverride has resized the sprite.
                    size.Width = mPreferredSize == null ? mSprite.width : mPreferredSize.Value.Width;
                }
                else
                {
                    size.Width = 0;
                }
            }

            if (!IsValueSet(GuiElement.HeightProperty))
            {
                if (isSpriteReady)
                {
                    size.Height = mPreferredSize == null ? mSprite.height : mPreferredSize.Value.Height;
                }
                else
                {
                    size.Height = 0;
                }
            }

            // The size is cached before clamping, so being squeezed into a small space once does
            // not shrink later preferred sizes.
            mPreferredSize = size;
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

        //----Update position on changed
        public override void ArrangeOverride(ArrangeRect final)
        {
            base.ArrangeOverride(final);
            if (mSprite != null)
            {
                // The sprite fills the whole final rect, whatever its pivot.
                WidgetFactory.SetSize(mSprite, new Vector2(final.Width, final.Height));

                // x and y are the offset of the pivot point inside the rect, with y growing
                // downward; for example, Center in a 100x40 rect at (10,20) places the sprite at
                // (60,40). Left keeps x at 0, and Top and TopRight keep y at 0.
                var x = 0f;
                var y = 0f;
                switch (GetPivot())
                {
                    case Pivot.Left:
                        y = final.Height * 0.5f;
                        break;

                    case Pivot.Center:
                        x = final.Width * 0.5f;
                        y = final.Height * 0.5f;
                        break;

                    case Pivot.Right:
                        x = final.Width;
                        y = final.Height * 0.5f;
                        break;
                    case Pivot.TopLeft:
                        x = 0;
                        y = 0;
                        break;
                    case Pivot.Top:
                        x = final.Width * 0.5f;
                        break;
                    case Pivot.TopRight:
                        x = final.Width;
                        break;
                    case Pivot.BottomLeft:
                        x = 0;
                        y = final.Height;
                        break;
                    case Pivot.Bottom:
                        x = final.Width * 0.5f;
                        y = final.Height;
                        break;
                    case Pivot.BottomRight:
                        x = final.Width;
                        y = final.Height;
                        break;
                }

                WidgetFactory.SetWidgetPosition(mSprite, new Vector2(final.X + x, final.Y + y));
                // The type check is repeated because Width or Height may have changed since
                // creation.
                SetType();
            }
            SetGUIDepth(Depth);
        }

        void SetType()
        {
            if (mSprite != null)
            {
                // A nonzero explicit Width or Height switches the sprite to Sliced; if both are
                // zero the type is left unchanged, and nothing here switches it back.
                if (Width != 0 || Height != 0)
                {
                    mSprite.type = UIBasicSprite.Type.Sliced;
                }
            }
        }

        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (mSprite != null)
            {
                // The sprite is drawn one above the element's base depth.
                mSprite.depth = depth + 1;
            }
        }

        //============PROPERTIES=============
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            // Changes made before the sprite exists are only stored and are read by
            // CreateSpriteObjects; afterwards a name change clears the size cache and snaps to the
            // new native size.
            if (property == SpriteNameProperty)
            {
                if (mSprite != null)
                {
                    mPreferredSize = null;
                    mSprite.spriteName = (string)newValue;
                    mSprite.MakePixelPerfect();
                }
            }
            else if (property == AtlasProperty)
            {
                // A new atlas is loaded onto the existing sprite, and the size cache is cleared so
                // the next measure picks up the new native size.
                if (mSprite != null)
                {
                    mPreferredSize = null;
                    mSprite.atlas = WidgetFactory.LoadAtlas((string)newValue, mSprite.gameObject);
                    mSprite.MakePixelPerfect();
                }
            }
            else if (property == WidthProperty || property == HeightProperty)
            {
                // A change to Width or Height only re-evaluates the sprite type; resizing waits
                // for the next arrange.
                SetType();
            }
        }
    }
}
