using App.Converters;
using App.Binding2;
using App.BindingCore;
using App.Bindings.Paths;
using App.Bindings2;
using DataContextSources;
using Dependency;

namespace App.Bindings4
{
	public class ObservableValue : BindingEntry
	{
		public static ObservableValue Create(ViewModelBase host, BindableProperty property, DataBinding binding)
		{
			return new ObservableValue(binding) {
				isRequired = binding.GetIsRequired()
			};
		}

		public ObservableValue(DataBinding binding)
		{
			source = binding.GetFallbackValue();
			path = binding.Path;
			converter = binding.Converter;
			converterParameter = binding.GetSourceValue();
		}

		public override object GetValue()
		{
			if (path == null)
			{
				object obj = source;
				if (obj is DataContextSource)
				{
					return ((DataContextSource)obj).GetDataContext();
				}
				return source;
			}
			else
			{
				return path.GetValue(source);
			}
		}

		public override object GetTargetNullValue()
		{
			return source;
		}

		public void SetValue(object value)
		{
			if (path != null)
			{
				path.SetValue(source, value);
			}
		}

		/// <summary>
		/// A value set on the target goes back to the source only through a path, with no
		/// converter between them and property types of which one holds the other (a list's
		/// object SelectedItem goes back to its view model's typed item).
		/// </summary>
		public override bool CanWriteBack()
		{
			return path != null && converter == null && sourceProperty != null && targetProperty != null && (sourceProperty.GetPropertyType().IsAssignableFrom(targetProperty.GetPropertyType()) || targetProperty.GetPropertyType().IsAssignableFrom(sourceProperty.GetPropertyType()));
		}

		public override void Initialize(ViewModelBase viewModel, BindableProperty property)
		{
			Initialize(viewModel, property, null);
		}

		/// <summary>
		/// Keeps the target. When the source (a data context source gives its data context) is a
		/// view model and there is a path, the target is registered on the source property, so
		/// the source pushes its changes: a typed target under its attach type.
		/// </summary>
		public override void Initialize(ViewModelBase viewModel, BindableProperty property, System.Type targetType)
		{
			target = viewModel;
			targetProperty = property;
			object resolved = source is DataContextSource ? ((DataContextSource)source).GetDataContext() : source;
			sourceModel = resolved as ViewModelBase;
			if (sourceModel == null || path == null)
			{
				sourceModel = null;
				return;
			}
			sourceProperty = path.ResolvePropertyDescriptor(sourceModel);
			if (sourceProperty == null)
			{
				sourceModel = null;
				return;
			}
			registration = new App.Bindings.Keys.BindingTarget(viewModel, property, this);
			if (targetType == null)
			{
				sourceModel.AddBinding(sourceProperty, registration);
			}
			else
			{
				sourceModel.AddTypedBinding(sourceProperty, targetType, registration);
			}
		}

		public override void Finish(ViewModelBase viewModel, BindableProperty property)
		{
			Finish(viewModel, property, null);
		}

		/// <summary>
		/// Undoes Initialize: the target is taken off the source it was registered on.
		/// </summary>
		public override void Finish(ViewModelBase viewModel, BindableProperty property, System.Type targetType)
		{
			if (sourceModel != null)
			{
				if (targetType == null)
				{
					sourceModel.RemoveBinding(sourceProperty, registration);
				}
				else
				{
					sourceModel.RemoveTypedBinding(sourceProperty, targetType, registration);
				}
			}
			sourceModel = null;
			sourceProperty = null;
			registration = null;
			target = null;
			targetProperty = null;
		}

		public override ValueConverter GetConverter()
		{
			return converter;
		}

		public override object GetConverterParameter()
		{
			return converterParameter;
		}

		public void UpdateTarget(object sender, string propertyName)
		{
			target.SetValue(targetProperty, GetConvertedValue(targetProperty.GetPropertyType()));
		}

		public override bool GetIsRequired()
		{
			return isRequired;
		}

		private object source;

		private BindingPath path;

		private ValueConverter converter;

		private object converterParameter;

		private ViewModelBase target;

		private BindableProperty targetProperty;

		private bool isRequired;

		// The source view model and property the target is registered on, and the registration.
		private ViewModelBase sourceModel;

		private BindableProperty sourceProperty;

		private App.Bindings.Keys.BindingTarget registration;
	}
}
