/*
 * Records which view model property a binding entry feeds, and serves as a key whose equality and
 * hash use only the target and the property. Two records for the same target property therefore
 * match even when they carry different entries.
 */
using App.BindingCore;
using App.Bindings2;
using AbstractModels;
using Dependency;

namespace App.Bindings.Keys
{
	public class BindingTarget : ModelBase
	{
		public BindingTarget(ViewModelBase host, BindableProperty property, BindingEntry binding)
		{
			target = host;
			this.property = property;
			this.binding = binding;
		}

		public ViewModelBase GetTarget()
		{
			return target;
		}

		public BindableProperty GetProperty()
		{
			return property;
		}

		public BindingEntry GetBinding()
		{
			return binding;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			if (obj is BindingTarget)
			{
				BindingTarget other = obj as BindingTarget;
				if (target == other.target)
				{
					return property == other.property;
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Combines the two hashes with XOR, so a null target or property throws here.
			return target.GetHashCode() ^ property.GetHashCode();
		}

		private ViewModelBase target;

		private BindableProperty property;

		private BindingEntry binding;
	}
}
