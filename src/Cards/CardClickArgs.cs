namespace Cards
{
	/// <summary>
	/// A handler of CardElement's Click event; it gets the clicked card.
	/// </summary>
	public delegate void CardClickArgs(CardElement card);
}
