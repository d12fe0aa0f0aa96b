/*
 * Holds one page of the reward line. Page n always holds ten ActivityUnlockView entries for ids
 * 10(n-1)+1 to 10n, so page 3 holds 21 to 30. Each entry wraps the lookup result, even when that
 * id has no entry. The list is published once through the Items property.
 */
using global::Dependency;
using Activity;

namespace GrowthPages
{
	public class GrowthPage : ViewModelBase
	{
		private const int PageSize = 10;
		public static global::App.Bindings2.BindableProperty Items = global::App.Bindings2.BindableProperty.Register("Items", typeof(global::App.Collections.ObservableList<ActivityUnlockView>), typeof(GrowthPage), new global::App.Bindings.Sources.PropertyMetadata(null));
		private global::App.Collections.ObservableList<ActivityUnlockView> items;
		public int PageNumber;

		public GrowthPage(int byPage)
		{
			this.items = new global::App.Collections.ObservableList<ActivityUnlockView>();
			this.PageNumber = byPage;
			for (int i = (byPage - 1) * 10 + 1; i <= byPage * 10; i++)
			{
				global::ItemWrappers.ItemRef<global::App.Achievements.Achievement> pCurSouleData = App.GameGlobals.GetInstance().GetDataManager().GrowingLine().GetItem(i);
				ActivityUnlockView pItemSource = new ActivityUnlockView(pCurSouleData);
				this.items.Add(pItemSource);
			}
			SetValue(GrowthPage.Items, this.items);
		}
	}
}
