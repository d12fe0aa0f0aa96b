/*
 * Brush with one bindable Color that defaults to new Color(), all components zero; the second
 * constructor sets it through the property setter.
 */
using UnityEngine;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Brushes;
using Annotations;

namespace SolidBrushes
{
	[RegisteredName("SolidBrush")]
	class SolidBrush : BrushBase
	{
		public static readonly BindableProperty ColorProperty = BindableProperty.Register("Color", typeof(Color), typeof(SolidBrush), new PropertyMetadata(new Color(), null));

		public SolidBrush()
		{
		}
		public SolidBrush(Color color)
		{
			Color = color;
		}
		public Color Color { get { return (Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }
	}
}
