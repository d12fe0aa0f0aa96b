/*
 * Empty view-model type that serves as the value of DragDropObject's DropPreviewValidator.
 */
namespace DropValidation
{
	public class DropValidator : global::Dependency.ViewModelBase
	{
		public static void Dummy()
		{
		}
	}
}
