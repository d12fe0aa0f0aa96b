/*
 * Brush naming an image by Atlas and Sprite strings, both bindable properties that default to an
 * empty string and go through GetValue and SetValue.
 */
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Brushes;
using Annotations;

namespace ImageBrushes
{
	[RegisteredName("ImageBrush")]
	class ImageBrush : BrushBase
	{
		public static readonly BindableProperty AtlasProperty = BindableProperty.Register("Atlas", typeof(string), typeof(ImageBrush), new PropertyMetadata("", null));
		public static readonly BindableProperty SpriteProperty = BindableProperty.Register("Sprite", typeof(string), typeof(ImageBrush), new PropertyMetadata("", null));
		public string Atlas { get { return (string)GetValue(AtlasProperty); } set { SetValue(AtlasProperty, value); } }
		public string Sprite { get { return (string)GetValue(SpriteProperty); } set { SetValue(SpriteProperty, value); } }
	}
}
