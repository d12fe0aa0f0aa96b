/*
 * Shows queued broadcast texts one at a time as a label that scrolls right to left across the
 * upper part of the screen. EnqueueMessage only stores an entry; UpdateScroll is meant to run once
 * per frame. It moves the active label, destroys it once its right edge has left the screen, and
 * only then builds a label for the next queued entry. Every label is a child of the single panel
 * object made in the constructor.
 */
using System.Collections.Generic;
using Gui;
using App;
using App.Text2;
using AbstractModels;
using UiFactories;
using UnityEngine;

namespace Broadcast
{
    class BroadcastMessenger : ModelBase
    {
        /// <summary>
        /// Per-message record; Root and Label stay null while the entry waits in the queue and are
        /// filled when UpdateScroll takes it.
        /// </summary>
        private class BroadcastEntry : ModelBase
        {
            public string Text;

            public GameObject Root;
            public UILabel Label;
            public float DisplayTime;
        }

        /// <summary>
        /// queue holds waiting entries and list holds on-screen ones; list gains an entry only when
        /// it is empty, so it never holds more than one.
        /// </summary>
        Queue<BroadcastEntry> queue = new Queue<BroadcastEntry>();
        List<BroadcastEntry> list = new List<BroadcastEntry>();
        GameObject parent;

        public BroadcastMessenger()
        {
            this.parent = NGUITools.AddChild(GameGlobals.Instance().GetGuiManager().UiRoot.gameObject);
            this.parent.name = "Broadcast";

            UIPanel panel = this.parent.AddComponent<UIPanel>();
            // NGUI draws panels with a higher depth over those with a lower one, so this value
            // sets where broadcasts sit among the other UI panels.
            panel.depth = 106;
        }

        public void EnqueueMessage(string message)
        {
            BroadcastEntry info = new BroadcastEntry();
            info.Text = ColorPalette.YellowColor + message;
            info.DisplayTime = -1;
            this.queue.Enqueue(info);
        }
        public void UpdateScroll()
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                BroadcastEntry info = this.list[i];
                Vector3 p = info.Root.transform.localPosition;
                // Moves at 200 units per second regardless of frame rate; at a deltaTime of 0.02
                // the label moves 4 units left.
                p.x = p.x - Time.deltaTime * 200f;
                // With a left pivot, x is the label's left edge, so x plus width is its right
                // edge; with ScreenWidth 960 and width 300, the label is removed once x drops
                // below -780.
                if (p.x + info.Label.width < - GuiManager.ScreenWidth / 2)
                {
                    UnityEngine.Object.Destroy(info.Root);
                    this.list.RemoveAt(i);
                    // Steps back so the entry that RemoveAt shifted into index i is not skipped.
                    i--;
                }
                else
                {
                    info.Root.transform.localPosition = p;
                }
            }
            // A new message starts only after the previous one has scrolled off, so broadcasts
            // never overlap.
            if (this.list.Count < 1 && this.queue.Count > 0)
            {
                BroadcastEntry info = this.queue.Dequeue();
                info.Label = WidgetFactory.CreateLabel("txt", "font-normal", this.parent);
                info.Label.fontSize = 20;
                info.Label.pivot = UIWidget.Pivot.Left;
                info.Label.text = ColorPalette.YellowColor + info.Text;
                info.Root = info.Label.gameObject;
                info.DisplayTime = 1;
                // x = ScreenWidth / 2 is the right screen edge, so with the left pivot the text
                // starts just off-screen and scrolls in; y is 106 units below the top edge.
                info.Root.transform.localPosition =  new Vector3(GuiManager.ScreenWidth / 2, GuiManager.ScreenHeight / 2 - 106, 0);
                this.list.Add(info);
            }
        }
    }
}
