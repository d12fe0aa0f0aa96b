/*
 * Holds an ordered list of GuiElement children and gives them a shared container game object.
 * During markup loading it generates its own objects, applies the Background brush, then generates
 * and attaches each child's objects in list order, yielding loader work between steps. The
 * background is a colored texture for a SolidBrush or a sliced sprite for an ImageBrush, and it
 * follows the panel's depth and arranged size. Children added after generation get their objects
 * and OnDisplay right away. Name and type searches walk the children depth first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using global::Dependency;
using global::App.Bindings.Sources;
using App.Layout;
using App.Bindings2;
using App.Brushes;
using ImageBrushes;
using SolidBrushes;
using UiFactories;
using UiMarkup;
using Logging;
using Widgets;

namespace Panels
{
    public class ElementPanel : GuiElement, MarkupContainers.IChildContainer, ElementTree.IChildContainer, ElementPanels.IChildContainer
    {
        public static readonly BindableProperty BackgroundProperty;

        private List<GuiElement> children;
        private UITexture backgroundTexture;
        private UISprite backgroundSprite;

        static ElementPanel()
        {
            BackgroundProperty = BindableProperty.Register("Background", typeof(BrushBase), typeof(ElementPanel), null);
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ElementPanel), new PropertyMetadata("UIPanel", null));
        }

        public ElementPanel()
        {
            children = new List<GuiElement>();
        }

        protected override UnityEngine.GameObject CreateContainerGameObject()
        {
            return base.CreateContainerGameObject();
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            // Each step of the base generator and of every child generator yields one unit of
            // loader work.
            IEnumerator generator = base.DoGenerateGameObjects();
            while (generator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            // The background is applied only after the base generator has run.
            ApplyBackground(Background);

            foreach (GuiElement child in EnumerateChildren())
            {
                generator = child.DoGenerateGameObjects();
                while (generator.MoveNext())
                {
                    yield return MarkupLoader.AddWork(1);
                }

                // A child that produced no game object is logged by its type and still passed on.
                if (child.GameObject == null)
                {
                    DebugLog.LogError(child.GetType());
                }
                AddChildGameObject(child.GameObject);
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            foreach (GuiElement child in EnumerateChildren())
            {
                child.OnDisplay();
            }
        }

        /// <summary>
        /// Destroys any earlier background objects first, so changing the brush replaces rather
        /// than stacks. A null brush leaves no background.
        /// </summary>
        private void ApplyBackground(BrushBase brush)
        {
            if (backgroundTexture != null)
            {
                UnityEngine.Object.Destroy(backgroundTexture.gameObject);
            }
            if (backgroundSprite != null)
            {
                UnityEngine.Object.Destroy(backgroundSprite.gameObject);
            }
            if (brush == null)
            {
                return;
            }

            SolidBrush solidBrush = brush as SolidBrush;
            // SolidBrush is checked first. Brush types that are neither SolidBrush nor ImageBrush
            // produce no background.
            if (solidBrush != null)
            {
                backgroundTexture = WidgetFactory.CreateTexture(solidBrush.Color);
                backgroundTexture.name = "Background";
                AddChildGameObject(backgroundTexture.gameObject, 0f);
                return;
            }

            ImageBrush imageBrush = brush as ImageBrush;
            if (imageBrush != null)
            {
                backgroundSprite = WidgetFactory.CreateSprite("Background");
                backgroundSprite.atlas = WidgetFactory.LoadAtlas(imageBrush.Atlas, backgroundSprite.gameObject);
                backgroundSprite.spriteName = imageBrush.Sprite;
                backgroundSprite.type = UIBasicSprite.Type.Sliced;
                AddChildGameObject(backgroundSprite.gameObject, 0f);
                backgroundSprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Background widgets take the panel's own depth.
        /// </summary>
        protected override void SetGUIDepth(int depth)
        {
            base.SetGUIDepth(depth);
            if (backgroundTexture != null)
            {
                backgroundTexture.depth = depth;
            }
            if (backgroundSprite != null)
            {
                backgroundSprite.depth = depth;
            }
        }

        /// <summary>
        /// The background is sized to the arranged rect, and the sprite is also moved to its
        /// middle. For example, 400x200 puts it at (200, 100).
        /// </summary>
        public override void ArrangeOverride(ArrangeRect finalRect)
        {
            base.ArrangeOverride(finalRect);
            if (backgroundTexture != null)
            {
                WidgetFactory.SetSize(backgroundTexture, new Vector2(finalRect.Width, finalRect.Height));
            }
            if (backgroundSprite != null)
            {
                WidgetFactory.SetSize(backgroundSprite, new Vector2(finalRect.Width, finalRect.Height));
                WidgetFactory.SetWidgetPosition(backgroundSprite, new Vector2(finalRect.Width * 0.5f, finalRect.Height * 0.5f));
            }
        }

        public virtual void AddChild(object child)
        {
            // Null also fails the as-cast and throws.
            GuiElement element = child as GuiElement;
            if (element == null)
            {
                throw new Exception("Only UIElement can added to a panel.");
            }

            element.SetParent(this);
            children.Add(element);
            // Before generation, the child is only recorded and DoGenerateGameObjects builds it
            // later. After generation, it is built, attached and displayed here.
            if (GameObject != null)
            {
                if (element.GameObject == null)
                {
                    element.GenerateGameObjects();
                }
                AddChildGameObject(element.GameObject);
                element.OnDisplay();
            }
        }

        /// <summary>
        /// oldChild must be in the list. Otherwise IndexOf returns -1 and RemoveAt throws, after
        /// oldChild has already been released and newChild reparented.
        /// </summary>
        public void ReplaceChild(GuiElement oldChild, GuiElement newChild)
        {
            oldChild.SetParent(null);
            oldChild.Release();
            int index = children.IndexOf(oldChild);
            newChild.SetParent(this);
            children.RemoveAt(index);
            children.Insert(index, newChild);
            if (GameObject != null)
            {
                if (newChild.GameObject == null)
                {
                    newChild.GenerateGameObjects();
                }
                AddChildGameObject(newChild.GameObject);
                newChild.OnDisplay();
            }
        }

        /// <summary>
        /// Only the list changes; the parent link and any game objects are left as they are.
        /// </summary>
        public void RemoveChild(object child)
        {
            children.Remove(child as GuiElement);
        }

        public void ClearChildren()
        {
            children.Clear();
        }

        /// <summary>
        /// Both return the live list itself, so adding or removing children while enumerating
        /// throws.
        /// </summary>
        public IEnumerable GetChildren()
        {
            return children;
        }

        public IEnumerable<GuiElement> EnumerateChildren()
        {
            return children;
        }

        public BrushBase Background
        {
            get { return (BrushBase)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Before the game object exists, a new Background waits for DoGenerateGameObjects to apply
        /// it.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == BackgroundProperty && GameObject != null)
            {
                ApplyBackground(newValue as BrushBase);
            }
        }

        /// <summary>
        /// Pre-order search: each child's name is checked, then its own subtree, before the next
        /// sibling. The first match wins, and the panel itself is not checked.
        /// </summary>
        public override GuiElement FindChildElement(string name)
        {
            foreach (GuiElement child in children)
            {
                if (child.Name == name)
                {
                    return child;
                }
                GuiElement found = child.FindChildElement(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public override GuiElement FindChildElementByType(Type type)
        {
            foreach (GuiElement child in children)
            {
                // IsAssignableFrom means subclasses and implementers of the type also match.
                if (type.IsAssignableFrom(child.GetType()))
                {
                    return child;
                }
                GuiElement found = child.FindChildElementByType(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
