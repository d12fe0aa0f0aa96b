/*
 * Base for template selectors: AddChild collects DataTemplate children by name, and subclasses
 * look them up with FindTemplate inside SelectTemplate, which returns null at this level.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Login.Templates
{
    // DataTemplateSelector
    [Annotations.RegisteredName("DataTemplateSelector")]
    internal class TemplateSelectorBase : global::Dependency.ViewModelBase, MarkupContainers.IChildContainer
	{
        private Dictionary<string, App.Templates.DataTemplate> templates;



        // Dummy方法
        public static void Dummy()
		{
        }


		// Constructors
		public TemplateSelectorBase() // DataTemplateSelector
			: base()
		{
			templates = new Dictionary<string, App.Templates.DataTemplate>();
		}

        public void AddChild(object child)
        {
            App.Templates.DataTemplate template = child as App.Templates.DataTemplate;
            if (template == null)
                throw new Exception("need xDataTemplate");

            // Templates are keyed by name, so a later child with the same name replaces the
            // earlier one; any child that is not a DataTemplate throws.
            templates[template.Name] = template;
        }

        public virtual App.Templates.DataTemplate SelectTemplate(object _item, global::Dependency.ViewModelBase sender)//	选择具体的Template
		{
			return null;
        }

        protected App.Templates.DataTemplate FindTemplate(string templateName)
        {
            App.Templates.DataTemplate template = null;
            // A missing name leaves template null, so callers get null instead of an exception.
            templates.TryGetValue(templateName, out template);
            return template;
        }
    }
}
