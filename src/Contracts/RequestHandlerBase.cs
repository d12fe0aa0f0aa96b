/*
 * Abstract model whose subclasses build a binding entry for a view model's property.
 */
using AbstractModels;
using App.Bindings2;
using App.BindingCore;
using Dependency;

namespace Contracts
{
    public abstract class RequestHandlerBase : ModelBase
    {
        public abstract BindingEntry CreateResponse(ViewModelBase viewModel, BindableProperty property);
    }
}
