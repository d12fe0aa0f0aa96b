/*
 * Holds a single child in its Content property and forwards every tree operation to that one
 * child. AddChild stores the child and links it to this control as parent. DoGenerateGameObjects
 * builds the control's own objects before the child's and then attaches the child's GameObject
 * under its own. Measure, arrange, display and the child searches each reach only the content.
 * Content that is not a GuiElement is stored but takes part in none of these steps.
 */
namespace Containers
{
    using App.Layout;
    using Annotations;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using Controls;
    using global::Dependency;
    using System;
    using System.Collections;
    using UiFactories;
    using UiMarkup;
    using UnityEngine;
    using Widgets;

    [RegisteredName("ContentControl")]
    public class ContentControl : ControlElement, MarkupContainers.IChildContainer, ElementTree.IChildContainer
    {
        public static readonly BindableProperty ContentProperty;

        static ContentControl()
        {
            // Content defaults to null, which is how AddChild tells an empty control from a filled
            // one.
            ContentProperty = BindableProperty.Register("Content", typeof(object), typeof(ContentControl), null);
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ContentControl), new PropertyMetadata("ContentControl", null));
        }

        public static void Dummy()
        {
        }

        public object Content
        {
            get
            {
                return this.GetValue(ContentProperty);
            }
            set
            {
                this.SetValue(ContentProperty, value);
            }
        }

        public void AddChild(object child)
        {
            // Content must still be null, so a second non-null child throws; SetParent then sets
            // the child's Depth to this control's Depth plus one.
            if (this.Content != null)
            {
                throw new Exception("ContentControl can only contain one child!");
            }
            this.Content = child;
            GuiElement element = this.Content as GuiElement;
            if (element != null)
            {
                element.SetParent(this);
            }
        }

        public IEnumerable GetChildren()
        {
            // The array always has one entry, even when Content is null or not a GuiElement; the
            // base class loops that walk children skip such entries.
            return new object[] { this.Content };
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            // Each base step (container object, then background) is passed on as one unit of
            // loader work, so the build can be spread out or run at once by GenerateGameObjects.
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            GuiElement childElement = this.Content as GuiElement;
            if (childElement == null)
            {
                yield break;
            }
            baseEnumerator = childElement.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            // This comes after the child's own generation, which is what creates the GameObject
            // being attached here with the default z offset of -1.
            this.AddChildGameObject(childElement.GameObject);
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            GuiElement content = this.Content as GuiElement;
            if (content != null)
            {
                content.OnDisplay();
            }
        }

        public override LayoutSize MeasureOverride(LayoutSize availableSize)
        {
            LayoutSize size2 = new LayoutSize(0, 0);
            GuiElement content = this.Content as GuiElement;
            if (content != null)
            {
                content.ApplyMeasure(availableSize);
                size2 = content.GetMeasuredSize();
            }
            LayoutSize size = base.MeasureOverride(availableSize);
            // Each axis takes the larger of the content's measured size and the control's clamped
            // Width/Height; for example, content of 120x40 with Width 100 and Height 0, offered
            // 200x200, gives 120x40.
            return new LayoutSize(Mathf.Max(size2.Width, size.Width), Mathf.Max(size2.Height, size.Height));
        }

        public override void ArrangeOverride(ArrangeRect bounds)
        {
            base.ArrangeOverride(bounds);
            this.ArrangeContent(bounds);
        }

        public virtual void ArrangeContent(ArrangeRect bounds)
        {
            GuiElement content = this.Content as GuiElement;
            if (content != null)
            {
                // The content is arranged here without ApplyArrange, so its visibility is not
                // checked; it is placed at the local origin because its GameObject hangs under
                // this control's.
                WidgetFactory.SetActiveInverse(content.GameObject, false);
                bounds.X = 0;
                bounds.Y = 0;
                content.ArrangeOverride(bounds);
            }
        }

        public override GuiElement FindChildElement(string name)
        {
            GuiElement content = this.Content as GuiElement;
            if (content != null)
            {
                if (content.Name == name)
                {
                    return content;
                }
                return content.FindChildElement(name);
            }
            return null;
        }

        public override GuiElement FindChildElementByType(Type type)
        {
            GuiElement content = this.Content as GuiElement;
            if (content != null)
            {
                // Only the exact runtime type matches here, while the base search also accepts
                // subclasses.
                if (content.GetType() == type)
                {
                    return content;
                }
                return content.FindChildElementByType(type);
            }
            return null;
        }
    }
}
