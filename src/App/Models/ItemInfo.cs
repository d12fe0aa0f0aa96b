/*
 * Plain holder for one public Text string.
 */
namespace App.Models
{
	public class ItemInfo
	{
		public string Text;
	}
}
