/*
 * Holds one page icon's bindable sprite name and picks the highlighted name when its fixed index
 * equals the current page.
 */
namespace TabIconViews
{
	using App.Bindings2;
	using global::App.Bindings.Sources;
	using global::Dependency;
	
	/// <summary>代表每一页的图标类</summary>
	public class TabIconView : ViewModelBase
	{
		public static BindableProperty Icon;
		private int index;
		public static void Dummy()
		{
		}
		public TabIconView(int pages)
		{
			index = pages;
		}
		/// <summary>
		/// Uses the same sprite names as PageTabsPanel; before any update the icon shows the
		/// unhighlighted one.
		/// </summary>
		public void UpdateIcon(int currindex)
		{
			if(index == currindex)
			{
				SetProperty(Icon, "fanye");
			}else{
				SetProperty(Icon, "fanye-1");
			}
		}
		static TabIconView()
		{
			Icon = BindableProperty.Register("Icon", typeof(string), typeof(
				TabIconView), new PropertyMetadata("fanye-1"));
		}
	}
}
