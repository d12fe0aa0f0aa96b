/*
 * A switch element that builds one button sprite and, on each click, flips a flag that shows or
 * collapses its children and then lays them out again. DoGenerateGameObjects first drains the base
 * generator, then creates the button, gives it the three state sprite names and hooks its click to
 * Toggle. MeasureOverride and ArrangeOverride cache their last arguments so Toggle can replay both
 * passes with the same size and bounds. When shown, children are placed in a row or column that
 * starts 100 units before the switch's origin and steps by each child's size plus Space.
 */
using System.Collections;
using UnityEngine;
using Annotations;
using Panels;
using Widgets;
using App.Bindings2;
using App.Converters.Enum;
using App2.GuiCore;
using UiFactories;
using UiMarkup;
using Logging;
using global::App.Bindings.Sources;
using global::Dependency;
using global::Controls;
using App.Layout;

namespace Switches
{
    [RegisteredName("Switch")]
    class ToggleSwitch : ElementPanel
    {
        public enum Orientation
        {
            Vertical,
            Horizontal
        }
        public static readonly BindableProperty SpaceProperty = BindableProperty.Register("Space", typeof(int), typeof(ToggleSwitch), null);
        /// <summary>
        /// Defaults to Horizontal; the enum converter registered in the static constructor lets
        /// markup parse this value.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Register("Orientation", typeof(Orientation), typeof(ToggleSwitch), new PropertyMetadata(Orientation.Horizontal));
        public static readonly BindableProperty HideProperty = BindableProperty.Register("Hide", typeof(bool), typeof(ToggleSwitch), new PropertyMetadata(false));
        /// <summary>
        /// The three state names default to the sprite names in their metadata and are read through
        /// GetEffectiveValue, so those defaults apply when markup sets nothing.
        /// </summary>
        public static readonly BindableProperty NormalStateProperty = BindableProperty.Register("NormalState", typeof(string), typeof(ToggleSwitch), new PropertyMetadata("Normal", null));
        public static readonly BindableProperty HoverStateProperty = BindableProperty.Register("HoverState", typeof(string), typeof(ToggleSwitch), new PropertyMetadata("Hover", null));
        public static readonly BindableProperty PressedStateProperty = BindableProperty.Register("PressedState", typeof(string), typeof(ToggleSwitch), new PropertyMetadata("Pressed", null));

        UIButton m_btn;
        UISprite m_sprite;

        /// <summary>
        /// This field alone decides visibility in measure and arrange; it starts true and is
        /// flipped by Toggle.
        /// </summary>
        bool m_hide;

        /// <summary>
        /// Last arguments of the layout passes; if Toggle runs before the first measure and
        /// arrange, these fields still hold their default values.
        /// </summary>
        LayoutSize m_measureSize;        
        ArrangeRect m_arrangeBounds;

