/*
 * Wraps up to nine compound item models from a list into one bindable row object, with one
 * property per position. The static constructor registers the nine CompoundItemModel-typed
 * properties Compound1 to Compound9, each with a null default. The instance constructor then
 * copies list positions 0 to 8 into them in order. Positions the list does not reach keep that
 * null default, and items past the ninth are never read, so a view bound to this object always
 * sees exactly nine slots.
 */
namespace App.Compound
{
	/// <summary>
	/// Each instance holds the items themselves, not the list, so later changes to the list do not
	/// reach these properties.
	/// </summary>
	internal class CompoundSlotBinder : global::Dependency.ViewModelBase
	{
		/// <summary>
		/// Slot properties hold the list item at position N-1, so Compound1 holds index 0; the
		/// constructor sets them.
		/// </summary>
		public static global::App.Bindings2.BindableProperty Compound1;

		public static global::App.Bindings2.BindableProperty Compound2;

		public static global::App.Bindings2.BindableProperty Compound3;

		public static global::App.Bindings2.BindableProperty Compound4;

		public static global::App.Bindings2.BindableProperty Compound5;

		public static global::App.Bindings2.BindableProperty Compound6;

		public static global::App.Bindings2.BindableProperty Compound7;

		public static global::App.Bindings2.BindableProperty Compound8;

		public static global::App.Bindings2.BindableProperty Compound9;

		/// <summary>
		/// Caller-supplied slot number, stored as given with no range check.
		/// </summary>
		public int SlotIndex;

		/// <summary>
		/// compoundItems must not be null, because its Count is read on the first pass.
		/// </summary>
		public CompoundSlotBinder(global::App.Collections.ObservableList<global::App.Compound.Items.CompoundItemModel> compoundItems, int slotIndex)
		{
            this.SlotIndex = slotIndex;
            // The loop walks the nine fixed positions rather than the list, which caps the row at
            // nine items. For a list of 4 items, i = 0..3 set Compound1..Compound4 and i = 4..8 do
            // nothing, leaving Compound5..Compound9 null.
            for (int i = 0; i < 9; i++)
            {
                if (i < compoundItems.Count)
                {
                    // The bindable properties are separate static fields, so each position i needs
                    // its own case instead of an index.
                    switch (i)
                    {
                        case 0:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound1, compoundItems[0]);
                            break;
                        case 1:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound2, compoundItems[1]);
                            break;
                        case 2:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound3, compoundItems[2]);
                            break;
                        case 3:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound4, compoundItems[3]);
                            break;
                        case 4:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound5, compoundItems[4]);
                            break;
                        case 5:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound6, compoundItems[5]);
                            break;
                        case 6:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound7, compoundItems[6]);
                            break;
                        case 7:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound8, compoundItems[7]);
                            break;
                        case 8:
                            this.SetValue(global::App.Compound.CompoundSlotBinder.Compound9, compoundItems[8]);
                            break;
                    }
                }
            }
		}

		/// <summary>
		/// This runs once per type before the first instance is created, so the static fields are
		/// registered before any instance constructor calls SetValue on them.
		/// </summary>
		static CompoundSlotBinder()
		{
            Compound1 = global::App.Bindings2.BindableProperty.Register("Compound1", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound2 = global::App.Bindings2.BindableProperty.Register("Compound2", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound3 = global::App.Bindings2.BindableProperty.Register("Compound3", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound4 = global::App.Bindings2.BindableProperty.Register("Compound4", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound5 = global::App.Bindings2.BindableProperty.Register("Compound5", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound6 = global::App.Bindings2.BindableProperty.Register("Compound6", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound7 = global::App.Bindings2.BindableProperty.Register("Compound7", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound8 = global::App.Bindings2.BindableProperty.Register("Compound8", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
            Compound9 = global::App.Bindings2.BindableProperty.Register("Compound9", typeof (global::App.Compound.Items.CompoundItemModel), typeof (global::App.Compound.CompoundSlotBinder), new global::App.Bindings.Sources.PropertyMetadata(null));
		}
	}
}
