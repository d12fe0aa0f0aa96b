namespace DropValidation
{
	public class DropValidator : eh.ViewModelBase
	{
		public static void Dummy()
		{
		}
	}
}
