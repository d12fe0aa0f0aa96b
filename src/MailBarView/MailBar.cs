/*
 * A user control registered as "MailBar" whose template "Template_MailBar" is loaded through
 * ControlElement.LoadTemplate, with a new MailManager as DataContext. Measure and arrange defer to
 * CustomUserControl. OnItemClick calls Show on the clicked button's DataContext, taken as a
 * MailEntry.
 */
using UnityEngine;
using System;
namespace MailBarView
{
    [Annotations.RegisteredName("MailBar")] 
    internal class MailBar : CustomControls.CustomUserControl
    {

        /// <summary> 绑定Template资源文件名 </summary>
        static MailBar()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(MailBar), new global::App.Bindings.Sources.PropertyMetadata("MailBar", null));
            Controls.ControlElement.TemplateProperty.SetTypeMetadata(typeof(MailBar), new global::App.Bindings.Sources.PropertyMetadata("Template_MailBar", null, new Func<object, object>(Controls.ControlElement.LoadTemplate)));
        }

        public MailBar() : base()
        {
            // Set locally, so if MailManager implements IDisposable, CustomUserControl.OnDestroy
            // disposes it when the control is destroyed.
            DataContext = new Mail.MailManager() ; 
        }

        /// <summary>
        /// Arranges the override.
        /// </summary>
        public override void ArrangeOverride(App.Layout.ArrangeRect  rect)
        {
            base.ArrangeOverride(rect);
        }

        /// <summary>
        /// Measures the override.
        /// </summary>
        public override App.Layout.LayoutSize MeasureOverride(App.Layout.LayoutSize size)
        {
            return base.MeasureOverride(size);
        }

        private void OnItemClick(global::Controls.StateButton btn)
        {
            var mi = btn.DataContext as MailEntries.MailEntry;

            mi.Show();
        }
    }
}
