/*
 * Shows the platform login page and, when constructed, fades the screen mask to transparent and
 * starts a coroutine that handles the first-run user agreement before any login. ContractPrompt
 * logs in at once with the "Auto" platform when the stored agreement flag is set. Otherwise it
 * writes the bundled agreement text to a local HTML file, hands its file URL to the SDK, and polls
 * on each step until a ContractAccept event clears the ContractHandler's subscription. Login is
 * reached from that prompt or from a platform button; it tells the SDK bridge which platform to
 * use and starts NetworkRetry. NetworkRetry waits on the platform login task and, if a session
 * results, releases the page and opens the choose screen after a one-second wait. The loginTask
 * handle is what Login checks before starting another wait.
 */
namespace LoginPlatformUI
{
    using global::Controls;
    using TaskRuntime;
    using App.Events;
    using App;
    using App.Attributes;
    using App.Yaml.Mappings;
    using ArmyEvents;
    using Messages;
    using PageBackgroundModels;
    using Phases.Waits;
    using Ui;
    using x.Game;
    using UnityEngine;
    using System.Collections;

    /// <summary>
    /// 平台登录界面(UILogin_QQWeixin)
    /// </summary>
    [Name("UILogin_QQWeixin")]
    internal class LoginPlatformPage : BaseWindow
    {
        #region 属性、字段

        /// <summary>
        /// Handle of the latest WaitForLogin coroutine. It is null until the first Login call, and
        /// Login reads it to decide whether a new attempt may start.
        /// </summary>
        private TaskHandle loginTask;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public LoginPlatformPage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // Starts a fade of the screen mask from its current color toward black with zero
            // alpha, passing 0.1 as the duration argument.
            GameGlobals.GetInstance().ScreenMask.StartTransition(new SceneMaskEffectDat_FadeToColor
            {
                m_easingType = EasingType.Default,
                m_useCurrentColor = true,
                m_targetColor = new Color(0f, 0f, 0f, 0f)
            }, 0.1f);
            // The agreement check runs as a coroutine because it has to wait across steps for the
            // agreement event. Its handle is not kept, so this page cannot stop it.
            TaskManager.Instance().StartCoroutine(this.ShowContract(), 0u);
        }

        /// <summary>
        /// Wraps a fresh ContractPrompt in state 0 that points back at this page, so the prompt can
        /// call Login when it finishes.
        /// </summary>
        private System.Collections.IEnumerator ShowContract()
        {
            return new ContractPrompt(0)
            {
                owner = this
            };
        }
        #endregion

