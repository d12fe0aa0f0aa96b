/*
 * Forwards GUI lock change events to a callback when the event's name matches a control's UILock.
 * It subscribes in SetDelegate and unsubscribes when the Unity object is destroyed.
 */
using System;
using App.Events;
using ArmyEvents;
using Controls;
using Messages;
using Models.Name;
using UnityEngine;

namespace x.xGUI.MonoBehavior
{
    class UILockNotifier : MonoBehaviour
    {
        Action<bool> m_onLockChanged;
        App.Events.EventSubscription m_sub;

        /// <summary>
        /// The handler reads con.UILock and m_onLockChanged when each event arrives, so later
        /// changes to either take effect.
        /// </summary>
        public void SetDelegate(ControlElement con, Action<bool> callback)
        {
            m_onLockChanged = callback;
            m_sub = EventBus.Subscribe (MessageKeys.GuiLockChanged);
            m_sub.Handler = new Action<ArmyEvent>(args => {
                var uiLockEventArgs = (object)args as NameRecord;
                if (uiLockEventArgs.Name == con.UILock) {
                    if (m_onLockChanged != null) {
                        m_onLockChanged.Invoke (uiLockEventArgs.Flag);
                    }
                };
            });
        }

        void OnDestroy()
        {
            if(m_sub != null)
            {
                m_sub.Unsubscribe();
            }
        }
    }
}
