/*
 * Carries a drop preview's source and target, and whether the drop is allowed.
 */
namespace DropEvents
{
	public class DropPreviewArgs
	{
		public DragDrop.DragDropObject Source;
		public bool Allowed;
		public DragDrop.DragDropObject Target;
	}
}
