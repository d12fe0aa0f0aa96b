/*
 * A user control for the buff bar, tied to the "Template_BuffBar" template. It creates its own
 * BuffBarData2 as DataContext on construction, so each bar has its own BuffChanged subscription.
 * Measure and arrange pass straight through to the base class.
 */
using App.Layout;
using Annotations;
using global::App.Bindings.Sources;
using BuffBarData;
using Controls;
using CustomControls;
using global::Dependency;

namespace BuffUi
{
    [RegisteredName("BuffBar")]
    class BuffBar : CustomUserControl
    {
        static BuffBar()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(BuffBar), new PropertyMetadata("BuffBar"));
            ControlElement.TemplateProperty.SetTypeMetadata(typeof(BuffBar), new PropertyMetadata("Template_BuffBar", null,
                        delegate(object a) { return ControlElement.LoadTemplate(a); }));
        }
        public BuffBar()
        {
            DataContext = new BuffBarData2();
        }
        public override void ArrangeOverride(ArrangeRect finalsize)
        {
            base.ArrangeOverride(finalsize);
        }
        public override LayoutSize MeasureOverride(LayoutSize constraint)
        {
            return base.MeasureOverride(constraint);
        }
    }
}
