namespace App.Easing
{
	/// <summary>
	/// An easing curve as App.Easing2.EasingLookup gives them: the value at time (0 to duration)
	/// of a move from start by change.
	/// </summary>
	public delegate float EasingFunction(float time, float start, float change, float duration);
}
