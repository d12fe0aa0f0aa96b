namespace App.Brushes
{
	using eh;

	/// <summary>
	/// Common base so brush properties can take any brush kind.
	/// </summary>
	public class BrushBase : ViewModelBase
	{
	}
}
