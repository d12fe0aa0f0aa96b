/*
 * A control that builds its visual content from its Template. After the base control's game
 * objects are generated, it builds the template's first child as one content element and calls the
 * OnTemplateLoaded hook. It then generates the content's game objects and parents them under its
 * own. Last, it attaches a DestroyNotifier whose callback runs OnDestroy, which disposes a locally
 * set DataContext that implements IDisposable. Measuring, arranging, display, child lookup and
 * depth are passed on to the content element once it exists.
 */
using UnityEngine;
using System;
using System.Collections;
namespace CustomControls
{
    [Annotations.RegisteredName("UserControl")] 
    public class CustomUserControl : Controls.ControlElement, UiMarkup.IWindowTarget, ElementTree.IChildContainer
    {
        private Widgets.GuiElement content = null; 


        /// <summary> 绑定Template资源文件名 </summary>
        static CustomUserControl()
        {
            // Sets the class metadata name "UserControl" for this type. Subclasses such as MailBar
            // set their own.
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(CustomUserControl), new global::App.Bindings.Sources.PropertyMetadata("UserControl", null));
        }

        #region implement of interface Widgets.GuiElement
        /// <summary>
        /// 生成控件的主要游戏对象
        /// </summary>
        /// <returns></returns>
        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                // Reports one unit of loader work for each step of the base generation instead of
                // passing on the base enumerator's own values.
                yield return UiMarkup.MarkupLoader.AddWork(1);
            }

            // 模板是否存在
            var templ = Template;
            if (templ != null)
            {
                // Only the template's first child becomes content; any further children are not
                // built.
                content = UiMarkup.MarkupLoader.BuildElement(templ.Template.GetChildren()[0],  this) ;
                // Runs after content is built but before its game objects exist, so an override
                // can look up elements but not their game objects.
                OnTemplateLoaded();
                content.GenerateGameObjects();
                AddChildGameObject(content.GameObject);
            }

            yield return UiMarkup.MarkupLoader.AddWork(1);
             // Added after generation whether or not a template existed, so OnDestroy still runs
             // for a control without content.
             var t = GameObject.AddComponent<x.Game.MonoBehavior.DestroyNotifier>();
             t.m_callback = NotifyDestroyed; // 回调
        }

        public IEnumerable GetChildren()
        {
            // Returns a one-element array even while content is null.
            return new[] { content };
        }

        // DestroyNotifier里调用
        protected virtual void OnDestroy()
        {
            // Only a DataContext set directly on this element is disposed. One that was not set
            // locally is left alone.
            if (HasLocalValue(Widgets.GuiElement.DataContextProperty))
            {
                var disposable = DataContext as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// ui布局生成.
        /// </summary>
        public virtual void OnTemplateLoaded()
		{
		}

        /// <summary>
        /// Measures the override.
        /// </summary>
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize size)
		{
			// Without content the base measurement is used; with it, this control takes the
			// content's measured size.
			if (content != null)
			{
				content.ApplyMeasure(size);
				return content.GetMeasuredSize();
			}
			else
			{
				return base.MeasureOverride(size);
			}
		}

		/// <summary>
		/// Arranges the override.
		/// </summary>
		public override void ArrangeOverride(App.Layout.ArrangeRect rect)
		{
			base.ArrangeOverride(rect);
			if (content != null)
			{
				// Content gets the same size with X and Y reset to 0.
				App.Layout.ArrangeRect arg = rect;
				arg.X = 0;
				arg.Y = 0;
				content.ArrangeOverride(arg);
			}
		}

		/// <summary>
		/// Called when [display].
		/// </summary>
		public override void OnDisplay()
		{
			base.OnDisplay();
			if (content != null)
			{
				content.OnDisplay();
			}
		}

		/// <summary>
		/// 查找Child元素.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>GuiElement.</returns>
		public override Widgets.GuiElement FindChildElement(string name)
		{
			// Checks the content element itself by name before searching inside it. Returns null
			// when no content was built.
			Widgets.GuiElement val  = content   ;
			if (val != null)
			{
				if (val.Name == name)
				{
					return val;
				}
				else
				{
					return val.FindChildElement(name);
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the type of the child element by.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>GuiElement.</returns>
		public override Widgets.GuiElement FindChildElementByType(Type type)
		{
			Widgets.GuiElement val = content   ;
			if (val != null)
			{
				if (val.GetType() == type)
				{
					return val;
				}
				else
				{
					return val.FindChildElementByType(type);
				}
			}
			return null;
		}

		/// <summary>
		/// 设置深度值
		/// </summary>
		protected override void SetGUIDepth(int depth)
		{
			base.SetGUIDepth(depth);
			if (content  != null)
			{
				// Content sits 20 depth units above this control, e.g. depth 5 puts content at 25.
				content .Depth = depth + 20;
			}
		}

        private void NotifyDestroyed ( )
        {
            OnDestroy ( ) ; 
        }
	}
}
