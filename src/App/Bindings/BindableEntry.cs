/*
 * Pairs a BindableProperty key with an arbitrary object value.
 */
using App.Bindings2;
using AbstractModels;

namespace App.Bindings
{
	/**
	 * ViewStyle定義の定数値オブジェクト
	 */
	public class BindableEntry : ModelBase
	{
		public BindableProperty Key;
		public object Value;
	}
}
