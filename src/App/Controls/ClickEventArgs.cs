namespace App.Controls
{
	/// <summary>
	/// A handler of DockButton's Click event; it gets the clicked button.
	/// </summary>
	public delegate void ClickEventArgs(DockButton button);
}
