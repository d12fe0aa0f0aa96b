/*
 * Wraps one sweep record as a bindable row with a Count label and a Des text. A group id below
 * 2000 becomes a localized round label formatted with the id, such as 3. An id of 2000 or more
 * shows that item's name from the item table. The description is stored unchanged.
 */
using App;
using App.Bindings2;

namespace App.Dungeons.Records
{
	public class SweepRecordItem : global::Dependency.ViewModelBase
	{
		public static BindableProperty CountProperty;

		public static BindableProperty DesProperty;

		public SweepRecordItem(int groupId, string description)
		{
			if (groupId < 2000)
			{
				this.SetValue(SweepRecordItem.CountProperty, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-saodanglunci", new object[]
				{
					"count",
					groupId
				}));
			}
			else
			{
				this.SetValue(SweepRecordItem.CountProperty, GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(groupId).Config.name);
			}
			this.SetValue(SweepRecordItem.DesProperty, description);
		}

		static SweepRecordItem()
		{
			SweepRecordItem.CountProperty = BindableProperty.Register("Count", typeof(string), typeof(SweepRecordItem), new global::App.Bindings.Sources.PropertyMetadata(""));
			SweepRecordItem.DesProperty = BindableProperty.Register("Des", typeof(string), typeof(SweepRecordItem), new global::App.Bindings.Sources.PropertyMetadata(""));
		}
	}
}
