/*
 * Picks the "selected" or "normal" data template for a list entry, depending on whether it is the
 * list's current selection.
 */
using UnityEngine;

namespace Login.Selectors
{
    [Annotations.RegisteredName("ChooseServerTS")]
    internal class ChooseServerTemplateSelector : Login.Templates.TemplateSelectorBase
    {
        // Dummy方法
        public static new void Dummy()
        {
        }

        public override App.Templates.DataTemplate SelectTemplate(object _item, global::Dependency.ViewModelBase sender)//	选择具体的Template
        {
            App.Items2.ItemsControl list = sender as App.Items2.ItemsControl;
            object selecteItem = list.SelectedItem;
            // The check is by reference, so only the exact selected object gets "selected";
            // FindTemplate gives null for a name that was never added.
            if (object.ReferenceEquals(_item, selecteItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }

}
