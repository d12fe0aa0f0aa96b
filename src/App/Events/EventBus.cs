/*
 * Routes named events to subscribed handlers in priority order. Subscribe and
 * SubscribeWithPriority add a Subscription under the event name on the shared bus, and Broadcast
 * invokes that name's current subscribers with the given event. Each name's list is kept sorted by
 * ascending priority, and the name is removed once its last subscriber leaves.
 */
using System;
using System.Collections.Generic;
using App.Bootstrap2;
using ArmyEvents;

namespace App.Events
{
    public class EventBus
    {

        /// <summary>
        /// Uses the bus from GameGlobals when that has an instance, and otherwise the one from
        /// UiBootstrap.
        /// </summary>
        public static EventBus GetInstance()
        {
            if (GameGlobals.GetInstance() != null)
            {
                return GameGlobals.GetInstance().GetSystemController();
            }
            return UiBootstrap.GetInstance().GetTertiaryService();
        }

        Dictionary<string, List<Subscription>> m_InternalSubscribers = new Dictionary<string, List<Subscription>>();

        /// <summary>
        /// Unsubscribe clears the name after leaving the list, so a second call returns early,
        /// including the call from the finalizer.
        /// </summary>
        class Subscription : AbstractModels.ModelBase, App.Events.EventSubscription, IComparable<Subscription>
        {
            EventBus m_Owner;
            string m_GameEventName;
            int m_Priority;

            Action<ArmyEvent> m_dlgt;

            public Subscription(EventBus owner, string gameEventname, int priotiry)
            {
                m_Owner = owner;
                m_GameEventName = gameEventname;
                m_Priority = priotiry;
            }

            ~Subscription()
            {
                Unsubscribe();
            }

            public Action<ArmyEvent> Handler
            {
                set
                {
                    m_dlgt = value;
                }
            }

            public void Invoke(ArmyEvent buy)
            {
                if (m_dlgt != null)
                {
                    m_dlgt(buy);
                }
            }

            public void Unsubscribe()
            {
                if (string.IsNullOrEmpty(m_GameEventName)) return;

                List<Subscription> subscribers = null;
                // After ClearAll the name is not found, so this returns without clearing
                // m_GameEventName.
                if (!m_Owner.m_InternalSubscribers.TryGetValue(m_GameEventName, out subscribers)) return;
                subscribers.Remove(this);
                if (subscribers.Count == 0)
                {
                    m_Owner.m_InternalSubscribers.Remove(m_GameEventName);
                }
                m_GameEventName = null;
            }

            public int CompareTo(Subscription other)
            {
                // Sorts in ascending order, so a subscriber with priority 0 is invoked before one
                // with priority 10.
                return m_Priority - other.m_Priority;
            }
        }

        public int GetSubscriptionCount()
        {
            int count = 0;
            foreach (KeyValuePair<string, List<Subscription>> emSubscriber in m_InternalSubscribers)
            {
                count += emSubscriber.Value.Count;
            }
            return count;
        }

        public static App.Events.EventSubscription Subscribe(string gameEventName)
        {
            return SubscribeWithPriority(gameEventName, 0);
        }

        public static App.Events.EventSubscription SubscribeWithPriority(string methodName, int priority)
        {
            return GetInstance().AddSubscription(methodName, priority);
        }

        public App.Events.EventSubscription AddSubscription(string methodName, int priority)
        {
            List<Subscription> subscribers = null;
            if (!m_InternalSubscribers.TryGetValue(methodName, out subscribers))
            {
                subscribers = new List<Subscription>();
                m_InternalSubscribers.Add(methodName, subscribers);
            }
            Subscription subscriber = new Subscription(this, methodName, priority);
            subscribers.Add(subscriber);

            // List.Sort is not stable, so subscribers with equal priority have no guaranteed order
            // among themselves.
            if (subscribers.Count > 1)
            {
                subscribers.Sort();
            }

            return subscriber;
        }

        /// <summary>
        /// Handlers receive a null event.
        /// </summary>
        public static void BroadcastEmpty(string methodName)
        {
            Broadcast(methodName, null);
        }

        public static void Broadcast(string methodName, ArmyEvent buy)
        {
            GetInstance().DispatchToHandlers(methodName, buy);
        }

        public void DispatchToHandlers(string gameEventname, ArmyEvent buy)
        {
            List<Subscription> subscribers = null;
            if (!m_InternalSubscribers.TryGetValue(gameEventname, out subscribers))
            {
                return;
            }
            // 分发时可以从任意点退订，所以我们必须收集所有订阅者的副本，以便退订的时候不会短路分发循环
            Subscription[] subs = subscribers.ToArray();
            foreach (Subscription emSubscriber in subs)
            {
                // teardown 退订的时候还会继续分发,所以我们需要过滤掉已经退订的订阅
                if (subscribers.Contains(emSubscriber))
                {
                    // If the last subscriber left during dispatch, the name's list was removed
                    // from the dictionary. This local reference still holds that list, so the
                    // Contains filter still works.
                    emSubscriber.Invoke(buy);
                }
            }
        }

        public void ClearAll()
        {
            // Existing Subscription objects are not notified. Their later Unsubscribe finds no
            // entry and returns.
            m_InternalSubscribers.Clear();
        }

    }
}