        #region 方法
        /// <summary>
        /// 显示
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            // Each display gets a new BackgroundViewModel, which computes the background height
            // from the UI width at that moment.
            this.DataContext = new BackgroundViewModel();
        }

        private void OnClickLogin(StateButton btn)
        {
            // The clicked button's Name is passed straight through as the platform identifier, so
            // renaming a button changes what the SDK bridge receives.
            this.Login(btn.Name);
        }

        private void Login(string platform)
        {
            // Ignores the request while an earlier login task exists and its
            // __n37f32c1df4678b7211424bea() call returns false. With no earlier task, or once that
            // call returns true, a new attempt proceeds.
            if ((this.loginTask != null) && !this.loginTask.__n37f32c1df4678b7211424bea())
            {
                return;
            }

            // Builds a one-key mapping (platform set to the requested name, such as "Auto") and
            // sends it to the SDK bridge as SetPlatformType before the login wait starts.
            YamlMapping sdkRequest = new YamlMapping();
            sdkRequest.AddScalar("platform", platform);
            GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("SetPlatformType", sdkRequest);
            // Replaces loginTask with the new coroutine's handle, which the guard above reads on
            // the next call.
            this.loginTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.WaitForLogin(), 0u);
        }

        private System.Collections.IEnumerator WaitForLogin()
        {
            // Wraps a fresh NetworkRetry in state 0 with this page as owner; the page is released
            // through that owner on success.
            return new NetworkRetry(0)
            {
                owner = this
            };
        }
        #endregion

        #region 内嵌

        /// <summary>
        /// 用户协议确认回调
        /// </summary>
        private sealed class ContractHandler
        {
            /// <summary>
            /// Subscription to the ContractAccept event. ContractPrompt treats a non-null value as
            /// still waiting, so clearing it is the signal that ends the wait.
            /// </summary>
            public EventSubscription sub;

            public ContractHandler()
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
            }

            /// <summary>
            /// Runs on the ContractAccept event. It unsubscribes and nulls sub, which lets the next
            /// ContractPrompt.MoveNext leave its wait and finish with the login.
            /// </summary>
            public void OnContractClosed(ArmyEvent args)
            {
                this.sub.Unsubscribe();
                this.sub = null;
            }
        }
        #endregion

        /// <summary>
        /// 首次显示用户协议
        /// </summary>
        private sealed class ContractPrompt : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {

            private object current;
            /// <summary>
            /// Iterator position: 0 before the first step, 1 while waiting for the agreement event,
            /// and -1 while a step runs or after the end.
            /// </summary>
            private int state;
            public LoginPlatformPage owner;
            /// <summary>
            /// Application.targetFrameRate as it was before the prompt lowered it to 5; it is put
            /// back when the agreement is accepted.
            /// </summary>
            public int savedFrameRate;
            public string contractPath;
            public LoginPlatformPage.ContractHandler handler;

            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (this.state)
                {
                    case 0:
                        {
                            this.state = -1;
                            // A non-zero "xml/contract" preference means the agreement was
                            // accepted on an earlier run. The prompt is skipped, login starts with
                            // "Auto" and the iterator ends.
                            if (PlayerPrefs.GetInt("xml/contract", 0) != 0)
                            {
                                this.owner.Login("Auto");
                                return false;
                            }

                            this.handler = new LoginPlatformPage.ContractHandler();
                            GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(0f, null);
                            this.savedFrameRate = Application.targetFrameRate;
                            // The frame rate stays at 5 while the agreement is shown; the saved
                            // value is restored only on the accept path below.
                            Application.targetFrameRate = 5;
                            this.contractPath = System.IO.Path.Combine(Application.persistentDataPath, "contract.html");
                            System.IO.File.WriteAllText(this.contractPath,
                              Resources.Load<TextAsset>("tencent_contract").text);
                            GameGlobals.GetInstance().GetPlatformManager().ForwardStringToSdk("file://" + this.contractPath);
                            // The subscription and its handler are both set up before the first
                            // yield, so an accept event during the wait reaches OnContractClosed.
                            this.handler.sub = EventBus.Subscribe(MessageKeys.ContractAccept);
                            this.handler.sub.Handler = new System.Action<ArmyEvent>(this.handler.OnContractClosed);
                            break;
                        }
                    // Resumed on later steps; it only re-runs the subscription check below.
                    case 1:
                        {
                            this.state = -1;
                            break;
                        }
                    default:
                        {
                            return false;
                        }
                }

                // While the subscription is still set, yield null so the task manager calls again
                // and enters case 1.
                if (this.handler.sub != null)
                {
                    this.current = null;
                    this.state = 1;
                    return true;
                }

                // Accept path: restore the saved frame rate, set the preference to 1 so later runs
                // skip the prompt, hide the loading indicator and log in with "Auto".
                Application.targetFrameRate = this.savedFrameRate;
                PlayerPrefs.SetInt("xml/contract", 1);
                GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
                this.owner.Login("Auto");
                return false;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                // The iterator cannot be restarted; ShowContract has to create a new instance.
                throw new System.NotSupportedException();
            }

            void System.IDisposable.Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            /// <summary>
            /// Callers pass 0 so the first MoveNext runs the initial step.
            /// </summary>
            [System.Diagnostics.DebuggerHidden]
            public ContractPrompt(int initialState)
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
                this.state = initialState;
            }
        }

        /// <summary>
        /// 等待平台登录结果
        /// </summary>
        private sealed class NetworkRetry : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
        {
            private object current;
            private int state;
            public LoginPlatformPage owner;

            /// <summary>
            /// Runs in three steps. First it shows the loading indicator with the localized
            /// ruowangluo-tishi1 text and waits on the platform login task. Next, only if a session
            /// exists, it releases the page and waits one second. Last, it opens the choose screen.
            /// The no-session path and the final step both fall through to hide the loading
            /// indicator and end.
            /// </summary>
            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (this.state)
                {
                    case 0:
                        {
                            this.state = -1;
                            GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(null,
                                GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
                            // Yields a wait object wrapping the task returned by StartLoginTask;
                            // the iterator resumes in state 1 after that wait.
                            this.current = WaitFactory.CreateTaskWait(GameGlobals.GetInstance().GetPlatformManager().StartLoginTask());
                            this.state = 1;
                            return true;
                        }
                    case 1:
                        {
                            this.state = -1;
                            // A null Session after the login task hides the loading indicator and
                            // ends the iterator, leaving the page open so another platform button
                            // can be tried.
                            if (GameGlobals.GetInstance().GetPlatformManager().Session != null)
                            {
                                // The page is released first; the choose screen is opened on the
                                // step after the one-second wait.
                                this.owner.Release();
                                this.current = WaitFactory.CreateTimeWait(1f);
                                this.state = 2;
                                return true;
                            }

                            break;
                        }
                    case 2:
                        {
                            this.state = -1;
                            GameGlobals.GetInstance().GetGuiManager().OpenChoose();
                            break;
                        }
                    default:
                        {
                            return false;
                        }
                }

                // Reached on the no-session path and after OpenChoose; ends the iterator.
                GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
                return false;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                throw new System.NotSupportedException();
            }

            void System.IDisposable.Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            public NetworkRetry(int initialState)
            {
                Bootstrapper.Bootstrap3.EnsureInitialized();
                this.state = initialState;
            }
        }
    }
}
