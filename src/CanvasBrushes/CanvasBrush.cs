/*
 * Brush whose only state is a DataTemplate in CanvasTemplate. As an IChildContainer it takes that
 * template through AddChild, which throws for any other child. The CLR property has no setter, so
 * AddChild is how the template gets filled in.
 */
using MarkupContainers;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Brushes;
using App.Templates;
using Annotations;

namespace CanvasBrushes
{
	[RegisteredName("CanvasBrush")]
	class CanvasBrush : BrushBase, IChildContainer
	{
		public static readonly BindableProperty CanvasTemplateProperty = BindableProperty.Register("CanvasTemplate", typeof(DataTemplate), typeof(CanvasBrush), new PropertyMetadata(null));

		public DataTemplate CanvasTemplate
		{
			get
			{
				return (DataTemplate)GetValue(CanvasTemplateProperty);
			}
		}

		public void AddChild(object childLeft)
		{
			if (childLeft is DataTemplate)
			{
				SetValue(CanvasTemplateProperty, childLeft);
			}
			else
			{
				throw new System.Exception("object is not a xDataTemplate");
			}
		}
	}
}
