/*
 * Wraps one privilege text line in a view model, setting the single bindable PrivilegeItem once
 * from the constructor argument.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.VipPrivilegeItem
{
	internal class PrivilegeItemView : ViewModelBase
	{
		public static void Dummy()
		{
		}

		public PrivilegeItemView(string vipItemPrivilege)
		{
			base.SetValue(PrivilegeItemView.PrivilegeItem, vipItemPrivilege);
		}

		static PrivilegeItemView()
		{
			PrivilegeItemView.PrivilegeItem = BindableProperty.Register("PrivilegeItem", typeof(string), typeof(PrivilegeItemView), new PropertyMetadata(null));
		}

		public static BindableProperty PrivilegeItem;
	}
}
