/*
 * Icon button whose template parts are found in OnTemplateLoaded, after which the bound Sprite,
 * HaveTip and HaveEffect values drive those parts. HaveEffect becoming true creates an effect
 * object, shows the New marker and starts a bobbing pulse task. A click plays a sound, raises
 * ClickEvent and removes that effect again. OnDestroy stops the pulse task so it does not run past
 * the control. The unlock state is not stored here; it is read from the local player state through
 * UnlockType.
 */
using System;
using System.Collections;
using App.Layout;
using TaskRuntime;
using Annotations;
using App.Bindings2;
using App.Converters.Enum;
using App.Eventing;
using global::App.Bindings.Sources;
using Controls;
using CustomControls;
using global::Dependency;
using GameDefinitions;
using Ui.Sprites;
using UiFactories;
using UiMarkup;
using UnityEngine;
using Visibility = App2.GuiCore.Visibility;

namespace App.Controls
{
	[RegisteredName("DockButton")]
	public class DockButton : CustomUserControl
	{
		public static readonly BindableProperty SpriteProperty;
		
		public static readonly BindableProperty PressedSpriteProperty;
		
		public static readonly BindableProperty ButtonWidthProperty;
		
		public static readonly BindableProperty ButtonHeightProperty;
		
		public static readonly EventRegistration ClickEvent;
		
		public static readonly BindableProperty UnlockTypeProperty;
		
		public static readonly BindableProperty HaveTipProperty;
		
		public static readonly BindableProperty HaveEffectProperty;
		
		private SpriteWidget iconSprite;
		
		private SpriteWidget tipSprite;
		
		private SpriteWidget newSprite;
		
		/// <summary>
		/// Set by ShowEffect and cleared by OnClick; a non-null value blocks a second effect.
		/// </summary>
		private GameObject effectObject;
		
		/// <summary>
		/// Handle of the endless PulseAnimation task, which ends only through StopTask.
		/// </summary>
		private TaskHandle pulseTask;
		
		public static void Dummy()
		{
		}
		
		static DockButton()
		{
			SpriteProperty = BindableProperty.Register("Sprite", typeof(string), typeof(DockButton), new PropertyMetadata(null));
			PressedSpriteProperty = BindableProperty.Register("PressedSprite", typeof(string), typeof(DockButton), new PropertyMetadata(null));
			ButtonWidthProperty = BindableProperty.Register("ButtonWidth", typeof(int), typeof(DockButton), new PropertyMetadata(0));
			ButtonHeightProperty = BindableProperty.Register("ButtonHeight", typeof(int), typeof(DockButton), new PropertyMetadata(0));
			ClickEvent = EventRegistration.RegisterEvent("Click", typeof(ClickEventArgs), typeof(DockButton));
			UnlockTypeProperty = BindableProperty.Register("UnlockType", typeof(GameConstants2.FunctionUnlockType), typeof(DockButton), new PropertyMetadata(GameConstants2.FunctionUnlockType.FUNCTION_NONE));
			HaveTipProperty = BindableProperty.Register("HaveTip", typeof(Visibility), typeof(DockButton), new PropertyMetadata(Visibility.Hidden));
			HaveEffectProperty = BindableProperty.Register("HaveEffect", typeof(bool), typeof(DockButton), new PropertyMetadata(false));
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(DockButton), new PropertyMetadata("DockButton", null));
			// Gives every DockButton the Template_DockButton template, loaded through
			// ControlElement.LoadTemplate; OnTemplateLoaded expects that template to contain
			// elements named s1, Tip and New, plus a StateButton.
			ControlElement.TemplateProperty.SetTypeMetadata(typeof(DockButton), new PropertyMetadata("Template_DockButton", null, new Func<object, object>(ControlElement.LoadTemplate)));
			MarkupLoader.RegisterConverter(new EnumConverter<GameConstants2.FunctionUnlockType>());
		}
		
		public override void OnTemplateLoaded()
		{
			base.OnTemplateLoaded();
			// These casts give null if a named part is missing or has another type, and the
			// following line then throws.
			iconSprite = FindChildElement("s1") as SpriteWidget;
			iconSprite.SpriteName = Sprite;
			StateButton button = FindChildElementByType<StateButton>();
			// Clears the StateButton's own click sound; OnClick plays a sound of its own.
			button.ClickSound = "";
			tipSprite = FindChildElement("Tip") as SpriteWidget;
			tipSprite.Visibility = HaveTip;
			newSprite = FindChildElement("New") as SpriteWidget;
			// Starts the effect object and pulse if HaveEffect was already true; otherwise hides
			// the marker.
			if (HaveEffect)
			{
				ShowEffect();
			}
			else
			{
				newSprite.Visibility = Visibility.Hidden;
			}
		}
		
		public override void ArrangeOverride(ArrangeRect finalRect)
		{
			base.ArrangeOverride(finalRect);
		}
		