        static ToggleSwitch()
        {
            MarkupLoader.RegisterConverter(new EnumConverter<Orientation>());
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ToggleSwitch), new PropertyMetadata("Switch", null));
        }

        public ToggleSwitch()
        {
            m_hide = true;
        }

        public int Space
        {
            get { return (int)GetValue(ToggleSwitch.SpaceProperty); }
            set { SetValue(ToggleSwitch.SpaceProperty, value); }
        }

        public Orientation GetOrientation()
        {
            return (Orientation)GetValue(ToggleSwitch.OrientationProperty);
        }

        public void SetOrientation(Orientation value)
        {
            SetValue(ToggleSwitch.OrientationProperty, value);
        }

        public bool Hide
        {
            get { return (bool)GetValue(ToggleSwitch.HideProperty); }
            set { SetValue(ToggleSwitch.HideProperty, value); }
        }

        public string NormalState
        {
            get { return (string)GetEffectiveValue(ToggleSwitch.NormalStateProperty); }
            set { SetValue(ToggleSwitch.NormalStateProperty, value); }
        }

        public string HoverState
        {
            get { return (string)GetEffectiveValue(ToggleSwitch.HoverStateProperty); }
            set { SetValue(ToggleSwitch.HoverStateProperty, value); }
        }

        public string PressedState
        {
            get { return (string)GetEffectiveValue(ToggleSwitch.PressedStateProperty); }
            set { SetValue(ToggleSwitch.PressedStateProperty, value); }
        }

        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            // Runs the base generator to completion, reporting one unit of loader work per step,
            // before the button is created.
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            //创建按钮
            m_btn = WidgetFactory.CreateButton("Btn", Atlas);            
            //获得Sprite 
            m_sprite = m_btn.GetComponent<UISprite>();
            //设置三种状态
            m_btn.normalSprite = NormalState;  
            m_btn.hoverSprite = HoverState;
            m_btn.pressedSprite = PressedState;
            //设置基点
            m_sprite.pivot = UIWidget.Pivot.TopLeft;
            //设置布局
            m_sprite.MakePixelPerfect();
            //修复Button初始状态为OnPress的bug
            m_btn.enabled = false;            
            m_btn.enabled = true;
            AddChildGameObject(m_btn.gameObject);
            //按钮回掉方法
            UIEventListener.Get(m_btn.gameObject).onClick = CB;
        }

        public override LayoutSize MeasureOverride(LayoutSize measureSize)
        {
            m_measureSize = measureSize;
            foreach (GuiElement child in EnumerateChildren())
            {
                // Only children whose type is exactly StateButton, not a subclass, get a new
                // measure: the full size when shown and zero when hidden.
                if (child.GetType() == typeof(StateButton))
                {
                    if (m_hide)
                        child.ApplyMeasure(measureSize);
                    else
                        child.ApplyMeasure(new LayoutSize(0,0));
                }
                // Every child then re-measures with its current actual size.
                child.MeasureOverride(new LayoutSize(child.ActualWidth, child.ActualHeight));
            }
			// The desired size is the sprite's size whatever the children are, so m_sprite must
			// already exist, which means DoGenerateGameObjects has to run before this.
			return new LayoutSize(m_sprite.width, m_sprite.height);

        }

        public override void ArrangeOverride(ArrangeRect arrangeBounds)
        {
            m_arrangeBounds = arrangeBounds;

            //摆放switch本身
            if (m_btn != null)
            {
                // The sprite is placed at the top-left of the bounds, which matches the TopLeft
                // pivot set when it was created.
                WidgetFactory.SetWidgetPosition(m_sprite, new Vector2(arrangeBounds.X, arrangeBounds.Y));
                WidgetFactory.SetSize(m_sprite, new Vector2(arrangeBounds.Width, arrangeBounds.Height));
                SetGUIDepth(Depth);
            }

            int arrangeStartx = arrangeBounds.X;
            int arrangeStarty = arrangeBounds.Y;

            // Example: with bounds at X=300, the first horizontal child goes to X=200; with Space
            // 10 and a 50-wide child, the next child starts at 200-(50+10)=140.
            int arrangeOffsetX = arrangeStartx - 100;
            int arrangeOffsetY = arrangeStarty - 100;


            //摆放子元素
            if (m_hide)
            {
                foreach (GuiElement child in EnumerateChildren())
                {
                    child.Visibility = Visibility.Visible;
                    if (GetOrientation() == Orientation.Horizontal)
                    {
                        WidgetFactory.SetPosition(child.GameObject, new Vector2(arrangeOffsetX, arrangeStarty));
                        // Horizontal children step toward smaller X.
                        arrangeOffsetX = arrangeOffsetX - (child.ActualWidth + Space);
                    }
                    else if (GetOrientation() == Orientation.Vertical)
                    {
                        WidgetFactory.SetPosition(child.GameObject, new Vector2(arrangeStartx, arrangeOffsetY));
                        // Vertical children step toward smaller Y by their height plus Space.
                        arrangeOffsetY = arrangeOffsetY - (child.ActualHeight + Space);
                    }
                }
            }
            else
            {
                foreach (GuiElement child in EnumerateChildren())
                {
                    // When hidden, children are only collapsed; their positions are left as they
                    // were.
                    child.Visibility = Visibility.Collapsed;
                }
                DebugLog.LogError("close");
            }
        }
        public void Toggle()
        {
            m_hide = !m_hide;
            // Measure is replayed before arrange so StateButton children take their new size
            // before being placed.
            MeasureOverride(m_measureSize);
            ArrangeOverride(m_arrangeBounds);
        }

        /// <summary>
        /// Click handler; the clicked GameObject is not used.
        /// </summary>
        private void CB(GameObject go)
        {
            Toggle();

        }
    }
}
