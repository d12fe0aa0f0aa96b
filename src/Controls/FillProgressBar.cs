/*
 * Shows one NGUI sprite in Filled mode whose visible share follows the bindable Amount.
 * DoGenerateGameObjects first runs all base generation steps, then creates FillSprite from Atlas,
 * SpriteName, Direction and Amount and gives it its pixel-perfect size. MeasureOverride uses that
 * size for any Width or Height not set locally, capped by the available space, and ArrangeOverride
 * stretches and centers the sprite in the final rect. After generation only Amount changes reach
 * the sprite; the other properties are read once, at build time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Controls
{
	[global::Annotations.RegisteredNameAttribute ( "ProgressBar" )]
	public class FillProgressBar : global::Controls.ControlElement
	{
		public static readonly global::App.Bindings2.BindableProperty SpriteNameProperty;
		
		public static readonly global::App.Bindings2.BindableProperty DirectionProperty;
		
		public static readonly global::App.Bindings2.BindableProperty AmountProperty;
		
		public static readonly global::App.Bindings2.BindableProperty InvertProperty;
		
		/// <summary>
		/// Null until DoGenerateGameObjects runs; ArrangeOverride and SetGUIDepth skip their sprite
		/// work while it is null.
		/// </summary>
		public global::UISprite FillSprite;
		
		public static void Dummy ()
		{
		}


		/// <summary>
		/// Registers the bindable properties with their defaults, Amount starting at 1 so an unset
		/// bar shows full, and registers an EnumConverter for Direction with the markup loader.
		/// </summary>
		static FillProgressBar ()
		{
			SpriteNameProperty = global::App.Bindings2.BindableProperty.Register ( "SpriteName", typeof ( string ), typeof ( global::Controls.FillProgressBar ), new global::App.Bindings.Sources.PropertyMetadata ( "", null ) );
			DirectionProperty = global::App.Bindings2.BindableProperty.Register ( "Direction", typeof ( global::Controls.FillProgressBar.Direction ), typeof ( global::Controls.FillProgressBar ), new global::App.Bindings.Sources.PropertyMetadata ( global::Controls.FillProgressBar.Direction.Horizontal, null ) );
			AmountProperty = global::App.Bindings2.BindableProperty.Register ( "Amount", typeof ( float ), typeof ( global::Controls.FillProgressBar ), new global::App.Bindings.Sources.PropertyMetadata ( 1F ) );
			InvertProperty = global::App.Bindings2.BindableProperty.Register ( "Invert", typeof ( bool ), typeof ( global::Controls.FillProgressBar ), new global::App.Bindings.Sources.PropertyMetadata ( false ) );
			global::UiMarkup.MarkupLoader.RegisterConverter ( new global::App.Converters.Enum.EnumConverter<global::Controls.FillProgressBar.Direction> () );
		}


		public string SpriteName
		{
			get
			{
				return (string)GetValue ( SpriteNameProperty );
			}
			set
			{
				SetValue ( SpriteNameProperty, value );
			}
		}


		/// <summary>
		/// Direction is exposed as a get/set method pair because a property named Direction would
		/// clash with the nested enum of the same name.
		/// </summary>
		[global::System.Runtime.CompilerServices.SpecialName]
		public global::Controls.FillProgressBar.Direction GetDirection ()
		{
			return (global::Controls.FillProgressBar.Direction)GetValue ( DirectionProperty );
		}


		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetDirection ( global::Controls.FillProgressBar.Direction direction )
		{
			SetValue ( DirectionProperty, direction );
		}


		public float Amount
		{
			get
			{
				return (float)GetValue ( AmountProperty );
			}
			set
			{
				SetValue ( AmountProperty, value );
			}
		}


		public bool Invert
		{
			get
			{
				return (bool)GetValue ( InvertProperty );
			}
			set
			{
				SetValue ( InvertProperty, value );
			}
		}


		/// <summary>
		/// Each base step is consumed and reported to the markup loader as one unit of work, and
		/// the sprite is built only after the last one.
		/// </summary>
		public override global::System.Collections.IEnumerator DoGenerateGameObjects ()
		{
			var baseSteps = base.DoGenerateGameObjects();
			while ( baseSteps.MoveNext() )
			{
				yield return global::UiMarkup.MarkupLoader.AddWork ( 1 );
			}
			FillSprite = global::UiFactories.WidgetFactory.CreateSprite ( Name );
			FillSprite.atlas = global::UiFactories.WidgetFactory.LoadAtlas ( Atlas, FillSprite.gameObject );
			FillSprite.spriteName = SpriteName;
			// Filled is the NGUI sprite type in which fillDirection and fillAmount take effect;
			// EnumMapper turns the Direction value into NGUI's fill direction.
			FillSprite.type = global::UISprite.Type.Filled;
			FillSprite.fillDirection = global::App.EnumMapping.EnumMapper.ToFillDirection ( GetDirection() );
			FillSprite.fillAmount = Amount;
			AddChildGameObject ( FillSprite.gameObject );
			// The pixel-perfect size becomes the natural size MeasureOverride falls back to.
			FillSprite.MakePixelPerfect();
		}


		/// <summary>
		/// A locally set Width or Height wins over the sprite size, then both are capped by the
		/// available size; for example, no local values, a 120x20 sprite and 100x50 available give
		/// 100x20.
		/// </summary>
		public override global::App.Layout.LayoutSize MeasureOverride ( global::App.Layout.LayoutSize availableSize )
		{
			var size = new global::App.Layout.LayoutSize ( Width, Height );
			if ( !HasLocalValue ( global::Widgets.GuiElement.WidthProperty ) )
			{
				size.Width = FillSprite.width;
			}
			if ( !HasLocalValue ( global::Widgets.GuiElement.HeightProperty ) )
			{
				size.Height = FillSprite.height;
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
			if ( FillSprite != null )
			{
				global::UiFactories.WidgetFactory.SetSize ( FillSprite, new global::UnityEngine.Vector2 ( finalRect.Width, finalRect.Height ) );
				// The sprite is placed at the rect's midpoint, e.g. (50, 10) for a 100x20 rect.
				global::UiFactories.WidgetFactory.SetWidgetPosition ( FillSprite, new global::UnityEngine.Vector2 ( finalRect.Width * 0.5F, finalRect.Height * 0.5F ) );
			}
			SetGUIDepth ( Depth );
		}


		protected override void SetGUIDepth ( int depth )
		{
			base.SetGUIDepth ( depth );
			if ( FillSprite != null )
			{
				// The fill sits one depth step above the value handed to the base.
				FillSprite.depth = depth + 1;
			}
		}


		protected override void OnPropertyChanged ( global::App.Bindings2.BindableProperty property, object oldValue, object newValue )
		{
			base.OnPropertyChanged ( property, oldValue, newValue );
			// Before generation only the stored value changes, and DoGenerateGameObjects applies
			// it when it builds the sprite.
			if ( GameObject != null && property == AmountProperty )
			{
				FillSprite.fillAmount = (float)newValue;
			}
		}


		public FillProgressBar ()
		{
		}


		public enum Direction : int
		{
			Horizontal = 0, 
			Vertical = 1, 
			Radial90 = 2, 
			Radial180 = 3, 
			Radial360 = 4
		}
	}
}
