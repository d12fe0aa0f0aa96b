/*
 * Gives a GUI element's data context, taking the parent's instead when the element's DataContext
 * binding uses this very resolver as its target-null value.
 */
using UnityEngine;

namespace DataContextBinding
{
    internal class DataContextResolver : DataContextSources.DataContextSource
    {
        private Widgets.GuiElement owner;

        public DataContextResolver(Widgets.GuiElement owner)
            : base()
        {
            this.owner = owner;
        }

        public override object GetDataContext()
        {
            global::App.BindingCore.BindingEntry binding = owner.GetBindingEntry(Widgets.GuiElement.DataContextProperty);
            // With no binding, or any other target-null value, the element's own context is
            // returned.
            if (binding != null && binding.GetTargetNullValue() == this)
            {
                return owner.GetParent().DataContext;
            }

            return owner.DataContext;
        }
    }
}
