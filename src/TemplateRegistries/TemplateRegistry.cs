/*
 * Keeps data templates loaded from settings nodes, keyed by template name, and locates the
 * registry in use. Register loads and stores one, rejecting a name already present; Find looks one
 * up.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace TemplateRegistries
{
    public class TemplateRegistry
    {
        private System.Collections.Generic.Dictionary<System.String, PropertyBags.PropertyBag> propertyBags;

        private System.Collections.Generic.Dictionary<System.String, App.Templates.DataTemplate> templates;

        public TemplateRegistry()
            : base()
        {
            propertyBags = new System.Collections.Generic.Dictionary<System.String, PropertyBags.PropertyBag>();
            templates = new System.Collections.Generic.Dictionary<System.String, App.Templates.DataTemplate>();
        }

        /// <summary>
        /// Uses the GUI manager's registry once game globals exist, and the bootstrap's secondary
        /// service before that.
        /// </summary>
        public static TemplateRegistries.TemplateRegistry Instance()
        {
            if (App.GameGlobals.GetInstance() != null)
            {
                return App.GameGlobals.GetInstance().GetGuiManager().GetTemplateRegistry();
            }
            else
            {
                return App.Bootstrap2.UiBootstrap.GetInstance().GetSecondaryService();
            }
        }

        public UIRoot Root()
        {
            // Returns the first UIRoot in NGUI's list; with none registered the index throws.
            return UIRoot.list[0];
        }

        public void Flush()
        {
        }

        public App.Templates.DataTemplate Register(App.Settings.SettingsNode settings)
        {
            App.Templates.DataTemplate template = UiMarkup.MarkupLoader.LoadTemplate(settings);
            // The template is loaded before the duplicate check, so a repeated name still costs a
            // full load and then throws.
            if (templates.ContainsKey(template.Name))
            {
                throw (new System.Exception("Template is already exist: " + template.Name));
            }

            templates[template.Name] = template;
            return template;
        }

        public App.Templates.DataTemplate Find(System.String name)
        {
            App.Templates.DataTemplate template = null;
            // Unknown names leave template null, so Find returns null rather than throwing.
            templates.TryGetValue(name, out template);
            return template;
        }
    }
}
