/*
 * Shows titled messages as a vertical stack of labels near the top of the screen. Each label waits
 * about a second, then fades out over about a second. EnqueueMessage only queues an entry.
 * UpdateMessages, meant to run each frame, ages every visible entry through its wait and fade and
 * removes faded ones. It also admits at most one queued entry per call and restacks all visible
 * entries when it does.
 */
using System.Collections.Generic;
using Gui;
using App;
using AbstractModels;
using UiFactories;
using UnityEngine;

namespace Messaging
{
    class GlobalMessenger : ModelBase
    {
        /// <summary>
        /// Delay counts down the wait before fading, Lifetime and Alpha drive the fade, and Widgets
        /// caches every child widget so the alpha reaches all of them.
        /// </summary>
        private class GlobalMessageEntry : ModelBase
        {
            public string Title;
            public string Body;

            public GameObject Root;
            public float Delay;
            public float Lifetime;
            public float Alpha;
            public UIWidget[] Widgets;

        }

        Queue<GlobalMessageEntry> queue = new Queue<GlobalMessageEntry>();
        List<GlobalMessageEntry> list = new List<GlobalMessageEntry>();
        GameObject parent;

        public GlobalMessenger()
        {
            this.parent = NGUITools.AddChild(GameGlobals.Instance().GetGuiManager().UiRoot.gameObject);
            this.parent.name = "GlobalMessage";

            UIPanel panel = this.parent.AddComponent<UIPanel>();
            panel.depth = 152;
        }

        public void EnqueueMessage(string title, string message)
        {
            GlobalMessageEntry info = new GlobalMessageEntry();
            info.Title = title;
            info.Body = message;
            // Both values are placeholders; UpdateMessages overwrites them with Delay 1 and
            // Lifetime -1 when the entry leaves the queue.
            info.Delay = -1;
            info.Lifetime = -1;
            this.queue.Enqueue(info);
        }
        public void UpdateMessages()
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                GlobalMessageEntry info = this.list[i];
                // One entry's lifecycle: Delay runs from 1 down past 0, then the next branch sets
                // Lifetime and Alpha to 1. Both then drop by deltaTime each frame, and the entry
                // is removed once Lifetime goes negative, about two seconds after it appeared.
                if (info.Lifetime > 0)
                {
                    info.Lifetime -= Time.deltaTime;
                    info.Alpha -= Time.deltaTime;
                    // On the last frame Alpha can fall below zero, so clamping keeps the alpha
                    // handed to the widgets within 0 to 1.
                    info.Alpha = Mathf.Clamp01(info.Alpha);
                    foreach (UIWidget widget in info.Widgets)
                    {
                        widget.alpha = info.Alpha;
                    }
                    if (info.Lifetime < 0)
                    {
                        UnityEngine.Object.Destroy(info.Root);
                        this.list.RemoveAt(i);
                        // Steps back so the entry shifted into index i by RemoveAt is still
                        // visited this frame.
                        i--;
                    }
                }
                else if (info.Delay < 0)
                { 
                    info.Lifetime = 1;
                    info.Alpha = 1;
                }
                else
                {
                    info.Delay -= Time.deltaTime;
                }
            }

            // Below 5 visible entries, a new one is always admitted; at 8 or more, never. From 5
            // to 7, list[0] surely exists thanks to short-circuit evaluation, and Lifetime is -1
            // during the wait, so admission is blocked only while the oldest entry is in the first
            // half second of its fade.
            if (this.list.Count < 5 || (this.list.Count < 8 && this.list[0].Lifetime < 0.5f))
            {
                const float SPACE = 22;
                if (this.queue.Count > 0)
                {
                    GlobalMessageEntry info = this.queue.Dequeue();
                    info.Root = WidgetFactory.CreateMoneyLabel(info.Title, info.Body, this.parent);
                    info.Widgets = info.Root.GetComponentsInChildren<UIWidget>();
                    info.Delay = 1;
                    info.Lifetime = -1;
                    // Only x = 0 (horizontally centred) survives, because the restack loop below
                    // overwrites y.
                    info.Root.transform.localPosition = new Vector3(0, GuiManager.ScreenHeight / 2 - 160, 0);
                    this.list.Add(info);

                    // The stack starts at ScreenHeight / 2 - 200 + Count * 22 and drops 22 per
                    // entry in list order, so the oldest is on top. With ScreenHeight 640 and 3
                    // entries, the y values are 186, 164 and 142. Positions change only when an
                    // entry is admitted.
                    float y = GuiManager.ScreenHeight / 2 - 200 + this.list.Count * SPACE;
                    foreach (GlobalMessageEntry item in this.list)
                    {
                        Vector3 p = item.Root.transform.localPosition;
                        p.y = y;
                        item.Root.transform.localPosition = p;
                        y -= SPACE;
                    }
                }
            }
        }
    }
}
