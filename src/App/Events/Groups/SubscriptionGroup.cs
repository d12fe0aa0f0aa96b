/*
 * Collects event-bus subscriptions so an owner can end them all together, or one at a time by
 * index. Subscribe registers with the bus, stores the handle and returns its position, and
 * UnsubscribeAll ends and forgets every one. A group finalized without that queues its
 * subscriptions in a shared list, which the next Subscribe call on any group ends.
 */
using System;
using System.Collections.Generic;
using ArmyEvents;

namespace App.Events.Groups
{
    /// <summary>
    /// 此类非线程安全，设计的目的主要在于统一订阅管理
    /// </summary>
    public class SubscriptionGroup : AbstractModels.ModelBase
    {
        List<App.Events.EventSubscription> m_Subscribers = new List<App.Events.EventSubscription>();

        /// <summary>
        /// Shared by all groups, and locked because finalizers run on a separate thread.
        /// </summary>
        static readonly List<App.Events.EventSubscription> s_PendingRelease = new List<App.Events.EventSubscription>();

        /// <summary>
        /// Subscriptions are queued in the finalizer when the group itself is collected, and released on the next Subscribe call.
        /// </summary>
        ~SubscriptionGroup()
        {
            lock (s_PendingRelease)
            {
                foreach (App.Events.EventSubscription sub in m_Subscribers)
                {
                    if (sub != null)
                    {
                        s_PendingRelease.Add(sub);
                    }
                }
            }
        }

        private static void ReleasePending()
        {
            App.Events.EventSubscription[] pending;
            lock (s_PendingRelease)
            {
                if (s_PendingRelease.Count == 0)
                {
                    return;
                }
                // The queue is copied and emptied under the lock, and the subscriptions are ended
                // outside it.
                pending = s_PendingRelease.ToArray();
                s_PendingRelease.Clear();
            }
            foreach (App.Events.EventSubscription sub in pending)
            {
                sub.Unsubscribe();
            }
        }

        public int Subscribe(string gameEventname, int priority, Action<ArmyEvent> action)
        {
            ReleasePending();
            App.Events.EventSubscription sub = EventBus.SubscribeWithPriority(gameEventname, priority);
            sub.Handler = action;
            // The returned index stays valid for Unsubscribe2 until UnsubscribeAll empties the
            // list.
            int index = m_Subscribers.Count;
            m_Subscribers.Add(sub);
            return index;
        }

        public int SubscribeDefault(string gameEventname, Action<ArmyEvent> action)
        {
            return Subscribe(gameEventname, 0, action);
        }

        public void UnsubscribeAll()
        {
            foreach (App.Events.EventSubscription sub in m_Subscribers)
            {
                if (sub != null)
                {
                    sub.Unsubscribe();
                }
            }
            m_Subscribers.Clear();
        }

        public void Unsubscribe2(int index)
        {
            if (m_Subscribers[index] != null)
            {
                m_Subscribers[index].Unsubscribe();
            }
            // The slot is set to null rather than removed, so other indices keep their positions.
            // An index outside the list throws ArgumentOutOfRangeException.
            m_Subscribers[index] = null;
        }
    }
}
