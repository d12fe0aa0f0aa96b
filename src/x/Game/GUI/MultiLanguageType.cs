namespace x.Game.GUI
{
	/// <summary>
	/// The languages of the interface text: simplified ("chs") and traditional ("cht") Chinese, as
	/// LocaleHelper.ToMultiLanguageType reads them.
	/// </summary>
	public enum MultiLanguageType
	{
		Chinese,
		Traditional
	}
}
