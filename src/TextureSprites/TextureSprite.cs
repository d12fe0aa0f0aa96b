/*
 * Shows a texture in a UITexture created under the element's game object, chosen by the
 * TextureName property. The name is applied when the element is displayed, and again on each
 * property change once the game object exists. Names starting with "http" load through a coroutine
 * task, names starting with "Comm/" come straight from the resource manager, and any other
 * non-empty name is looked up under "GUITextures/". After each change the picture is made pixel
 * perfect and the parent's arrangement is invalidated.
 */
using System.Collections;
using UnityEngine;
using Annotations;
using Controls;
using Widgets;
using App.Bindings2;
using App.Assets;
using UiFactories;
using UiMarkup;
using global::App.Bindings.Sources;
using global::Dependency;
using TaskRuntime;
using App.Layout;

namespace TextureSprites
{	
	[RegisteredName("TextureSprite")]
	public class TextureSprite : ControlElement
	{
		#region Dependency Properties
		
		public static readonly BindableProperty TextureNameProperty = BindableProperty.Register("TextureName", typeof(string), typeof(TextureSprite), new PropertyMetadata("", null));

        static TextureSprite()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TextureSprite), new PropertyMetadata("TextureSprite"));
        }

        public string TextureName
        {
			get { return (string)GetValue(TextureNameProperty); }
			set { SetValue(TextureNameProperty, value); }
        }

        #endregion

        /// <summary>
        /// Handle of the running web load; SetTexture stops it before it applies any new name.
        /// </summary>
        TaskHandle m_ctrl;
		UITexture m_picBox;
		
		public override System.Collections.IEnumerator DoGenerateGameObjects ()
		{
			IEnumerator inner = base.DoGenerateGameObjects();
			while (inner.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			m_picBox = WidgetFactory.CreateTextureWithMaterial(Name, GameObject);
		}
		
		public override void OnDisplay ()
		{
			base.OnDisplay ();
			SetTexture(TextureName);
		}
		
		public override LayoutSize MeasureOverride (LayoutSize measureSize)
        {
			var desiredSize = new LayoutSize(Width, Height);
			// A width or height that was not set explicitly falls back to the picture's size, and
			// both are then clamped to the offered size; for example, a 256x128 picture offered
			// 200x200 gives 200x128.
			if (!HasSet(GuiElement.WidthProperty)) desiredSize.Width = m_picBox.width;
			if (!HasSet(GuiElement.HeightProperty)) desiredSize.Height = m_picBox.height;
            
			if (desiredSize.Width > measureSize.Width) desiredSize.Width = measureSize.Width;
			if (desiredSize.Height > measureSize.Height) desiredSize.Height = measureSize.Height;
			
			return desiredSize;
        }

		IEnumerator ChangeTexture(string name)
		{
			TaskHandle request = ResourceManager.GetInstance().LoadWebTexture(name);
			while (!request.IsDone())
			{
				yield return null;
			}
			
			// If the game object is gone when the download finishes, the result is not applied.
			if (GameObject != null)
			{
				m_picBox.mainTexture = request.GetResult() as Texture;
				m_picBox.MakePixelPerfect();
				GetRearrangeParent().InvalidateArrange();
			}
		}
		
		void SetTexture(string url)
		{
			Texture tx = null;
			// Stops a download that is still running, so its late result cannot overwrite the
			// texture chosen here.
			if (m_ctrl != null) TaskManager.Instance().StopTask(m_ctrl, null);
			m_ctrl = null;
			if (!string.IsNullOrEmpty(url))
            {
    			if(url.StartsWith("http"))
    			{
                    m_ctrl = TaskManager.Instance().StartCoroutine(ChangeTexture(url), 0);
                    // Returns early because the coroutine applies the texture and invalidates
                    // layout itself.
                    return;
    			}
    			if(url.StartsWith("Comm/"))
    			{
    				tx = ResourceManager.GetInstance().Get<Texture>(url);
    			}
    			else
    			{
    				string path = "GUITextures/"+url;
    				tx = ResourceManager.GetInstance().GetTexture(path,m_picBox.gameObject);
    			}
            }
			
			// A null or empty name clears the texture.
			m_picBox.mainTexture = tx;
			m_picBox.MakePixelPerfect();
			GetRearrangeParent().InvalidateArrange();
		}
		
		public override void ArrangeOverride (ArrangeRect arrangeBounds)
        {
			base.ArrangeOverride (arrangeBounds);

			if (m_picBox != null)
			{
				WidgetFactory.SetSize(m_picBox, new Vector2(arrangeBounds.Width,arrangeBounds.Height));
				// The picture is centered in the bounds: X 100 with Width 50 gives 125.
				WidgetFactory.SetWidgetPosition(m_picBox, new Vector2(arrangeBounds.X + arrangeBounds.Width * 0.5f,arrangeBounds.Y + arrangeBounds.Height * 0.5f));
			}
        }
		
		protected override void SetGUIDepth(int value)
		{
			base.SetGUIDepth(value);
            if (m_picBox != null)
			{
				// The texture draws one depth above the element's own depth.
				m_picBox.depth = value+1;
            }
		}
		
		protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
        {
			base.OnPropertyChanged(p, oldValue, newValue);
			
			// Changes made before the game object exists are picked up later by OnDisplay.
			if (GameObject != null && p == TextureNameProperty)
			{
				SetTexture((string)newValue);
            }
        }
    }
}
