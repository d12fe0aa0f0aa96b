/*
 * Builds a clickable NGUI button from bindable state sprite names, optional label text and an
 * optional data template, and forwards clicks and presses as registered events.
 * DoGenerateGameObjects creates the widgets once: the template root and its content presenter, the
 * UIButton with its background sprite, and a label when there is text; a found presenter becomes
 * the parent of button and label. naturalSize holds the background's pixel-perfect size for
 * MeasureOverride, while ArrangeOverride sizes the background and centers the label in the content
 * rect. Once GameObject exists, property changes update the live widgets directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Controls
{
	[global::Annotations.RegisteredNameAttribute ( "Button" )]
	public class StateButton : global::Controls.ControlElement
	{
		public static readonly global::App.Bindings2.BindableProperty NormalStateProperty;
		
		public static readonly global::App.Bindings2.BindableProperty HoverStateProperty;
		
		public static readonly global::App.Bindings2.BindableProperty PressedStateProperty;
		
		public static readonly global::App.Bindings2.BindableProperty DisabledStateProperty;
		
		public static readonly global::App.Bindings2.BindableProperty FontProperty;
		
		public static readonly global::App.Bindings2.BindableProperty TextProperty;
		
		public static readonly global::App.Bindings2.BindableProperty NormalColorProperty;
		
		public static readonly global::App.Bindings2.BindableProperty DisabledColorProperty;
		
		public static readonly global::App.Bindings2.BindableProperty LineWidthProperty;
		
		public static readonly global::App.Bindings2.BindableProperty ClickSoundProperty;
		
		public static readonly global::App.Bindings2.BindableProperty FontSizeProperty;
		
		public static readonly global::App.Eventing.EventRegistration ClickEvent;
		
		public static readonly global::App.Eventing.EventRegistration PressedEvent;
		
		/// <summary>
		/// Either this button or, when a template is set, the element built from it;
		/// ArrangeOverride compares it with this to decide whether a separate tree must be
		/// arranged.
		/// </summary>
		private global::Widgets.GuiElement rootElement;
		
		/// <summary>
		/// First ContentPresenter in the template tree; when present, button and label attach to it
		/// and use its arranged rect as their area.
		/// </summary>
		private global::App.Presenters.ContentPresenter contentPresenter;
		
		private global::UIButton button;
		
		private global::UISprite backgroundSprite;
		
		private global::UILabel label;
		
		/// <summary>
		/// Pixel-perfect size of the background sprite, refreshed whenever the atlas or a state
		/// sprite changes; MeasureOverride uses it for zero Width or Height, and ArrangeOverride
		/// compares it with the actual size to choose sliced drawing.
		/// </summary>
		private global::App.Layout.LayoutSize naturalSize;
		
		/// <summary>
		/// Last rect passed to ArrangeOverride, used as the content rect when there is no content
		/// presenter.
		/// </summary>
		private global::App.Layout.ArrangeRect arrangedRect;
		
		public static void Dummy ()
		{
		}


		/// <summary>
		/// Registers the state sprite names with empty defaults, the two color names, line width 0,
		/// the click sound, font size 16 and the Click and Pressed events; Font and Text are shared
		/// with Label2 through AddOwner instead of being registered anew.
		/// </summary>
		static StateButton ()
		{
			NormalStateProperty = global::App.Bindings2.BindableProperty.Register ( "NormalState", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "", null ) );
			HoverStateProperty = global::App.Bindings2.BindableProperty.Register ( "HoverState", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "", null ) );
			PressedStateProperty = global::App.Bindings2.BindableProperty.Register ( "PressedState", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "", null ) );
			DisabledStateProperty = global::App.Bindings2.BindableProperty.Register ( "DisabledState", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "", null ) );
			FontProperty = global::App.Ui.Labels.Label2.FontProperty.AddOwner ( typeof ( global::Controls.StateButton ) );
			TextProperty = global::App.Ui.Labels.Label2.TextProperty.AddOwner ( typeof ( global::Controls.StateButton ) );
			NormalColorProperty = global::App.Bindings2.BindableProperty.Register ( "NormalColor", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "c1", null ) );
			DisabledColorProperty = global::App.Bindings2.BindableProperty.Register ( "DisabledColor", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "c10", null ) );
			LineWidthProperty = global::App.Bindings2.BindableProperty.Register ( "LineWidth", typeof ( int ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( 0, null ) );
			ClickSoundProperty = global::App.Bindings2.BindableProperty.Register ( "ClickSound", typeof ( string ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "button01", null ) );
			FontSizeProperty = global::App.Bindings2.BindableProperty.Register ( "FontSize", typeof ( int ), typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( 16, null ) );
			ClickEvent = global::App.Eventing.EventRegistration.RegisterEvent ( "Click", typeof ( global::Controls.StateButtonClickHandler ), typeof ( global::Controls.StateButton ) );
			PressedEvent = global::App.Eventing.EventRegistration.RegisterEvent ( "Pressed", typeof ( global::Controls.StateButtonPressedHandler ), typeof ( global::Controls.StateButton ) );
			global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata ( typeof ( global::Controls.StateButton ), new global::App.Bindings.Sources.PropertyMetadata ( "Button", null ) );
		}


		/// <summary>
		/// Handlers are stored in the element's event registry under ClickEvent, which OnClick
		/// raises with the button as the only argument.
		/// </summary>
		public event global::Controls.StateButtonClickHandler Clicked
		{
			add
			{
				AddEventHandler ( ClickEvent, value );
			}
			remove
			{
				RemoveEventHandler ( ClickEvent, value );
			}
		}


		public string NormalState
		{
			get
			{
				return (string)GetEffectiveValue ( NormalStateProperty );
			}
			set
			{
				SetValue ( NormalStateProperty, value );
			}
		}


		public string HoverState
		{
			get
			{
				return (string)GetEffectiveValue ( HoverStateProperty );
			}
			set
			{
				SetValue ( HoverStateProperty, value );
			}
		}


		public string PressedState
		{
			get
			{
				return (string)GetEffectiveValue ( PressedStateProperty );
			}
			set
			{
				SetValue ( PressedStateProperty, value );
			}
		}


		public string DisabledState
		{
			get
			{
				return (string)GetEffectiveValue ( DisabledStateProperty );
			}
			set
			{
				SetValue ( DisabledStateProperty, value );
			}
		}


		public string NormalColor
		{
			get
			{
				return (string)GetValue ( NormalColorProperty );
			}
			set
			{
				SetValue ( NormalColorProperty, value );
			}
		}


		public string Font
		{
			get
			{
				return (string)GetEffectiveValue ( FontProperty );
			}
			set
			{
				SetValue ( FontProperty, value );
			}
		}


		public string Text
		{
			get
			{
				return (string)GetValue ( TextProperty );
			}
			set
			{
				SetValue ( TextProperty, value );
			}
		}


		public int LineWidth
		{
			get
			{
				return (int)GetEffectiveValue ( LineWidthProperty );
			}
			set
			{
				SetValue ( LineWidthProperty, value );
			}
		}


		public string ClickSound
		{
			get
			{
				return (string)GetValue ( ClickSoundProperty );
			}
			set
			{
				SetValue ( ClickSoundProperty, value );
			}
		}


		public int FontSize
		{
			get
			{
				return (int)GetValue ( FontSizeProperty );
			}
			set
			{
				SetValue ( FontSizeProperty, value );
			}
		}


		/// <summary>
		/// Every base step is consumed and reported as one unit of work before any of this button's
		/// own widgets are built.
		/// </summary>
		public override global::System.Collections.IEnumerator DoGenerateGameObjects ()
		{
			var baseSteps = base.DoGenerateGameObjects();
			while ( baseSteps.MoveNext() )
			{
				yield return global::UiMarkup.MarkupLoader.AddWork ( 1 );
			}
			rootElement = this;
			global::App.Templates.DataTemplate template = Template;
			if ( template != null )
			{
				// Only the template's first child is built, with this button as owner; its
				// GameObject is generated at once and parented here.
				rootElement = global::UiMarkup.MarkupLoader.BuildElement ( template.Template.GetChildren() [ 0 ], this );
				rootElement.GenerateGameObjects();
				AddChildGameObject ( rootElement.GameObject );
				contentPresenter = rootElement.FindChildElementByType ( typeof ( global::App.Presenters.ContentPresenter ) ) as global::App.Presenters.ContentPresenter;
			}
			button = global::UiFactories.WidgetFactory.CreateButton ( "Btn", Atlas );
			// The background is the UISprite component on the object CreateButton returns, so the
			// state sprite names below pick which sprite it shows.
			backgroundSprite = button.GetComponent<UISprite>();
			button.normalSprite = NormalState;
			// Missing normal, pressed and disabled sprites fall back to "empty", while a missing
			// hover sprite reuses the normal one; e.g. NormalState "btn" with no HoverState gives
			// hover "btn" and pressed "empty".
			if ( string.IsNullOrEmpty ( button.normalSprite ) )
			{
				button.normalSprite = "empty";
			}
			button.hoverSprite = HoverState;
			if ( string.IsNullOrEmpty ( button.hoverSprite ) )
			{
				button.hoverSprite = button.normalSprite;
			}
			button.pressedSprite = PressedState;
			if ( string.IsNullOrEmpty ( button.pressedSprite ) )
			{
				button.pressedSprite = "empty";
			}
			button.disabledSprite = DisabledState;
			if ( string.IsNullOrEmpty ( button.disabledSprite ) )
			{
				button.disabledSprite = "empty";
			}
			backgroundSprite.pivot = global::UIWidget.Pivot.TopLeft;
			// Disabling and re-enabling the component makes Unity run its OnDisable and OnEnable
			// again, now with the sprite names set.
			button.enabled = false;
			button.enabled = true;
			// Only Enabled is applied here; the lock state is combined in later by OnDisplay,
			// TriggerLock and TriggerUnlock.
			button.isEnabled = Enabled;
			var parentElement = (global::Widgets.GuiElement)this;
			if ( contentPresenter != null )
			{
				parentElement = contentPresenter;
			}
			global::UiFactories.WidgetFactory.AttachWithOffset ( button.gameObject, parentElement.GameObject, new global::UnityEngine.Vector3 ( 0F, 0F, -1F ) );
			backgroundSprite.MakePixelPerfect();
			// Taken right after MakePixelPerfect, so it is the sprite's native size, before layout
			// stretches it.
			naturalSize.Width = backgroundSprite.width;
			naturalSize.Height = backgroundSprite.height;
			var labelText = Text;
			if ( !string.IsNullOrEmpty ( labelText ) )
			{
				label = global::UiFactories.WidgetFactory.CreateLabel ( "text", Font );
				// Only sizes above 16 override the label's font size; e.g. FontSize 12 leaves the
				// size CreateLabel gave it.
				if ( FontSize > 16 )
				{
					label.fontSize = FontSize;
				}
				global::UiFactories.WidgetFactory.AttachWithOffset ( label.gameObject, parentElement.GameObject, new global::UnityEngine.Vector3 ( 0F, 0F, -1F ) );
				label.MakePixelPerfect();
				// The text is prefixed with the palette's white color string.
				label.text = global::App.Text2.ColorPalette.WhiteColor + labelText;
				label.pivot = global::UIWidget.Pivot.Center;
				label.effectStyle = global::UILabel.Effect.Outline;
				SetLineWidth ( LineWidth );
			}
			// Assignment replaces any onClick or onPress delegate already on the listener instead
			// of adding to it.
			global::UIEventListener.Get ( button.gameObject ).onClick = new global::UIEventListener.VoidDelegate ( HandleClick );
			global::UIEventListener.Get ( button.gameObject ).onPress = new global::UIEventListener.BoolDelegate ( HandlePress );
		}


		/// <summary>
		/// The button reacts to input only when the element is enabled and not locked.
		/// </summary>
		public override void OnDisplay ()
		{
			base.OnDisplay();
			button.isEnabled = Enabled && !IsLocked;
		}


		/// <summary>
		/// A width of 0 leaves the label untouched; any other width fixes the label width and turns
		/// on ResizeFreely overflow and multi-line text.
		/// </summary>
		private void SetLineWidth ( int width )
		{
			if ( width == 0 )
			{
				return;
			}
			if ( label != null )
			{
				label.width = width;
				if ( width != 0 )
				{
					label.overflowMethod = global::UILabel.Overflow.ResizeFreely;
					label.multiLine = true;
				}
			}
		}


		/// <summary>
		/// Recomputes the widget's enabled flag from the new lock state, so a lock turns the button
		/// off.
		/// </summary>
		protected override void TriggerLock ()
		{
			base.TriggerLock();
			button.isEnabled = !IsLocked && Enabled;
		}


		protected override void TriggerUnlock ()
		{
			base.TriggerUnlock();
			if ( button == null )
			{
				return;
			}
			button.isEnabled = !IsLocked && Enabled;
		}


		/// <summary>
		/// A disabled button returns at once, with no sound, event or lock. Otherwise the sound
		/// plays at the main player's position, then Click handlers run, and only after them is the
		/// lock triggered when UILock is non-empty.
		/// </summary>
		protected virtual void OnClick ()
		{
			if ( !Enabled )
			{
				return;
			}
			var sound = ClickSound;
			
			if ( !string.IsNullOrEmpty ( sound ) )
			{
				global::App.GameGlobals.GetInstance().GetInteractionManager().PlaySoundEffect ( sound, global::App.GameGlobals.GetMainPlayer().GetPosition() );
			}
			RaiseEvent(ClickEvent, new object[]{this});
			
			if ( !string.IsNullOrEmpty ( UILock ) )
			{
				TriggerLock();
			}
		}


		protected virtual void OnHover ( bool isOver )
		{
		}


		/// <summary>
		/// Raised on both press and release, with isPressed telling which.
		/// </summary>
		protected virtual void OnPressed ( bool isPressed )
		{
			RaiseEvent(PressedEvent, new object[]{this, isPressed});
		}


		/// <summary>
		/// A Width or Height of 0 counts as unset and takes the natural size, then both are capped
		/// by the available size; e.g. Width 0, Height 40, natural 120x30 and 100x100 available
		/// give 100x40.
		/// </summary>
		public override global::App.Layout.LayoutSize MeasureOverride ( global::App.Layout.LayoutSize availableSize )
		{
			var size = new global::App.Layout.LayoutSize ( Width, Height );
			if ( size.Width == 0 )
			{
				size.Width = naturalSize.Width;
			}
			if ( size.Height == 0 )
			{
				size.Height = naturalSize.Height;
			}
			if ( size.Width > availableSize.Width )
			{
				size.Width = availableSize.Width;
			}
			if ( size.Height > availableSize.Height )
			{
				size.Height = availableSize.Height;
			}
			return size;
		}


		public override void ArrangeOverride ( global::App.Layout.ArrangeRect finalRect )
		{
			base.ArrangeOverride ( finalRect );
			arrangedRect = finalRect;
			// The template root is measured to the full size and arranged at (0, 0), because its
			// position is relative to this button rather than to this button's parent.
			if ( rootElement != this )
			{
				rootElement.ApplyMeasure ( finalRect.Size() );
				var childRect = finalRect;
				childRect.X = 0;
				childRect.Y = 0;
				rootElement.ArrangeOverride ( childRect );
			}
			if ( button != null )
			{
				// Once the arranged size differs from the natural size the background switches to
				// Sliced, and nothing here sets it back.
				if ( naturalSize.Width != ActualWidth || naturalSize.Height != ActualHeight )
				{
					backgroundSprite.type = global::UISprite.Type.Sliced;
				}
				var contentRect = arrangedRect;
				if ( contentPresenter != null )
				{
					contentRect = contentPresenter.GetArrangeRect();
				}
				// With the top-left pivot set during generation, placing the background at the
				// origin makes it cover the content rect from its corner.
				global::UiFactories.WidgetFactory.SetWidgetPosition ( backgroundSprite, UnityEngine.Vector2.zero );
				global::UiFactories.WidgetFactory.SetSize ( backgroundSprite, new UnityEngine.Vector2 ( contentRect.Width, contentRect.Height ) );
				if ( label != null )
				{
					// The centered label sits at half the content size, e.g. (60, 15) in a 120x30
					// rect.
					var labelPosition = new global::UnityEngine.Vector2 ( contentRect.Width / 2, contentRect.Height / 2 );
					global::UiFactories.WidgetFactory.SetWidgetPosition ( label, labelPosition );
				}
				SetGUIDepth ( Depth );
			}
		}


		/// <summary>
		/// Before generation only stored values change, and DoGenerateGameObjects reads them.
		/// Afterwards, Text updates or creates the label and then rearranges; Enabled is combined
		/// with the lock; Atlas and state sprite changes refresh naturalSize and invalidate the
		/// arrange of GetRearrangeParent, since the measured size can change.
		/// </summary>
		protected override void OnPropertyChanged ( global::App.Bindings2.BindableProperty property, object oldValue, object newValue )
		{
			base.OnPropertyChanged ( property, oldValue, newValue );
			if ( GameObject != null )
			{
				if ( property == TextProperty )
				{
					if ( label != null )
					{
						label.text = newValue as string;
					}
					else
					{
						// Builds the label the same way DoGenerateGameObjects does, for text that
						// was empty when the button was first generated.
						label = global::UiFactories.WidgetFactory.CreateLabel ( "text", Font );
						if ( FontSize > 16 )
						{
							label.fontSize = FontSize;
						}
						var parentElement = (global::Widgets.GuiElement)this;
						if ( contentPresenter != null )
						{
							parentElement = contentPresenter;
						}
						global::UiFactories.WidgetFactory.AttachWithOffset ( label.gameObject, parentElement.GameObject, new global::UnityEngine.Vector3 ( 0F, 0F, -1F ) );
						label.MakePixelPerfect();
						label.text = global::App.Text2.ColorPalette.WhiteColor + newValue;
						label.pivot = global::UIWidget.Pivot.Center;
						label.effectStyle = global::UILabel.Effect.Outline;
						SetLineWidth ( LineWidth );
					}
					InvalidateArrange();
					return;
				}
				if ( property == global::Controls.ControlElement.EnabledProperty )
				{
					button.isEnabled = (bool)newValue && !IsLocked;
					return;
				}
				if ( property == global::Widgets.GuiElement.AtlasProperty )
				{
					backgroundSprite.atlas = global::UiFactories.WidgetFactory.LoadAtlas ( newValue.ToString(), button.gameObject );
					backgroundSprite.MakePixelPerfect();
					naturalSize = new global::App.Layout.LayoutSize ( backgroundSprite.width, backgroundSprite.height );
					GetRearrangeParent().InvalidateArrange();
					return;
				}
				if ( property == NormalStateProperty )
				{
					button.normalSprite = newValue.ToString();
					backgroundSprite.MakePixelPerfect();
					naturalSize = new global::App.Layout.LayoutSize ( backgroundSprite.width, backgroundSprite.height );
					GetRearrangeParent().InvalidateArrange();
					return;
				}
				if ( property == HoverStateProperty )
				{
					button.hoverSprite = newValue.ToString();
					backgroundSprite.MakePixelPerfect();
					naturalSize = new global::App.Layout.LayoutSize ( backgroundSprite.width, backgroundSprite.height );
					GetRearrangeParent().InvalidateArrange();
					return;
				}
				if ( property == PressedStateProperty )
				{
					button.pressedSprite = newValue.ToString();
					backgroundSprite.MakePixelPerfect();
					naturalSize = new global::App.Layout.LayoutSize ( backgroundSprite.width, backgroundSprite.height );
					GetRearrangeParent().InvalidateArrange();
					return;
				}
				if ( property == DisabledStateProperty )
				{
					button.disabledSprite = newValue.ToString();
					backgroundSprite.MakePixelPerfect();
					naturalSize = new global::App.Layout.LayoutSize ( backgroundSprite.width, backgroundSprite.height );
					GetRearrangeParent().InvalidateArrange();
				}
			}
		}


		/// <summary>
		/// Background at depth + 1 and label at depth + 2 keep the text drawn over the background.
		/// </summary>
		protected override void SetGUIDepth ( int depth )
		{
			base.SetGUIDepth ( depth );
			if ( backgroundSprite != null )
			{
				backgroundSprite.depth = depth + 1;
			}
			if ( label != null )
			{
				label.depth = depth + 2;
			}
		}


		public StateButton ()
		{
		}


		/// <summary>
		/// NGUI callback adapters; the sender object is ignored and the work goes to the virtual
		/// OnClick and OnPressed.
		/// </summary>
		private void HandleClick ( UnityEngine.GameObject sender )
		{
			OnClick();
		}


		private void HandlePress ( UnityEngine.GameObject sender, bool isPressed )
		{
			OnPressed ( isPressed );
		}
	}
}
