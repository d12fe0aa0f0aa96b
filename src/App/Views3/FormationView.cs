/*
 * Displays one formation slot bound to a FormationSlotViewModel and handles input on it. A click
 * raises the Choice event with the slot's partner id, slot number and position type, and
 * broadcasts FormationSelect so the slots holding that partner highlight. Dropping one slot on
 * another first clears the list selection and all highlights. It then sends one members request in
 * which the dragged occupant moves to this slot and this slot's occupant, if any, moves to the
 * dragged slot.
 */
using UnityEngine;

namespace App.Views3 {
    using System.Collections.Generic;

    [global::Annotations.RegisteredName("UCFormation")]
    internal class FormationView : CustomControls.CustomUserControl {
        public static readonly App.Eventing.EventRegistration Choice;

        /// <summary>
        /// Handlers are stored under the Choice registration that RaiseChoice raises.
        /// </summary>
        public event App.Views3.FormationChoiceHandler ChoiceMade {
            add {
                AddEventHandler(Choice, value);
            }
            remove {
                RemoveEventHandler(Choice, value);
            }
        }

        /// <summary>
        /// Does nothing unless the DataContext is a FormationSlotViewModel.
        /// </summary>
        private void ClickObject (global::Controls.StateButton btn)
        {
            App.Slots.FormationSlotViewModel a = this.DataContext as App.Slots.FormationSlotViewModel;
            if (a != null) {
                this.RaiseChoice(a.PartnerId, a.SlotNumber, a.PositionType);
                global::Models.Slot.SlotRecord b = new global::Models.Slot.SlotRecord();
                b.Slot = a.PartnerId;
                App.Events.EventBus.Broadcast(global::Messages.MessageKeys.FormationSelect, b);
            }
        }

        private void RaiseChoice (int a, int b, int c)
        {
            // Handlers receive the values in this order: partner id, slot number, position type.
            this.RaiseEvent(FormationView.Choice, new object[] {
                            a,
                            b,
                            c
                        });
        }

        private void OnDropPreview (DragDrop.DragDropObject dragObj, DragDrop.DragDropObject dropTarget, bool preview)
        {
        }

        /// <summary>
        /// dragObj carries the dragged slot's view model, and this control's DataContext is the
        /// drop target.
        /// </summary>
        private void OnDrop (DragDrop.DragDropObject dragObj, DragDrop.DragDropObject dropTarget)
        {
            App.Slots.FormationSlotViewModel a = dragObj.DataContext as App.Slots.FormationSlotViewModel;
            App.Slots.FormationSlotViewModel b = this.DataContext as App.Slots.FormationSlotViewModel;
            if (a != null && b != null) {
                App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.FormationClearList);
                App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.FormationClear);
                // No request is sent when the dragged slot's PartnerId is below MinRoleId, the
                // range ApplyData shows as empty.
                if (a.PartnerId >= GameConstants.GameConstants2.MinRoleId) {
                    App.Player.Vitals.Vitals2 c = new App.Player.Vitals.Vitals2();
                    c.SetHealth(a.PartnerId);
                    c.SetStamina(b.PositionType);
                    c.SetMana(b.SlotNumber);
                    App.Player.Vitals.Vitals2 d = null;
                    // An occupied target adds a second entry that moves its occupant into the
                    // dragged slot, turning the drop into a swap. An empty target yields only the
                    // first entry.
                    if (b.PartnerId >= GameConstants.GameConstants2.MinRoleId) {
                        d = new App.Player.Vitals.Vitals2();
                        d.SetHealth(b.PartnerId);
                        d.SetMana(a.SlotNumber);
                        d.SetStamina(a.PositionType);
                    }
                    System.Collections.Generic.List<App.Player.Vitals.Vitals2> e = new System.Collections.Generic.List<App.Player.Vitals.Vitals2>();
                    e.Add(c);
                    if (d != null) {
                        e.Add(d);
                    }
                    Game.Client.RequestSender.GetInstance().SendMembersRequest(e);
                }
            }
        }

        static FormationView()
        {
            FormationView.Choice = App.Eventing.EventRegistration.RegisterEvent("Choice", typeof(App.Views3.FormationChoiceHandler), typeof(FormationView));
            // Registers the type metadata under "UCFormation", the same name as the class
            // attribute.
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(FormationView), new global::App.Bindings.Sources.PropertyMetadata("UCFormation", null));
        }
    }
}
