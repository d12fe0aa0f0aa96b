/*
 * Resolves text as a template name through the TemplateRegistry singleton.
 */
using App.Templates;
using TemplateRegistries;
using App.Converters;
using System;

namespace App.Converters.Resource
{
	/**
	 * 文字列をテンプレートに変換するコンバータ
	 */
	class ResourceConverter : ITypeConverter
	{
		public object ConvertValue(string valueText)
		{
			// The name is passed unchanged to Find, and its result is returned as is.
			return TemplateRegistry.Instance().Find(valueText);
		}

		public Type ConvertType
		{
			get { return typeof(DataTemplate); }
		}
	}
}
