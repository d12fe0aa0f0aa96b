/*
 * Bindable page entry that pairs an activity id with its 1-based page number. The constructor
 * turns the id into a tip index, localizes the key "wurenwutishi-" plus that index, and stores the
 * result as the only TextItem in Items.
 */
using App.Bindings2;
using App.Collections;
using App.TextItems;
using global::App.Bindings.Sources;
using global::Dependency;
namespace App.PageItems
{
	public class PageItem : ViewModelBase
	{
		public static readonly BindableProperty ItemsProperty;
		public int PageNumber;
		public int ActivityId;
		public static void Dummy()
		{
		}
		public PageItem(int actId, int pageNo)
		{
			ActivityId = actId;
			PageNumber = pageNo;
			ObservableList<TextItem> iteration = new ObservableList<TextItem>();
			iteration.Add(new TextItem(GameGlobals.GetInstance().GetCurrentUserData().Localize("wurenwutishi-" + GetTipIndex(actId))));
			SetValue(ItemsProperty, iteration);
		}
		/// <summary>
		/// Each listed activity id has its own tip number. Unlisted ids, including the -1
		/// placeholder, fall to 19. Example: 6009 gives the key "wurenwutishi-12".
		/// </summary>
		private int GetTipIndex(int type)
		{
			switch (type)
			{
			case -999:
				return 9;
			case 1001:
				return 3;
			case 1002:
				return 6;
			case 4001:
				return 4;
			case 6004:
				return 14;
			case 6006:
				return 11;
			case 6007:
				return 10;
			case 6009:
				return 12;
			case 6010:
				return 15;
			case 6016:
				return 7;
			case 6017:
				return 8;
			case 6018:
				return 18;
			case 80001:
				return 1;
			case 80002:
				return 2;
			case 80003:
				return 5;
			case 7006:
				return 17;
			case 7007:
				return 16;
			case 7008:
				return 13;
			default:
				return 19;
			}
		}
		static PageItem()
		{
			ItemsProperty = BindableProperty.Register("Items", typeof(ObservableList<TextItem>), typeof(PageItem), new PropertyMetadata(""));
		}
	}
}
