namespace x.Game.GUI
{
	/// <summary>
	/// The steps of a number chooser: one more, one less, or the most allowed.
	/// </summary>
	public enum AutoNumType
	{
		Add,
		Sub,
		Max
	}
}
