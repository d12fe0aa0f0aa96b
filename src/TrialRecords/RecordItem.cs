/*
 * Builds the row for one trial record: it formats the record's timestamp and count into one
 * colored line bound as RecordDes, and keeps the record's description in the plain RecordName
 * field.
 */
using App;
using App.Bindings2;
using App.Categories;
using App.Text2;
using Client.Utilities;

namespace TrialRecords
{
	internal class RecordItem : global::Dependency.ViewModelBase
	{
		public static BindableProperty RecordDes;
		public string RecordName;
		public RecordItem(Category record)
		{
			this.RecordName = record.Description;
			// The default-colored timestamp and the red count text are separated by five spaces.
			string value = string.Concat(new string[]
			{
				ColorPalette.DefaultColor,
				GameHelpers.FormatTimestamp("yyyy-MM-dd HH:mm:ss", record.Category2),
				"     ",
				ColorPalette.RedColor,
				GameGlobals.GetInstance().GetDataManager().MultiLanguage().LocalizeFormatWith(false, "shilianzhan-dachenglianzhan", new object[]
				{
					"Count",
					record.num
				})
			});
			this.SetValue(RecordItem.RecordDes, value);
		}
		static RecordItem()
		{
			RecordItem.RecordDes = BindableProperty.Register("RecordDes", typeof(string), typeof(RecordItem), new global::App.Bindings.Sources.PropertyMetadata(null));
		}
	}
}
