using System;
using ArmyEvents;

namespace App.Events
{
    /// <summary>
    /// A subscription to one event key of App.Events.EventBus: the handler receives each
    /// broadcast of the key until Unsubscribe is called.
    /// </summary>
    public interface EventSubscription
    {
        Action<ArmyEvent> Handler { set; }

        void Unsubscribe();
    }
}