		public string Sprite
		{
			get
			{
				return (string)GetValue(SpriteProperty);
			}
			set
			{
				SetValue(SpriteProperty, value);
			}
		}
		
		public string PressedSprite
		{
			get
			{
				return (string)GetValue(PressedSpriteProperty);
			}
			set
			{
				SetValue(PressedSpriteProperty, value);
			}
		}
		
		public Visibility HaveTip
		{
			get
			{
				return (Visibility)GetValue(HaveTipProperty);
			}
			set
			{
				SetValue(HaveTipProperty, value);
			}
		}
		
		public bool HaveEffect
		{
			get
			{
				return (bool)GetValue(HaveEffectProperty);
			}
			set
			{
				SetValue(HaveEffectProperty, value);
			}
		}
		
		/// <summary>
		/// ButtonWidth and ButtonHeight have no setters here; their values come only through the
		/// registered properties, and both default to 0.
		/// </summary>
		public int ButtonWidth
		{
			get
			{
				return (int)GetValue(ButtonWidthProperty);
			}
		}
		
		public int ButtonHeight
		{
			get
			{
				return (int)GetValue(ButtonHeightProperty);
			}
		}
		
		public GameConstants2.FunctionUnlockType UnlockType
		{
			get
			{
				return (GameConstants2.FunctionUnlockType)GetValue(UnlockTypeProperty);
			}
			set
			{
				SetValue(UnlockTypeProperty, value);
			}
		}
		
		private void OnPressed(StateButton btn, bool pressed)
		{
			// Releasing restores Sprite as it is at that moment, not the name that was shown
			// before the press.
			iconSprite.SpriteName = (pressed ? PressedSprite : Sprite);
		}
		
		private void OnClick(StateButton btn)
		{
			GameGlobals.GetInstance().GetInteractionManager().PlaySoundEffect("button02", GameGlobals.GetMainPlayer().GetPosition());
			// Listeners receive this control as the only argument.
			RaiseEvent(ClickEvent, new object[] { this });
			// A click removes the effect, the New marker and the pulse only when an effect is
			// showing.
			if (effectObject != null)
			{
				UnityEngine.Object.Destroy(effectObject);
				effectObject = null;
				newSprite.Visibility = Visibility.Hidden;
				if (pulseTask != null)
				{
					GameGlobals.GetInstance().TaskManager.StopTask(pulseTask, null);
				}
			}
		}
		
		public bool IsFunctionUnlocked()
		{
			// Queries the player state on every call, using UnlockType, which defaults to
			// FUNCTION_NONE.
			return GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(UnlockType);
		}
		
		protected override void OnPropertyChanged(BindableProperty p, object o, object n)
		{
			base.OnPropertyChanged(p, o, n);
			if (p == HaveTipProperty)
			{
				// Assumes OnTemplateLoaded has run, since tipSprite is assigned there.
				tipSprite.Visibility = HaveTip;
				return;
			}
			if (p == HaveEffectProperty)
			{
				// Only a change to true acts here; setting it to false leaves any effect and pulse
				// running until a click.
				if ((bool)n)
				{
					ShowEffect();
				}
			}
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (pulseTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(pulseTask, null);
			}
		}
		
		private void ShowEffect()
		{
			// Guards against a second effect while one is still showing, and waits for the template.
			if (effectObject == null && newSprite != null)
			{
				// The effect is created with this control and a fixed offset of 60 by 71.
				effectObject = WidgetFactory.CreateEffect("Comm/Comm_MainUI02", this, new Vector2(60f, 71f));
				newSprite.Visibility = Visibility.Visible;
				if (pulseTask == null)
				{
					pulseTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(PulseAnimation(newSprite.GameObject), 0u);
				}
			}
		}
		
		private IEnumerator PulseAnimation(GameObject go)
		{
			// The start position is captured once, so every cycle bobs around the same base.
			Vector3 startPosition = go.transform.localPosition;
			float startY = startPosition.y;
			float peakHeight = 10f;
			float offsetY = 0f;
			float speed = 20f;
			while (true)
			{
				// Rises at 20 units per second until just past 10, then falls until just below 0.
				// At 60 fps each frame moves about 0.33, so one full cycle takes about a second,
				// and it loops until the task is stopped.
				while (offsetY <= peakHeight)
				{
					offsetY += Time.deltaTime * speed;
					go.transform.localPosition = new Vector3(startPosition.x, startY + offsetY, startPosition.z);
					yield return null;
				}
				while (offsetY >= 0f)
				{
					offsetY -= Time.deltaTime * speed;
					go.transform.localPosition = new Vector3(startPosition.x, startY + offsetY, startPosition.z);
					yield return null;
				}
				// Holds one frame at the bottom before the next rise.
				yield return null;
			}
		}
	}
}
