/*
 * Runs a battle window as a task. Starting it subscribes to an event keyed by a request string and
 * shows a waiting indicator. The returned ArmyEvent then loads, initializes and arranges the
 * window. Both steps stop early while a "dungeon:battling" UI element can be found. The loaded
 * flag, set after arrangement, is what reports the task finished. Finish then unsubscribes and
 * hides the indicator, while Stop only unsubscribes.
 */
using App.Events;
using TaskRuntime;
using App;
using ArmyEvents;
using Logging;
using Scopes;
using System;
using Ui;

namespace DungeonUi2
{
    internal class DungeonBattleView : BattleBehaviour, TaskHandle
    {
        /// <summary>
        /// Stays null until Show subscribes; Hide and OnDisable check it, so calling them before a
        /// subscription leaves it alone.
        /// </summary>
        private EventSubscription subscription;
        private bool loaded;
        private Func<string> requestFactory;
        private string windowName;
        private int depth = 100;
        private string waitingName;
        /// <summary>
        /// Optional; when null, the loaded window keeps whatever DataContext it already has.
        /// </summary>
        private object dataContext;

        public DungeonBattleView(Func<string> request, string windowName, string waitingName, int depth, object dataContext)
        {
            this.waitingName = waitingName;
            this.requestFactory = request;
            this.windowName = windowName;
            this.depth = depth;
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Called once per Show that gets past the battling check; a subclass can override it to
        /// build the request without the factory.
        /// </summary>
        protected virtual string GetRequest()
        {
            return requestFactory();
        }

        public void Show()
        {
            // While a battling element exists, nothing is requested, so no subscription or waiting
            // indicator is created.
            object battling = GameGlobals.GetInstance().GetUiManager().Find("dungeon:battling");
            if (battling != null)
            {
                return;
            }
            string request = GetRequest();
            // The request string is the event key, and its reply is delivered to OnMsgReturn.
            subscription = EventBus.Subscribe(request);
            subscription.Handler = new Action<ArmyEvent>(OnMsgReturn);
            GameGlobals.GetInstance().GetGuiManager().ShowWaiting(waitingName);
        }

        private void OnMsgReturn(ArmyEvent message)
        {
            DebugLog.LogInfo(string.Concat("OnMsgReturn: ", message));
            using (new ScopeGuard("OnMsgReturn"))
            {
                // Checked again because a battling element may have appeared since Show; returning
                // here leaves loaded false, so the task never reports finished.
                object battling = GameGlobals.GetInstance().GetUiManager().Find("dungeon:battling");
                if (battling != null)
                {
                    return;
                }
                BaseWindow window = null;
                using (new ScopeGuard("LoadUI" + windowName))
                {
                    window = GameGlobals.GetInstance().GetGuiManager().LoadWindow(windowName);
                }
                using (new ScopeGuard("OnInit"))
                {
                    // The event payload initializes the window before its depth and data context
                    // are set.
                    window.OnInit(message);
                }
                using (new ScopeGuard("Depth"))
                {
                    window.Depth = depth;
                }
                using (new ScopeGuard("DataContext"))
                {
                    if (dataContext != null)
                    {
                        window.DataContext = dataContext;
                    }
                }
                using (new ScopeGuard("Show"))
                {
                    window.ArrangeWindow();
                }
                // Set last, so IsFinished turns true only after the window has been arranged.
                loaded = true;
            }
        }

        public void Initialize()
        {
        }

        public void Hide()
        {
            // Skipped if Show returned early and never subscribed.
            if (subscription != null)
            {
                subscription.Unsubscribe();
            }
            GameGlobals.GetInstance().GetGuiManager().HideWaiting(waitingName);
        }

        public void OnDisable(object sender)
        {
            if (subscription != null)
            {
                subscription.Unsubscribe();
            }
        }

        public bool IsLoaded
        {
            get { return loaded; }
        }

        public string Name
        {
            get { return windowName; }
        }

        // The task interfaces' names: the view sends its request when started, is finished once
        // the window is loaded, then hides the waiting indicator; a stop drops the subscription.
        public void OnStart()
        {
            Show();
        }

        /// <summary>
        /// Does nothing because Initialize is empty; progress comes only from the event handler.
        /// </summary>
        public void Tick()
        {
            Initialize();
        }

        public void Finish()
        {
            Hide();
        }

        public void Stop(object reason)
        {
            OnDisable(reason);
        }

        public bool IsFinished
        {
            get { return IsLoaded; }
        }

        /// <summary>
        /// The result is the window name, not the loaded window.
        /// </summary>
        public object GetResult()
        {
            return Name;
        }
    }
}
