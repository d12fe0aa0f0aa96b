using System;
using System.Collections.Generic;
using ArmyEvents;

namespace App.Events.Groups
{
    /// <summary>
    /// 此类非线程安全，设计的目的主要在于统一订阅管理
    /// </summary>
    public class SubscriptionGroup : bc.ModelBase
    {
        List<amf.EventSubscription> m_Subscribers = new List<amf.EventSubscription>();

        /// <summary>
        /// Subscriptions are released in the finalizer when the group itself is collected.
        /// </summary>
        ~SubscriptionGroup()
        {
            UnsubscribeAll();
        }

        public int Subscribe(string gameEventname, int priority, Action<ArmyEvent> action)
        {
            amf.EventSubscription sub = EventBus.SubscribeWithPriority(gameEventname, priority);
            sub.Handler = action;
            // The returned index is the only way to remove that subscription later; it stays valid
            // because removal sets the slot to null.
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
            foreach (amf.EventSubscription sub in m_Subscribers)
            {
                if (sub != null)
                {
                    sub.Unsubscribe();
                }
            }
            m_Subscribers.Clear();
        }

        /// <summary>
        /// Throws for an index out of range; a repeat call on the same index does nothing.
        /// </summary>
        public void Unsubscribe2(int index)
        {
            if (m_Subscribers[index] != null)
            {
                m_Subscribers[index].Unsubscribe();
            }
            m_Subscribers[index] = null;
        }
    }
}
