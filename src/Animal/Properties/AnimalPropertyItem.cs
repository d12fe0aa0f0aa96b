/*
 * One row of the animal property list: it keeps an upgrade record and shows the text
 * MountSkillTooltip.BuildSkillText makes for it. On its refresh path, the panel view model calls
 * SetContext with the row's own ItemData to re-render it under a new tooltip. ItemData is set only
 * in the constructor.
 */
using App.Bindings2;
using App.MountTooltips;
using global::App.Bindings.Sources;
using global::Dependency;
using Game.Protocol.Items;
using ItemWrappers;

namespace Animal.Properties
{
    public class AnimalPropertyItem : ViewModelBase
    {
        public static BindableProperty MyPropertyName;
        public MountSkillTooltip Context;
        public ItemRef<UpgradeRecord> ItemData;

        public static void Dummy()
        {
        }

        public AnimalPropertyItem(MountSkillTooltip tooltip, ItemRef<UpgradeRecord> data)
        {
            ItemData = data;
            SetContext(tooltip, data);
        }

        public void SetContext(MountSkillTooltip tooltip, ItemRef<UpgradeRecord> data)
        {
            Context = tooltip;
            SetValue(MyPropertyName, Context.BuildSkillText(data));
        }

        static AnimalPropertyItem()
        {
            MyPropertyName = BindableProperty.Register("MyPropertyName", typeof(string), typeof(AnimalPropertyItem), new PropertyMetadata("", null));
        }
    }
}
