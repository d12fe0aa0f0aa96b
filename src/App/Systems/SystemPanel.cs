/*
 * System menu window. Most button handlers close it with Release, and some then open another
 * popup. SwitchAccount starts a coroutine that shows a loading indicator and sends a request. The
 * coroutine then waits up to five seconds for a matching LoginOut event, cleans up, shows the
 * platform toolbar and resets the game system.
 */
namespace App.Systems
{
    using global::Controls;
    using App.Events;
    using App;
    using App.Attributes;
    using ArmyEvents;
    using global::Game.Client;
    using global::Messages;
    using global::Models.Range;
    using System;
    using System.Collections;
    using global::Ui;
    using UnityEngine;

    [Name("UISystem")]
    internal class SystemPanel : BaseWindow
    {
        public void Close(StateButton bnt)
        {
            this.Release();
        }

        public void SystemButton(StateButton bnt1)
        {
            this.Release();
            GameGlobals.GetInstance().GetGuiManager().OpenSound();
        }

        public void ConsumeButton(StateButton bnt)
        {
            this.Release();
            GameGlobals.GetInstance().GetGuiManager().OpenConsumerTips();
        }

        public void SwitchAccount(StateButton bnt)
        {
            // Started on the global task manager, so the coroutine does not depend on this window.
            GameGlobals.GetInstance().TaskManager.StartTask(this.RunSwitchAccount(), 0);
        }

        private IEnumerator RunSwitchAccount()
        {
            LoginOutHandler loginOut = new LoginOutHandler();
            GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(0f, string.Empty);
            RequestSender.GetInstance().SendNoArgRequestAE();
            loginOut.loginOutSub = EventBus.Subscribe(MessageKeys.LoginOut);
            loginOut.loginOutSub.Handler = new Action<ArmyEvent>(loginOut.OnLoginOut);
            // The timeout uses unscaled time, so a changed time scale does not stretch the five
            // seconds.
            float waitTimer = 5f;
            while ((loginOut.loginOutSub != null) && (waitTimer > 0f))
            {
                waitTimer -= Time.unscaledDeltaTime;
                yield return null;
            }
            // A non-null subscription here means the wait timed out, so it is removed here. Either
            // way the reset below still runs.
            if (loginOut.loginOutSub != null)
            {
                loginOut.loginOutSub.Unsubscribe();
            }
            GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
            this.Release();
            GameGlobals.GetInstance().GetPlatformManager().ShowSdkToolbar();
            GameGlobals.ResetSystem();
        }

        public void ForumEntrance(StateButton bnt)
        {
            this.Release();
        }

        private sealed class LoginOutHandler
        {
            public EventSubscription loginOutSub;

            /// <summary>
            /// Only an event whose Max equals 0xec ends the wait. Setting the field to null is what
            /// the coroutine's loop checks for, and other events leave the subscription active.
            /// </summary>
            public void OnLoginOut(ArmyEvent args)
            {
                if ((args as RangeRecord).Max == 0xec)
                {
                    this.loginOutSub.Unsubscribe();
                    this.loginOutSub = null;
                }
            }
        }
    }
}
