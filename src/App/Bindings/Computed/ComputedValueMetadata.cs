using App.Bindings.Sources;
using App.Bindings2;
using Dependency;

namespace App.Bindings.Computed
{
	public class ComputedValueMetadata : PropertyMetadata
	{
		/// <summary>
		/// The base default and change handler are always null, so GetDefaultValue returns null
		/// for this metadata.
		/// </summary>
		public ComputedValueMetadata(ComputedValueGetter valueProvider) : base(null, null)
		{
			this.valueProvider = valueProvider;
		}

		public ComputedValueGetter GetValueProvider()
		{
			return valueProvider;
		}

		private ComputedValueGetter valueProvider;

		public delegate object ComputedValueGetter(ViewModelBase o);
	}
}
