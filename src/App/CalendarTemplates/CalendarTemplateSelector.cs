/*
 * Picks the calendar cell template for a bound item from its SignItem type, and is registered
 * under the name CalenderItemTemplateSelector.
 */
using System;
using UnityEngine;
using App.Bindings2;
using Object = UnityEngine.Object;
using Annotations;
using Dependency;
using Login.Templates;
using App.Templates;
using App.SignIn;

namespace App.CalendarTemplates
{
    [RegisteredName("CalenderItemTemplateSelector")]
    class CalendarTemplateSelector : TemplateSelectorBase
	{

        public override DataTemplate SelectTemplate(System.Object item, ViewModelBase container)
        {
            SignItem calenderItem = item as SignItem;

            if (calenderItem != null)
            {
                switch (calenderItem.Type)
                {
                    case SignItem.SignItemType.Empty:
                        return FindTemplate("empty");
                    case SignItem.SignItemType.Normal:
                        return FindTemplate("normal");
                    case SignItem.SignItemType.NormalSigned:
                        return FindTemplate("normalSigned");
                }
            }
            // Anything that is not a SignItem, including null, and any type value outside the
            // three handled cases falls back to the empty template.
            return FindTemplate("empty");
        }
	}
}
