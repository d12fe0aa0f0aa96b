/*
 * Empty ViewModelBase subclass that the SolidBrush, ImageBrush and CanvasBrush types derive from.
 */
namespace App.Brushes
{
	using global::Dependency;

	public class BrushBase : ViewModelBase
	{
	}
}
