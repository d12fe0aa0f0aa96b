/*
 * Central manager for an NGUI-based Unity client's screen UI. InitGui builds a UI root that
 * survives scene loads, with its orthographic camera and a drag panel, and fits the UI size and
 * scale to the screen's aspect ratio. It then registers templates and subscribes handlers for
 * battle, scene, actor and network events. Windows are loaded from settings under GUIXml/ by
 * LoadPopup, given a depth from the shared constants and arranged; they are indexed by runtime
 * type in openPopups and kept in popupSet for per-frame rearranging. Other windows are opened
 * through EnqueueRequest, which hands a request delegate to a load task de-duplicated by name.
 * Floating texts such as damage numbers, status labels, HP bars and reward floats are contexts
 * under a lazily created 3D parent, aged and moved by UpdateFloatingTexts. InitGui must run before
 * UpdateFrame or HandleMouseInput, which use the objects it creates.
 */
namespace Gui
{
    /// <summary>
    /// Window and floating-text state is per instance, while screen size, UI size and scale live in
    /// static fields shared by every instance and by the static coordinate conversions.
    /// </summary>
    public class GuiManager
    {
        /// <summary>
        /// Higher depth draws on top. The main panel, the battle round view and the world boss
        /// window sit at this background depth of 5, behind regular windows.
        /// </summary>
        public const int DepthBackground = 5;

        public const int DepthSeven = 7;

        /// <summary>
        /// OpenLotteryActivity sets the literal 6, which equals this value.
        /// </summary>
        public const int DepthSix = 6;

        /// <summary>
        /// The lazily created 3D parent that holds floating texts uses this panel depth, below the
        /// background windows at 5.
        /// </summary>
        public const int DepthUiParent = 3;

        /// <summary>
        /// Most full-screen windows use 100. Tabs at 101 draw just above them, and loading screens
        /// at 110 cover both.
        /// </summary>
        public const int DepthWindow = 100;

        public const int DepthTab = 101;

        /// <summary>
        /// This has the same value as DepthTab, so the two are interchangeable.
        /// </summary>
        public const int DepthTabAlias = 101;

        /// <summary>
        /// The function-unlock window sits at 90, just under regular windows at 100.
        /// </summary>
        public const int DepthFunctionUnlock = 90;

        /// <summary>
        /// Loading screens at 110 cover windows and tabs but stay under popups at 150.
        /// OpenTreasureBox uses the literal 110, the same value.
        /// </summary>
        public const int DepthLoading = 110;

        /// <summary>
        /// OpenRest uses this constant, and OpenMuteAndSkip sets the same value as the literal 50.
        /// </summary>
        public const int DepthRest = 50;

        public const int DepthQuarter = 4;

        public const int DepthThree = 3;

        /// <summary>
        /// Small boxes use 150: the drop-down lists, reward and compound boxes, the equipment tip,
        /// the arena box and similar. Message and input boxes sit one above, at 151.
        /// </summary>
        public const int DepthPopup = 150;

        public const int DepthMessageBox = 151;

        /// <summary>
        /// 200 and 201 lie between message boxes at 151 and the drag panel at 300.
        /// </summary>
        public const int DepthTopmost = 201;

        public const int DepthAlmostHighest = 200;

        public const int DepthPopupAlt = 152;

        /// <summary>
        /// ResolveNoticeParam tests the literal 106 for talisman notices, which is this same value.
        /// </summary>
        public const int TalismanTypeCode = 106;

        /// <summary>
        /// The drag panel and tooltips both set the literal 300, not this constant.
        /// </summary>
        public const int DepthDragPanel = 300;

        public const int DepthHighest = 400;

        /// <summary>
        /// UpdateFrame assigns this to the quit box. The disconnect and VIP recharge boxes use the
        /// literal 401, the same value.
        /// </summary>
        public const int DepthQuitBox = 401;

        /// <summary>
        /// AddFloatingText names its label font with this same string literal, and InitGui loads
        /// Comm/Fonts/font-normal to give it a replacement.
        /// </summary>
        public const string FontNormalName = "font-normal";

        /// <summary>
        /// Created by InitGui and kept across scene loads. It is the parent of the drag panel and
        /// of the 3D floating-text parent.
        /// </summary>
        private UIRoot uiRoot;

        /// <summary>
        /// This is created in the constructor, not in InitGui, so RegisterTemplate can use it while
        /// InitGui runs. TemplateHost and GetTemplateRegistry expose it.
        /// </summary>
        private TemplateRegistries.TemplateRegistry templateRegistry;

        /// <summary>
        /// Every floating text is parented here. The field is null until first use and is rebuilt
        /// after ClearFloatingTexts destroys it.
        /// </summary>
        private UnityEngine.GameObject uiParent3D;

        private UICamera uiCamera;

        /// <summary>
        /// The live floating-text contexts. AddFloatingText appends to the list, and
        /// UpdateFloatingTexts ages the entries and removes expired ones.
        /// </summary>
        private System.Collections.Generic.List<Effects.Context.EffectContext> floatingTexts;

        /// <summary>
        /// Each actor has at most one status-label context. HideStatusEffect removes an entry, and
        /// ClearFloatingTexts empties the dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<Actor.ActorController, Effects.Context.EffectContext> statusEffects;

        /// <summary>
        /// Holds every event subscription InitGui makes.
        /// </summary>
        private App.Events.Groups.SubscriptionGroup subscriptions;

        /// <summary>
        /// The one tooltip currently tracked. ShowTooltip replaces it and HideTooltip releases it.
        /// </summary>
        private Tooltips.Tooltip tooltip;

        /// <summary>
        /// The drop-down list opened most recently. HandleMouseInput closes it on a press outside
        /// any DropDownListTag.
        /// </summary>
        private Ui.BaseWindow dropDownList;

        private Messaging.GlobalMessenger globalMessenger;

        private Broadcast.BroadcastMessenger broadcastMessenger;

        private UIPanel dragPanel;

        /// <summary>
        /// Backs the named marks of SaveAccountSetting, RemoveAccountSetting and HasAccountSetting,
        /// and their aliases such as AddBlock and IsBlocked.
        /// </summary>
        private App.UnlockGuard.UnlockManager unlockManager;

        /// <summary>
        /// Non-null while a quit box is open. UpdateFrame opens a new one only when this is null.
        /// </summary>
        private Ui.BaseWindow quitMessageBox;

        /// <summary>
        /// Values that EvaluateCondition looks up by key. IsDebug is set in the constructor and
        /// AllowGuestLogin in InitGui.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> conditionValues;

        /// <summary>
        /// Request-driven loads that are still running. EnqueueRequest searches this list by name,
        /// and UpdateFrame prunes finished ones.
        /// </summary>
        private System.Collections.Generic.List<DungeonUi2.DungeonBattleView> pendingLoads;

        /// <summary>
        /// Screen size in pixels, read once when the type initialises. No code here updates it when
        /// the resolution changes later.
        /// </summary>
        public static int ScreenWidth;

        public static int ScreenHeight;

        /// <summary>
        /// The 960x640 design resolution that the UI size is fitted against.
        /// </summary>
        public static int DesignWidth;

        public static int DesignHeight;

        /// <summary>
        /// UI size in UI units. InitGui overwrites the values set by the static constructor.
        /// </summary>
        public static int UiHeight;

        public static int UiWidth;

        /// <summary>
        /// UI units per screen pixel on each axis. ScreenToUi and UiToScreen rely on this.
        /// </summary>
        public static UnityEngine.Vector2 UiScale;

        /// <summary>
        /// Prefix that LoadSettings puts in front of every markup and template name.
        /// </summary>
        private static readonly string XmlRoot;

        /// <summary>
        /// Holds one window per runtime type. GetPopup, CloseAll, CountExclusivePopups and the
        /// close-all handler read it.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.Type, Ui.BaseWindow> openPopups;

        /// <summary>
        /// Every window that HandleMouseInput rearranges each frame, including windows no longer
        /// indexed in openPopups.
        /// </summary>
        private System.Collections.Generic.HashSet<Ui.BaseWindow> popupSet;

        /// <summary>
        /// The single tiny loading indicator, or null when none is shown.
        /// </summary>
        private x.Game.MonoBehavior.TinyLoading tinyLoading;

        /// <summary>
        /// Set by SetCloseNpcTalkPending and consumed by CloseNpcTalkIfPending.
        /// </summary>
        private bool closeNpcTalkPending;

        /// <summary>
        /// These defaults assume the wide-screen case. InitGui recomputes UiWidth, UiHeight and
        /// UiScale, so read them only after InitGui has run.
        /// </summary>
        static GuiManager()
        {
            GuiManager.ScreenWidth = UnityEngine.Screen.width;
            GuiManager.ScreenHeight = UnityEngine.Screen.height;
            GuiManager.DesignWidth = 960;
            GuiManager.DesignHeight = 640;
            GuiManager.UiHeight = GuiManager.DesignHeight;
            // UI height is fixed at the design height and width follows the aspect ratio. For
            // example, at 1920x1080 the width is 1920/1080*640 = 1137.
            GuiManager.UiWidth = (int)((float)UnityEngine.Screen.width / UnityEngine.Screen.height * GuiManager.UiHeight);
            // For example, at 1920x1080 the scale is 1137/1920 ≈ 0.592 across and 640/1080 ≈ 0.593
            // down. The two differ slightly because UiWidth is truncated.
            GuiManager.UiScale = new UnityEngine.Vector2((float)GuiManager.UiWidth / UnityEngine.Screen.width, (float)GuiManager.UiHeight / UnityEngine.Screen.height);
            // LoadSettings turns a name such as Bag into GUIXml/Bag.
            GuiManager.XmlRoot = "GUIXml/";
        }

        /// <summary>
        /// Only the collections, the template registry and the IsDebug condition are set up here.
        /// The UI root, camera, messengers and unlock manager wait for InitGui, so UpdateFrame,
        /// HandleMouseInput and SendChatMessage fail before it runs.
        /// </summary>
        public GuiManager()
        {
            this.floatingTexts = new System.Collections.Generic.List<Effects.Context.EffectContext>();
            this.statusEffects = new System.Collections.Generic.Dictionary<Actor.ActorController, Effects.Context.EffectContext>();
            this.subscriptions = new App.Events.Groups.SubscriptionGroup();
            this.conditionValues = new System.Collections.Generic.Dictionary<string, object>();
            this.pendingLoads = new System.Collections.Generic.List<DungeonUi2.DungeonBattleView>();
            this.openPopups = new System.Collections.Generic.Dictionary<System.Type, Ui.BaseWindow>();
            this.popupSet = new System.Collections.Generic.HashSet<Ui.BaseWindow>();
            // The value is stored as a boxed bool, so a condition on IsDebug must carry a bool
            // ExpectedValue to match.
            this.conditionValues["IsDebug"] = UnityEngine.Debug.isDebugBuild;
            this.templateRegistry = new TemplateRegistries.TemplateRegistry();
        }

        /// <summary>
        /// Run once before the per-frame methods. A second call would build a second UI root and
        /// drag panel, and the fields would point at the new ones.
        /// </summary>
        public void InitGui()
        {
            UnityEngine.Debug.Log("Init GUIManager");
            // Stays empty for every language except Chinese and Traditional, so the font is left
            // untouched for them.
            string text = string.Empty;
            x.Game.GUI.MultiLanguageType m_multiLanguageType = App.Localization.TextLocalizer.currentLanguage;
            if (x.Game.GUI.MultiLanguageType.Chinese == m_multiLanguageType)
            {
                text = "font-chs";
            }
            else
            {
                if (x.Game.GUI.MultiLanguageType.Traditional == m_multiLanguageType)
                {
                    text = "font-cht";
                }
            }

            UIFont component;
            // The replacement font is set only for the two Chinese variants. Other languages keep
            // the normal font as loaded.
            if (!string.IsNullOrEmpty(text))
            {
                component = App.GameGlobals.Instance().GetResourceManager().LoadAsset<UIFont>("Comm/Fonts/font-normal");
                // NGUI sends labels that use a font with a replacement to that replacement, so
                // every label referencing font-normal draws with the chosen Chinese font.
                component.replacement = App.GameGlobals.Instance().GetResourceManager().LoadAsset<UIFont>("Comm/Fonts/" + text);
            }

            UnityEngine.GameObject gameObject = new UnityEngine.GameObject("UIRoot");
            // The root survives scene loads. Windows and floating texts parented to it persist
            // until released or until DestroyUiRoot.
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            this.uiRoot = gameObject.AddComponent<UIRoot>();
            this.uiRoot.scalingStyle = UIRoot.Scaling.Constrained;
            Pooling.ObjectPool objectPoolManager = App.GameGlobals.Instance().GetConfigManager();
            PoolKeys.PoolKey poolKey = PoolKeys.PoolKey.Instance;
            // The pool's factory is CreateMaskSprite, which makes a bare GameObject holding only a
            // UISprite, registered under the PoolKey singleton.
            objectPoolManager.RegisterPrefab(poolKey, new System.Func<UnityEngine.GameObject>(GuiManager.CreateMaskSprite));
            // Screens at least as wide as 960:640 (1.5) keep the height at 640 and widen the UI.
            // Narrower screens keep the width at 960 and grow the height instead.
            float num = (float)GuiManager.ScreenWidth / GuiManager.ScreenHeight;
            if (num >= (float)GuiManager.DesignWidth / GuiManager.DesignHeight)
            {
                UnityEngine.Debug.Log("wide screen");
                // For example, at 2340x1080 the ratio 2.17 counts as wide, manualHeight stays at
                // 640, and UiWidth = 640*2340/1080 = 1386 after truncation.
                this.uiRoot.manualHeight = GuiManager.UiHeight;
                GuiManager.UiWidth = (int)((float)GuiManager.DesignHeight * GuiManager.ScreenWidth / GuiManager.ScreenHeight);
            }
            else
            {
                UnityEngine.Debug.Log("normal screen");
                // For example, at 1024x768 the ratio 1.333 is below 1.5, so manualHeight =
                // 960*768/1024 = 720, UiHeight = 720 and UiWidth = 720*1024/768 = 960.
                this.uiRoot.manualHeight = GuiManager.DesignWidth * GuiManager.ScreenHeight / GuiManager.ScreenWidth;
                GuiManager.UiHeight = (int)((float)GuiManager.DesignWidth * GuiManager.ScreenHeight / GuiManager.ScreenWidth);
                // Recomputing the width from the new height gives back about 960, the design
                // width, up to truncation. At 1280x1024 this is 768*1280/1024 = 960.
                GuiManager.UiWidth = (int)((float)GuiManager.UiHeight * GuiManager.ScreenWidth / GuiManager.ScreenHeight);
            }

            // UiScale converts screen pixels into UI units. ScreenToUi and UiToScreen depend on it
            // matching the branch taken above.
            GuiManager.UiScale = new UnityEngine.Vector2((float)GuiManager.UiWidth / GuiManager.ScreenWidth, (float)GuiManager.UiHeight / GuiManager.ScreenHeight);
            UnityEngine.Camera camera = gameObject.AddComponent<UnityEngine.Camera>();
            // Clearing only depth lets the UI draw over whatever the scene cameras have already
            // rendered.
            camera.clearFlags = UnityEngine.CameraClearFlags.Depth;
            camera.orthographic = true;
            // With an orthographic size of 1 and clip planes at -2 and 2, the camera sees a thin
            // slab around the root's plane.
            camera.orthographicSize = 1f;
            camera.farClipPlane = 2f;
            camera.nearClipPlane = -2f;
            // This camera draws only the GUI layer. Objects on other layers are invisible to it
            // until moved onto GUI.
            camera.cullingMask = x.Game.Layers.GUIMask;
            // The high camera depth makes this camera render after scene cameras, so the UI stays
            // on top.
            camera.depth = 30f;
            camera.useOcclusionCulling = false;
            camera.layerCullSpherical = true;
            UICamera uicamera = gameObject.AddComponent<UICamera>();
            // UI_3D makes NGUI raycast against 3D colliders, limited here to the GUI layer by
            // eventReceiverMask.
            uicamera.eventType = UICamera.EventType.UI_3D;
            uicamera.eventReceiverMask = x.Game.Layers.GUIMask;
            uicamera.allowMultiTouch = false;
            // A touch that moves less than 200 pixels still counts as a click rather than a drag.
            uicamera.touchClickThreshold = 200f;
            this.uiCamera = uicamera;
            // The root goes on the GUI layer so both of the camera's masks include it.
            gameObject.layer = x.Game.Layers.GUI;
            // A panel on the root itself renders widgets placed directly under the root.
            gameObject.AddComponent<UIPanel>();
            // The drag panel is placed under the UI root with depth 300, above popups and message
            // boxes, so dragged items render over them.
            gameObject = new UnityEngine.GameObject("Drag");
            gameObject.layer = x.Game.Layers.GUI;
            this.dragPanel = gameObject.AddComponent<UIPanel>();
            this.dragPanel.depth = 300;
            // Parented under the root, so the panel survives scene loads with it and is destroyed
            // by DestroyUiRoot.
            UiFactories.WidgetFactory.AttachToParent(gameObject, this.uiRoot.gameObject);
            this.templateRegistry.Flush();
            // Most handlers cast the event to the record type they expect. An event of another
            // concrete type raised under these keys throws InvalidCastException in its handler.
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.BattleEndTransitionFinish, new System.Action<ArmyEvents.ArmyEvent>(this.OnBattleEndTransitionFinish));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.BattleBlackInit, new System.Action<ArmyEvents.ArmyEvent>(this.OnBattleBlackInit));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.BattleBlackQuit, new System.Action<ArmyEvents.ArmyEvent>(this.OnBattleBlackQuit));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.BattlePreBlackQuit, new System.Action<ArmyEvents.ArmyEvent>(this.OnBattlePreBlackQuit));
            // Scene-loaded handling is subscribed with priority 1000, unlike the default
            // subscriptions here, so its order among other listeners differs from theirs.
            this.subscriptions.Subscribe(Messages.MessageKeys.SceneLoaded, 1000, new System.Action<ArmyEvents.ArmyEvent>(this.OnSceneLoaded));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.SceneStartLoad, new System.Action<ArmyEvents.ArmyEvent>(this.OnSceneStartLoad));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.ActorCreate, new System.Action<ArmyEvents.ArmyEvent>(this.OnActorCreate));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.ActorDestroy, new System.Action<ArmyEvents.ArmyEvent>(this.OnActorDestroy));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.ActorDamage, new System.Action<ArmyEvents.ArmyEvent>(this.OnActorDamage));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.ActorReactor, new System.Action<ArmyEvents.ArmyEvent>(this.OnActorReactor));
            // The reward key goes to HandleExpFx, which floats experience and member rewards. The
            // buff key goes to HandleRewardFx, which floats a buff name over the main player.
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.DungeonBattleReward, new System.Action<ArmyEvents.ArmyEvent>(this.HandleExpFx));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.DungeonAddBuff, new System.Action<ArmyEvents.ArmyEvent>(this.HandleRewardFx));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.NetLoginEnd, new System.Action<ArmyEvents.ArmyEvent>(this.OnNetLoginEnd));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.GuiCloseAllWindow, new System.Action<ArmyEvents.ArmyEvent>(this.OnCloseAllWindows));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.QuestList, new System.Action<ArmyEvents.ArmyEvent>(this.OnQuestList));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.NetRealDisconnect, new System.Action<ArmyEvents.ArmyEvent>(this.OnNetRealDisconnect));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.NetSystemMessage, new System.Action<ArmyEvents.ArmyEvent>(this.OnSystemMessage));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.VipRechargeNotice, new System.Action<ArmyEvents.ArmyEvent>(this.OnVipRecharge));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.ErrorCodeNotice, new System.Action<ArmyEvents.ArmyEvent>(this.OnNetErrorCode));
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.NetLoginReturn, new System.Action<ArmyEvents.ArmyEvent>(this.OnNetLoginReturn));
            // LoadSettings resolves each name under GUIXml/, for example
            // GUIXml/Templates/DockButton, before it is handed to the template registry.
            this.RegisterTemplate("Templates/DockButton");
            this.RegisterTemplate("Templates/ActivityButton");
            this.RegisterTemplate("Templates/BuffBar");
            this.RegisterTemplate("Templates/MailBar");
            this.RegisterTemplate("Templates/ResourceNumberView");
            this.RegisterTemplate("BossHeadUC");
            this.RegisterTemplate("UCFormationItem");
            this.RegisterTemplate("Templates/ItemDescription");
            this.RegisterTemplate("PageTabs");
            this.RegisterTemplate("Templates/LimitDescription");
            this.RegisterTemplate("Templates/MergeItemDescription");
            this.RegisterTemplate("Templates/ExchangeDescription");
            this.RegisterTemplate("Templates/ArmyBase");
            this.RegisterTemplate("Templates/Card");
            this.RegisterTemplate("Templates/BarracksBase");
            // These are created only here. UpdateFrame, SendChatMessage and ShowMailNotice use the
            // messengers, and the account-setting methods use the unlock manager.
            this.globalMessenger = new Messaging.GlobalMessenger();
            this.broadcastMessenger = new Broadcast.BroadcastMessenger();
            this.unlockManager = new App.UnlockGuard.UnlockManager();
            // The guest-login condition is true unless the platform config value is exactly "0".
            // EvaluateCondition on this key throws before InitGui has run.
            this.conditionValues["AllowGuestLogin"] = App.GameGlobals.Instance().GetPlatformManager().GetAppSetting("X_ALLOW_GUEST_LOGIN") != "0";
        }

        /// <summary>
        /// Per-frame work covers pending loads, the chat and broadcast messengers, the markup work
        /// counter and the Escape quit box. Floating texts, popups and tooltips are handled in
        /// HandleMouseInput.
        /// </summary>
        public void UpdateFrame()
        {
            // Removing finished loads first lets an EnqueueRequest later in this frame start a new
            // load for a name whose previous load has just completed.
            this.pendingLoads.RemoveAll(GuiManager.IsLoadFinished);
            // Queued chat notices from SendChatMessage are processed here, once per frame.
            this.globalMessenger.UpdateMessages();
            this.broadcastMessenger.UpdateScroll();
            UiMarkup.MarkupLoader.ResetWorkCounter();
            // The quit box is reference-tracked so repeated Escape presses open only one. Each of
            // its callbacks clears the field so the next press can open it again.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && this.quitMessageBox == null)
            {
                string message = App.GameGlobals.Instance().GetDataManager().GetLocalizer().Localize("xitong-tuichuyouxi");
                Game.MessageBox.MessageBox2.ButtonType buttonType = Game.MessageBox.MessageBox2.ButtonType.YES_OR_NO;
                // All three callbacks clear quitMessageBox. Only the confirm also quits the
                // application.
                this.quitMessageBox = this.OpenQuitMessageBox(message, buttonType, new System.Action(this.OnQuitConfirmed), new System.Action(this.OnQuitCancelled), new System.Action(this.OnQuitClosed));
                // Depth 401 puts the quit box above everything else, including drag panel content
                // at 300.
                this.quitMessageBox.Depth = GuiManager.DepthQuitBox;
            }
        }

        public void SetCloseNpcTalkPending(bool pending)
        {
            this.closeNpcTalkPending = pending;
        }

        public void CloseNpcTalkIfPending()
        {
            if (this.closeNpcTalkPending)
            {
                App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.CloseNpcTalkWindow);
            }

            // The flag is cleared even when nothing was sent, so each SetCloseNpcTalkPending(true)
            // leads to at most one CloseNpcTalkWindow broadcast.
            this.SetCloseNpcTalkPending(false);
        }

        public void CloseDropDownList()
        {
            this.GetPopup<Chat3.ChatPanel>();
            if (null != this.dropDownList)
            {
                this.dropDownList.Release();
            }
        }

        /// <summary>
        /// Besides input, this ages and moves floating texts and rearranges dirty popups and the
        /// tooltip. Without this call, floating texts never expire and never follow their anchors.
        /// </summary>
        public void HandleMouseInput()
        {
            this.UpdateFloatingTexts();
            // Only windows that have been arranged once are re-arranged, and only when they are
            // marked dirty.
            foreach (Ui.BaseWindow window in this.popupSet)
            {
                // The walk covers popupSet, not openPopups, so a window pushed out of openPopups
                // by a newer window of its type is still rearranged here.
                if (window.HasArranged())
                {
                    window.ArrangeIfDirty();
                }
            }

            if (null != this.tooltip)
            {
                this.tooltip.ArrangeIfDirty();
            }

            // A new press, from the mouse or the first touch, hides the tooltip. It closes the
            // drop-down list unless the press lands inside an object tagged DropDownListTag.
            if (UnityEngine.Input.GetMouseButtonDown(0) || (0 < UnityEngine.Input.touchCount && UnityEngine.Input.touches[0].phase == UnityEngine.TouchPhase.Began))
            {
                this.HideTooltip();
                // Touch id 0 is NGUI's first touch. Its current object is whatever the press
                // landed on.
                UICamera.MouseOrTouch mouseOrTouch = UICamera.GetTouch(0);
                // FindInParents checks the pressed object and each of its ancestors, so a press
                // anywhere inside a DropDownListTag hierarchy keeps the list open.
                if (this.dropDownList != null && mouseOrTouch != null && mouseOrTouch.current != null && NGUITools.FindInParents<x.Game.MonoBehavior.DropDownListTag>(mouseOrTouch.current) == null)
                {
                    this.CloseDropDownList();
                }
            }
        }

        /// <summary>
        /// The depth-300 panel under the UI root, null before InitGui.
        /// </summary>
        public UIPanel DragPanel
        {
            get
            {
                return this.dragPanel;
            }
        }

        public void DestroyUiRoot()
        {
            // DestroyImmediate removes the root with all its children, including the drag panel
            // and 3D parent, within this call rather than at the end of the frame.
            UnityEngine.Object.DestroyImmediate(this.uiRoot.gameObject);
        }

        private void OnNetRealDisconnect(ArmyEvents.ArmyEvent evt)
        {
            // A real disconnect leaves a single OK box whose only outcome is a client reset.
            string message = App.GameGlobals.Instance().GetCurrentUserData().Localize("duanxianchuli-chongqi");
            Game.MessageBox.MessageBox2.ButtonType buttonType = Game.MessageBox.MessageBox2.ButtonType.OK;
            // Confirming and closing the box both broadcast SystemReset, so every way out of the
            // dialog resets the client.
            Ui.BaseWindow item = this.OpenMessageBox(message, buttonType, new System.Action(GuiManager.OnReloadConfirmed), null, new System.Action(GuiManager.OnReloadClosed));
            // 401 is the value of DepthQuitBox, so this box sits above popups, message boxes and
            // drag content.
            item.Depth = 401;
            x.Game.SceneMaskEffectDat_FadeToColor param1 = new x.Game.SceneMaskEffectDat_FadeToColor();
            param1.m_easingType = x.Game.EasingType.Default;
            param1.m_useCurrentColor = true;
            param1.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 0f);
            // This fades the screen mask to a fully transparent black over 0.1 seconds, starting
            // from its current colour.
            App.GameGlobals.Instance().ScreenMask.StartTransition(param1, 0.1f);
        }

        /// <summary>
        /// With a nonzero recharge amount, the player sees a box. If the VIP level from the table
        /// differs from the stored one, the stored level is updated only when that box is
        /// confirmed. With no recharge, the level is synced silently.
        /// </summary>
        private void OnVipRecharge(ArmyEvents.ArmyEvent evt)
        {
            App.Localization.TextLocalizer localizer = App.GameGlobals.Instance().GetDataManager().GetLocalizer();
            int exp = App.GameGlobals.Instance().GetLocalPlayerState().Profile.Exp;
            // The VIP row is chosen from the player's accumulated experience, not from the stored
            // VIP level.
            ItemWrappers.ItemRef<App.Config.Profiles.ProfileStats> vipInfo = App.GameGlobals.Instance().GetDataManager().GetVipTable().FindByExp(exp);
            if (App.GameGlobals.Instance().GetLocalPlayerState().Profile.RechargeAmount != 0)
            {
                Ui.BaseWindow window = null;
                // GetStat01 of that row is the value compared against, and later written to, the
                // stored VIP level.
                if (App.GameGlobals.Instance().GetLocalPlayerState().Profile.VipLevel == vipInfo.Value.GetStat01())
                {
                    string message = localizer.LocalizeFormat("vip-chongzhifankui", new object[]
                    {
                        "Count",
                        App.GameGlobals.Instance().GetLocalPlayerState().Profile.RechargeAmount
                    });
                    // When the level has not changed, the box just reports the recharge amount
                    // with no callback.
                    window = App.GameGlobals.Instance().GetGuiManager().OpenMessageBox(message, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
                }
                else
                {
                    string message2 = localizer.LocalizeFormat("vip-chongzhishengji", new object[]
                    {
                        "Count",
                        App.GameGlobals.Instance().GetLocalPlayerState().Profile.RechargeAmount,
                        "Lv",
                        vipInfo.Value.GetStat01()
                    });
                    GuiManager guiManager = App.GameGlobals.Instance().GetGuiManager();
                    Game.MessageBox.MessageBox2.ButtonType buttonType = Game.MessageBox.MessageBox2.ButtonType.OK;
                    // The closure reads vipInfo when the box is confirmed. The level written is
                    // the one found when the event arrived, even if experience changes meanwhile.
                    System.Action onOkCallback = delegate
                    {
                        App.GameGlobals.Instance().GetLocalPlayerState().Profile.VipLevel = vipInfo.Value.GetStat01();
                    };
                    window = guiManager.OpenMessageBox(message2, buttonType, onOkCallback, null, null);
                }

                // Both boxes get depth 401, the same as the disconnect and quit boxes.
                window.Depth = 401;
            }
            else
            {
                // No recharge means no box: the level from the table is written directly.
                App.GameGlobals.Instance().GetLocalPlayerState().Profile.VipLevel = vipInfo.Value.GetStat01();
            }
        }

        /// <summary>
        /// Server notice parameters are flattened into alternating key/value pairs for
        /// LocalizeFormat. The localisation key is "xitongxiaoxi" followed by the notice type.
        /// </summary>
        private void OnSystemMessage(ArmyEvents.ArmyEvent evt)
        {
            // The cast throws if NetSystemMessage carries any other record type.
            Models.Properties.PropertiesRecord notice = (Models.Properties.PropertiesRecord)evt;
            // There are two slots per parameter. For type 71 with RewardId "150000" and Count "3",
            // the array holds RewardId, the coloured item name, Count and "3", in the dictionary's
            // order.
            object[] param1 = new object[notice.Params.Count * 2];
            int num = 0;

            using (System.Collections.Generic.Dictionary<string, string>.Enumerator enumerator = notice.Params.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<string, string> current = enumerator.Current;
                    param1[num++] = current.Key;
                    // The key is passed on unchanged, and only the value goes through
                    // ResolveNoticeParam.
                    param1[num++] = this.ResolveNoticeParam(notice.NoticeType, current.Key, current.Value);
                }
            }

            // For notice type 71 the localisation key is xitongxiaoxi71.
            string message = App.GameGlobals.Instance().GetCurrentUserData().LocalizeFormat("xitongxiaoxi" + notice.NoticeType.ToString(), param1);
            // The text goes out through the global messenger, like any chat notice, with an empty
            // extra.
            this.SendChatMessage(message, string.Empty);
        }

        /// <summary>
        /// Maps raw notice parameter values to display names for specific notice types and keys.
        /// Anything unmatched, or an id missing from its table, falls back to the raw string.
        /// int.Parse throws on non-numeric values for the matched keys.
        /// </summary>
        private string ResolveNoticeParam(int type, string id, string s)
        {
            // String == compares content, so the key must be exactly RewardId, case included.
            if (71 == type && "RewardId" == id)
            {
                int num = int.Parse(s);
                // For notice type 71, ids from 140000 to 169999 inclusive are looked up in the
                // item table and prefixed with a level colour. All other reward ids go through
                // GetRewardName.
                if (num >= 140000 && num <= 169999)
                {
                    // A missing item returns the raw id string rather than throwing.
                    var itemRefReward = App.GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(num);
                    if (itemRefReward == null)
                    {
                        return s;
                    }

                    Game.Items3.ItemRecord item = itemRefReward.Value;
                    // The colour code is chosen from the item's GetStat12 value and placed in
                    // front of the item name.
                    return App.Text2.ColorPalette.GetLevelColor(item.GetStat12()) + item.name;
                }

                // For example, 170000 lies outside the item range and goes to GetRewardName.
                return Client.Utilities.GameHelpers.GetRewardName(num);
            }
            else
            {
                // Types 1021 to 1024 share one rule: their Name value is an id in the item info
                // table.
                if (1021 == type || 1022 == type || 1023 == type || 1024 == type)
                {
                    if ("Name" == id)
                    {
                        int num2 = int.Parse(s);
                        ItemWrappers.ItemRef<App.Net.Items.ItemInfo> itemRef = App.GameGlobals.Instance().GetDataManager().GetItemInfoTable().GetItem(num2);
                        if (itemRef != null)
                        {
                            return itemRef.Value.name;
                        }

                    }
                }

                // This is also reached after the 1021 to 1024 block when no item was found. For
                // those types every later check fails, so the raw string is returned.
                if (103 == type && "Name" == id)
                {
                    int num3 = int.Parse(s);
                    ItemWrappers.ItemRef<UnitRecords.UnitRecord> itemRef2 = App.GameGlobals.Instance().GetDataManager().GetUnitTable().GetItem(num3);
                    if (itemRef2 != null)
                    {
                        return itemRef2.Value.name;
                    }

                }
                else
                {
                    if (104 == type && "mountsId" == id)
                    {
                        int num4 = int.Parse(s);
                        ItemWrappers.ItemRef<App.Data.Unit.UnitData> itemRef3 = App.GameGlobals.Instance().GetDataManager().GetMountTable().GetItem(num4);
                        if (itemRef3 != null)
                        {
                            return itemRef3.Value.Name;
                        }

                    }
                    else
                    {
                        if (105 == type && "partnerId" == id)
                        {
                            int num5 = int.Parse(s);
                            ItemWrappers.ItemRef<GameData.HeroData> itemRef4 = App.GameGlobals.Instance().GetDataManager().GetHeroTable().GetItem(num5);
                            if (itemRef4 != null)
                            {
                                return itemRef4.Value.name;
                            }

                        }
                        else
                        {
                            if (106 == type && "talismanId" == id)
                            {
                                int num6 = int.Parse(s);
                                ItemWrappers.ItemRef<GameData.Items.ItemInfo> itemRef5 = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(num6);
                                if (itemRef5 != null)
                                {
                                    return itemRef5.Value.name;
                                }

                            }
                        }
                    }
                }
            }

            // Any unmatched type or key, and any id with no table entry, ends here with the raw
            // value.
            return s;
        }

        private void OnQuestList(ArmyEvents.ArmyEvent evt)
        {
        }

        /// <summary>
        /// Only exclusive windows are closed, and the window named in the request is spared.
        /// </summary>
        private void OnCloseAllWindows(ArmyEvents.ArmyEvent evt)
        {
            // The cast throws if GuiCloseAllWindow carries another record type. A null Window in
            // the request spares nothing.
            Models.Buff.BuffRecord closeRequest = (Models.Buff.BuffRecord)evt;
            // Windows are collected before any is released, so openPopups is not changed while it
            // is being enumerated.
            System.Collections.Generic.List<Ui.BaseWindow> list = new System.Collections.Generic.List<Ui.BaseWindow>();
            foreach (System.Collections.Generic.KeyValuePair<System.Type, Ui.BaseWindow> current in this.openPopups)
            {
                // Comparison is by reference, so only that exact window is spared. Non-exclusive
                // windows are always kept.
                if (current.Value != closeRequest.Window && current.Value.IsExclusive)
                {
                    list.Add(current.Value);
                }
            }

            using (System.Collections.Generic.List<Ui.BaseWindow>.Enumerator enumerator2 = list.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    Ui.BaseWindow current2 = enumerator2.Current;
                    current2.Release();
                }
            }
        }

        /// <summary>
        /// Before a battle starts every exclusive window is released.
        /// </summary>
        public void CloseBattlePanels()
        {
            this.CloseAll();
        }

        /// <summary>
        /// Every exclusive window is released, as on GuiCloseAllWindow with no window spared.
        /// </summary>
        public void CloseAll()
        {
            System.Collections.Generic.List<Ui.BaseWindow> list = new System.Collections.Generic.List<Ui.BaseWindow>();
            // Only windows indexed in openPopups are seen. An older window of the same type that
            // LoadPopup dropped from the index is not released here.
            foreach (System.Collections.Generic.KeyValuePair<System.Type, Ui.BaseWindow> current in this.openPopups)
            {
                if (current.Value.IsExclusive)
                {
                    list.Add(current.Value);
                }
            }

            foreach (Ui.BaseWindow window in list)
            {
                window.Release();
            }
        }

        /// <summary>
        /// The battle round view is opened before the main UI and world boss panels are released.
        /// </summary>
        private void OnBattleBlackInit(ArmyEvents.ArmyEvent evt)
        {
            // The event carries the controller that the battle round view model is built from.
            Models.Animal.AnimalRecord notice = (Models.Animal.AnimalRecord)evt;
            // OpenBattleRound does not arrange, so the view model is assigned first and the window
            // is arranged afterwards.
            Ui.BaseWindow item = this.OpenBattleRound();
            item.DataContext = new BattleUi.BattleRoundViewModel(notice.Controller);
            item.ArrangeWindow();
            // The main panel shares background depth 5 with the battle round view and is released
            // once the round view is up.
            item = this.GetPopup<MainUi.MainUiPanel>();
            if (item != null)
            {
                item.Release();
            }

            item = this.GetPopup<App.WorldBoss.WorldBossPanel>();
            if (item != null)
            {
                item.Release();
            }
        }

        /// <summary>
        /// For the arena battle record, a task that waits until the arena box is confirmed is added
        /// to the battle's task list, holding the transition until then.
        /// </summary>
        private void OnBattlePreBlackQuit(ArmyEvents.ArmyEvent evt)
        {
            Models.Group.GroupRecord record = (Models.Group.GroupRecord)evt;
            // The arena battle is recognised by reference equality between the report and the
            // object stored under pvP:battleRecord.
            if (record.Battle.GetContext().Report != null && record.Battle.GetContext().Report == App.GameGlobals.Instance().GetUiManager().Find("pvP:battleRecord"))
            {
                TaskRuntime.TaskHandle item = App.GameGlobals.Instance().TaskManager.StartCoroutine(this.WaitArenaBoxClosed(), 0u);
                // Adding the handle to record.Tasks is what ties the arena box wait to this
                // battle's exit.
                record.Tasks.Add(item);
            }
        }

        /// <summary>
        /// Completes only after the arena box's confirm callback runs. If the box is never
        /// confirmed, this waits indefinitely.
        /// </summary>
        private System.Collections.IEnumerator WaitArenaBoxClosed()
        {
            bool ok = false;
            // The box's confirm sets the captured flag, which the loop below polls once per frame.
            App.GameGlobals.Instance().GetGuiManager().OpenArenaBox(delegate
            {
                ok = true;
            });
            while (!ok)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Only Equal comparisons are supported; any other comparison throws. An unknown key, or a
        /// key stored with a null value, also throws rather than evaluating to false.
        /// </summary>
        public bool EvaluateCondition(Conditions2.Condition2 condition)
        {
            if (Conditions2.Condition2.ConditionType.Equal == condition.Comparison)
            {
                object value = null;
                // TryGetValue leaves value null for a missing key, so a missing key and a
                // null-valued key both reach the throw.
                this.conditionValues.TryGetValue(condition.Operand, out value);
                if (value == null)
                {
                    throw new System.NotSupportedException("Invalid condition key: " + condition.Operand);
                }

                // object.Equals compares boxed values by type as well as value, so a bool stored
                // here never equals a string "true" or an int 1.
                bool ok = object.Equals(value, condition.ExpectedValue);
                // For example, IsDebug with ExpectedValue true gives true in a debug build. With
                // Negated set, the same condition gives false.
                if (condition.Negated)
                {
                    ok = !ok;
                }

                return ok;
            }
            else
            {
                throw new System.NotSupportedException();
            }
        }

        private void OnBattleEndTransitionFinish(ArmyEvents.ArmyEvent evt)
        {
        }

        /// <summary>
        /// The first matching battle origin decides which screen to return to. Afterwards the
        /// battle round panel is always released and the main panel reopened.
        /// </summary>
        private void OnBattleBlackQuit(ArmyEvents.ArmyEvent evt)
        {
            Models.Group.GroupRecord record = (Models.Group.GroupRecord)evt;
            // Here pvP:battleRecord is read with Get. An arena battle returns to the fight temple
            // on its ArenaTab page.
            if (record.Battle.GetContext().Report != null && record.Battle.GetContext().Report == App.GameGlobals.Instance().GetUiManager().Get("pvP:battleRecord"))
            {
                App.GameGlobals.Instance().GetGuiManager().OpenFightTemple(typeof(Arena.ArenaTab));
                // When both rank reward keys are present, another arena box wait starts. This one
                // is not added to any task list, so nothing is held up by it.
                if (App.GameGlobals.Instance().GetUiManager().Find("PvP:rankReward1") != null && App.GameGlobals.Instance().GetUiManager().Find("PvP:rankReward2") != null)
                {
                    App.GameGlobals.Instance().TaskManager.StartCoroutine(this.WaitArenaBoxClosed(), 0u);
                }
            }
            else
            {
                // Find guards the cast, so the value from Get is cast to BattleType only when
                // RushBattleType exists.
                if (App.GameGlobals.Instance().GetUiManager().Find("RushBattleType") != null && record.Battle.GetContext().BattleType == (x.Game.BattleType)App.GameGlobals.Instance().GetUiManager().Get("RushBattleType"))
                {
                    App.GameGlobals.Instance().GetGuiManager().OpenRush();
                }
                else
                {
                    if (App.GameGlobals.Instance().GetUiManager().Find("PvE:skillPreview") != null)
                    {
                        App.GameGlobals.Instance().GetGuiManager().OpenSkill();
                    }
                    else
                    {
                        // TenCut records are stored as a list of reports and searched below.
                        // Without a match, no screen is opened for this branch.
                        if (record.Battle.GetContext().Report != null && App.GameGlobals.Instance().GetUiManager().Find("TenCut:battleRecord") != null)
                        {

                            System.Collections.Generic.List<Protocol.Battle.BattleReport> list = (System.Collections.Generic.List<Protocol.Battle.BattleReport>)App.GameGlobals.Instance().GetUiManager().Get("TenCut:battleRecord");
                            using (System.Collections.Generic.List<Protocol.Battle.BattleReport>.Enumerator enumerator = list.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    Protocol.Battle.BattleReport current = enumerator.Current;
                                    // The report is matched by reference against the stored
                                    // records. Only the first match marks the battle end and opens
                                    // the panel.
                                    if (record.Battle.GetContext().Report == current)
                                    {
                                        App.GameGlobals.Instance().GetUiManager().Put("TenCut:battleEnd", true);
                                        App.GameGlobals.Instance().GetGuiManager().OpenFightTemple(typeof(TenCutPanels.TenCutPanel));
                                        break;

                                    }
                                }
                            }
                        }
                        else
                        {
                            // The island screen reopens when the report is the object stored under
                            // IslandBattleRecord.
                            if (record.Battle.GetContext().Report != null && record.Battle.GetContext().Report == App.GameGlobals.Instance().GetUiManager().Get("IslandBattleRecord"))
                            {
                                App.GameGlobals.Instance().GetGuiManager().OpenIsland();
                            }
                        }
                    }
                }
            }

            // These releases and the main panel reopen run after every branch, including when no
            // battle origin matched.
            Ui.BaseWindow item = this.GetPopup<BattleUi.BattleRoundPanel>();
            if (item != null)
            {
                item.Release();
            }
            // So is the battle beast's energy window.
            item = this.GetPopup<AnimalBattleUi.AnimalBattleView>();
            if (item != null)
            {
                item.Release();
            }

            // OpenMainPanel returns null in single mode or while the spawner is initialised, so
            // the main panel may stay closed after the battle.
            this.OpenMainPanel();
        }

        /// <summary>
        /// There is at most one tiny loading indicator. Delay and text apply only when it is
        /// created, so later calls return the existing one unchanged.
        /// </summary>
        public x.Game.MonoBehavior.TinyLoading ShowTinyLoading(System.Nullable<float> delay = default(System.Nullable<float>), string text = null)
        {
            if (this.tinyLoading == null)
            {
                // A fresh object is created whenever HideTinyLoading has cleared the field.
                UnityEngine.GameObject gameObject = new UnityEngine.GameObject("TinyLoading");
                // This is parented to the screen mask camera, not the UI root, so the indicator
                // stays visible while the mask covers the UI.
                UiFactories.WidgetFactory.AttachToParent(gameObject, App.GameGlobals.Instance().ScreenMaskUI.Camera.gameObject);
                this.tinyLoading = gameObject.AddComponent<x.Game.MonoBehavior.TinyLoading>();
                if (delay.HasValue)
                {
                    // Without a delay no timer is set on the indicator.
                    this.tinyLoading.SetTimer(delay.Value);
                }

                if (text != null)
                {
                    this.tinyLoading.SetText(text);
                }
            }

            return this.tinyLoading;
        }

        public x.Game.MonoBehavior.TinyLoading GetTinyLoading()
        {
            return this.tinyLoading;
        }

        public void HideTinyLoading()
        {
            if (this.tinyLoading != null)
            {
                // Clearing the field lets the next ShowTinyLoading build a new indicator with its
                // own delay and text.
                this.tinyLoading.Delete();
                this.tinyLoading = null;
            }
        }

        /// <summary>
        /// No main panel is opened in single mode or while the spawner is initialised. An already
        /// open main panel is returned instead of loading a duplicate.
        /// </summary>
        public Ui.BaseWindow OpenMainPanel()
        {
            if (App.GameGlobals.Instance().GetSingleMode().IsActive || Spawning.SpawnerController.IsInitialized())
            {
                return null;
            }

            Ui.BaseWindow window = this.GetPopup<MainUi.MainUiPanel>();
            if (window != null)
            {
                return window;
            }

            // The main markup loads at background depth, behind every regular window.
            window = this.LoadPopup("main");
            window.Depth = GuiManager.DepthBackground;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenActorBattle()
        {
            // Neither depth nor arrangement is set here. ShowHpBar assigns the HP bar model and
            // arranges the window itself.
            return this.LoadPopup("ActorBattle");
        }

        public Ui.BaseWindow OpenBattleRound()
        {
            Ui.BaseWindow window = this.LoadPopup("BattleRound");
            // Not arranged here. OnBattleBlackInit arranges it after setting the view model.
            window.Depth = GuiManager.DepthBackground;
            return window;
        }

        public Ui.BaseWindow OpenBattlePause()
        {
            Ui.BaseWindow window = this.LoadPopup("BattlePause");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenBattleWin(Game.Party.Party2 party, int value)
        {
            Ui.BaseWindow window = this.LoadPopup("BattleWin");
            window.Depth = GuiManager.DepthWindow;
            // The reward model is built from the party and value before arrangement, so layout
            // sees the rewards.
            window.DataContext = new DungeonRewardPages.DungeonRewardPages(party, value);
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenExcitingActivity()
        {
            Ui.BaseWindow window = this.LoadPopup("ExcitingActivity");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenStoryTalk(bool right)
        {
            Ui.BaseWindow item;
            if (right)
            {
                // StoryTalkR and StoryTalkL are separate markups for the two speaker sides.
                item = this.LoadPopup("StoryTalkR");
            }
            else
            {
                item = this.LoadPopup("StoryTalkL");
            }

            item.Depth = GuiManager.DepthWindow;
            item.ArrangeWindow();
            return item;
        }

        public Ui.BaseWindow OpenLoading(bool shortLoading)
        {
            Ui.BaseWindow item;
            if (shortLoading)
            {
                item = this.LoadPopup("ShortLoading");
            }
            else
            {
                item = this.LoadPopup("LongLoading");
            }

            // Depth 110 keeps loading screens over windows and tabs but under popups.
            item.Depth = GuiManager.DepthLoading;
            item.ArrangeWindow();
            return item;
        }

        public Ui.BaseWindow OpenGoodsCompound()
        {
            Ui.BaseWindow window = this.LoadPopup("GoodsCompound");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenFunctionToUnlock(int functionId)
        {
            Ui.BaseWindow item = this.LoadPopup("FunctionToUnlock");
            item.Depth = GuiManager.DepthFunctionUnlock;
            // The markup is expected to supply a FunctionUnlockViewModel as DataContext. Otherwise
            // model is null and LoadFunction throws.
            FunctionUnlockModels.FunctionUnlockViewModel model = item.DataContext as FunctionUnlockModels.FunctionUnlockViewModel;
            model.LoadFunction(functionId);
            item.ArrangeWindow();
            return item;
        }

        public Ui.BaseWindow OpenLogin()
        {
            Ui.BaseWindow window = this.LoadPopup("Login");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenMuteAndSkip()
        {
            Ui.BaseWindow item = this.LoadPopup("MuteAndSkip");
            // Literal 50, the same value as DepthRest.
            item.Depth = 50;
            item.ArrangeWindow();
            return item;
        }

        public Ui.BaseWindow OpenThanksTest()
        {
            Ui.BaseWindow window = this.LoadPopup("ThanksTest");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenMysteriousBusinessman(int id)
        {
            // The delegate captures id, sends the shop request for that id and returns ShopInfo as
            // the reply key.
            this.EnqueueRequest(delegate
            {
                Game.Client.RequestSender.GetInstance().SendPairRequestH(App.GameGlobals.Instance().GetNetManager().GetSessionId(), id);
                return Messages.MessageKeys.ShopInfo;
            }, "MysteriousBusinessman", "MysteriousBusinessmanShopInfo", 100, null);
            // Always null: the window comes from the queued task, not from this call.
            return null;
        }

        public Ui.BaseWindow OpenExchange()
        {
            Ui.BaseWindow window = this.LoadPopup("Exchange");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenDungeonHero()
        {
            Ui.BaseWindow window = this.LoadPopup("DungeonHero");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenNormalShop()
        {
            // Returns null, because the shop window comes from the queued task.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestNormalShop), "NormalShop", "ShopInfo", GuiManager.DepthWindow, null);
            return null;
        }

        public Ui.BaseWindow OpenAddFriendBox()
        {
            Ui.BaseWindow window = this.LoadPopup("AddFriendBox");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenLimitShop()
        {
            Ui.BaseWindow window = this.LoadPopup("LimitShop");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSearchGod()
        {
            Ui.BaseWindow window = this.LoadPopup("SearchGod");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public void OpenSocialAndWhisper()
        {
            // RequestSocial does not call RequestSender. It registers a platform callback and
            // returns SocialInfo, the key that OnEndpointsReceived later broadcasts.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestSocial), "SocialAndWhisper", "UISocialAndWhisper", GuiManager.DepthWindow, null);
        }

        public Ui.BaseWindow OpenTestingActivity()
        {
            Ui.BaseWindow window = this.LoadPopup("TestingActivity");
            // Uses DepthTab, one above plain windows at 100.
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenChatRoom()
        {
            Ui.BaseWindow window = this.LoadPopup("ChatRoom");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenLuckyTurnTable()
        {
            Ui.BaseWindow window = this.LoadPopup("LuckyTurnTable");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenWorldBoss()
        {
            Ui.BaseWindow window = this.LoadPopup("WorldBoss");
            window.Depth = GuiManager.DepthBackground;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenLuckyPartner()
        {
            Ui.BaseWindow window = this.LoadPopup("LuckyPartner");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenAssistant()
        {
            Ui.BaseWindow window = this.LoadPopup("Assistant");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenEquipmentChoose()
        {
            Ui.BaseWindow window = this.LoadPopup("EquipmentChoose");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenBag()
        {
            Ui.BaseWindow window = this.LoadPopup("Bag");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenChoose()
        {
            Ui.BaseWindow window = this.LoadPopup("Choose");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public void OpenArmy()
        {
            // The request is named Army, so repeated calls while it is pending share one task.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestArmy), "Army", "UIArmy", GuiManager.DepthWindow, null);
        }

        public void OpenTreasure()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestTreasure), "Treasure", "UITreasure", GuiManager.DepthWindow, null);
        }

        public Ui.BaseWindow OpenTreasureBox()
        {
            Ui.BaseWindow window = this.LoadPopup("TreasureBox");
            // Literal 110, the same value as DepthLoading.
            window.Depth = 110;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmyWindow()
        {
            Ui.BaseWindow window = this.LoadPopup("Army");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyReward()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyReward");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenRank()
        {
            Ui.BaseWindow window = this.LoadPopup("Rank");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenPub()
        {
            Ui.BaseWindow window = this.LoadPopup("Pub");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenLotteryActivity()
        {
            Ui.BaseWindow window = this.LoadPopup("LotteryActivity");
            // Literal 6, the same value as DepthSix.
            window.Depth = 6;
            window.ArrangeWindow();
            return window;
        }

        public void OpenInheritance()
        {
            // The name is Inheritance but the xml is CombatInfo, the markup that several tab
            // requests also use.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestCombatInfo), "Inheritance", "CombatInfo", GuiManager.DepthWindow, null);
        }

        /// <summary>
        /// Requests are de-duplicated by name. While a load with the same name is still pending,
        /// the existing task is returned and no second request is sent.
        /// </summary>
        public TaskRuntime.TaskHandle EnqueueRequest(System.Func<string> request, string name, string xmlName, int depth = GuiManager.DepthWindow, object data = null)
        {
            // Matching is by name only. OpenTabPlayer, OpenTabFormation and OpenTabAddStar all use
            // xmlName CombatInfo under different names, so all three can be pending at once.
            DungeonUi2.DungeonBattleView view = this.pendingLoads.Find(delegate(DungeonUi2.DungeonBattleView pending)
            {
                return pending.Name == name;
            });
            // For example, two OpenArmy calls in one frame both get the first view, and only one
            // DungeonBattleView is created.
            if (view != null)
            {
                // The pending view itself is returned, since DungeonBattleView serves as the task
                // handle.
                return view;
            }

            view = new DungeonUi2.DungeonBattleView(request, name, xmlName, depth, data);
            App.GameGlobals.Instance().TaskManager.StartTask(view, 0u);
            // Finished loads are dropped from pendingLoads once per frame in UpdateFrame. After
            // that, the same name can be requested again.
            this.pendingLoads.Add(view);
            return view;
        }

        /// <summary>
        /// While a dungeon battle is in progress, the raids window opens instead. An already open
        /// dungeon window is reused.
        /// </summary>
        public Ui.BaseWindow OpenDungeon()
        {
            // While Notices.IsBattle is set, the dungeon raids window opens and any open dungeon
            // window is left alone.
            if (App.GameGlobals.Instance().GetLocalPlayerState().Notices.IsBattle)
            {
                return this.OpenDungeonRaids();
            }

            DungeonWindow.DungeonWindow item = this.GetPopup<DungeonWindow.DungeonWindow>();
            if (item != null)
            {
                return item;
            }

            Ui.BaseWindow window = this.LoadPopup("Dungeon");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSkill()
        {
            Ui.BaseWindow window = this.LoadPopup("Skill");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenDungeonRaids()
        {
            Ui.BaseWindow window = this.LoadPopup("DungeonRaids");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyList()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyList");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyCreate()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyCreate");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabMyArmy()
        {
            Ui.BaseWindow window = this.LoadPopup("TabMyArmy");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyShop()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyShop");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyApply()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyApply");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmySet()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmySet");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyMessage()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyMessage");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyActivity()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyActivity");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabArmyTech()
        {
            Ui.BaseWindow window = this.LoadPopup("TabArmyTech");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabOtherArmy()
        {
            Ui.BaseWindow window = this.LoadPopup("TabOtherArmy");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenAnimal()
        {
            Ui.BaseWindow window = this.LoadPopup("Animal");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenNpcTalk()
        {
            Ui.BaseWindow window = this.LoadPopup("NpcTalk");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenQuest()
        {
            Ui.BaseWindow window = this.LoadPopup("Quest");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSound()
        {
            Ui.BaseWindow window = this.LoadPopup("Sound");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSystem()
        {
            Ui.BaseWindow window = this.LoadPopup("System");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenMount()
        {
            Ui.BaseWindow window = this.LoadPopup("Mount");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTest()
        {
            Ui.BaseWindow window = this.LoadPopup("test");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// This cast throws if the loaded FightTemple markup does not produce a FightTempleView.
        /// </summary>
        public Ui.BaseWindow OpenFightTemple(System.Type type)
        {
            Ui.BaseWindow window = this.LoadPopup("FightTemple");
            ((FightTemple.FightTempleView)window).TargetPageType = type;
            // TargetPageType has already been set when the depth is applied and the window
            // arranged.
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public void OpenArena()
        {
            // The arena and hero rank tabs load through server requests at tab depth 101.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestArena), "TabArena", "TabArena", GuiManager.DepthTab, null);
        }

        public void OpenHeroRank()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestHeroRank), "TabHeroRank", "TabHeroRank", GuiManager.DepthTab, null);
        }

        public Ui.BaseWindow OpenTabTenCut()
        {
            Ui.BaseWindow window = this.LoadPopup("TabTenCut");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabFightShop()
        {
            Ui.BaseWindow window = this.LoadPopup("TabFightShop");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenBuyNote()
        {
            Ui.BaseWindow window = this.LoadPopup("BuyNote");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenRewardAny()
        {
            Ui.BaseWindow window = this.LoadPopup("RewardAny");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// The list is placed at (posX, -posY): the Y coordinate is flipped for the arrange bounds.
        /// </summary>
        public Ui.BaseWindow OpenDropDownList(int posX, int posY, string firstText, string secondText, string thirdText, System.Collections.Generic.List<string> textsList, bool flag, System.Action callback)
        {
            Ui.BaseWindow window = this.LoadPopup("DropDownList");
            App.DropDown.Models.DropDownListModel model = new App.DropDown.Models.DropDownListModel(firstText, secondText, thirdText, textsList, callback, flag);
            // OwnerPanel points back at the window, and dropDownList takes it from there.
            model.OwnerPanel = window;
            // Only the latest drop-down list is tracked. Opening another replaces the reference
            // without releasing the previous one.
            this.dropDownList = model.OwnerPanel;
            window.DataContext = model;
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            // The window is arranged once to get its size, then its bounds are moved and it is
            // arranged again. For posX 120 and posY 40 the list lands at (120, -40).
            App.Layout.ArrangeRect bounds = window.GetArrangedBounds();
            bounds.X = posX;
            bounds.Y = -posY;
            window.Arrange(bounds);
            return window;
        }

        public Ui.BaseWindow OpenGetPartners()
        {
            Ui.BaseWindow window = this.LoadPopup("GetPartners");
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// Unlike OpenDropDownList, this sets the transform's local position directly with Y
        /// unflipped.
        /// </summary>
        public Ui.BaseWindow OpenDropDownListAt(int posX, int posY, string firstText, string secondText, string thirdText, string fourthText, System.Collections.Generic.List<string> textsList, bool flag, System.Action callback)
        {
            Ui.BaseWindow window = this.LoadPopup("DropDownList");
            // This model constructor takes a fourth text.
            App.DropDown.Models.DropDownListModel model = new App.DropDown.Models.DropDownListModel(firstText, secondText, thirdText, fourthText, textsList, callback, flag);
            model.OwnerPanel = window;
            this.dropDownList = model.OwnerPanel;
            window.DataContext = model;
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            // Set after ArrangeWindow, so this position overrides wherever arrangement put the
            // window. For example, (120, 40) stays (120, 40).
            window.GameObject.transform.localPosition = new UnityEngine.Vector3(posX, posY, 0f);
            return window;
        }

        /// <summary>
        /// Message boxes use depth 151, just above ordinary popups at 150. The dialog is filled in
        /// before arrangement so layout sees the final text and buttons.
        /// </summary>
        public Ui.BaseWindow OpenMessageBox(string message, Game.MessageBox.MessageBox2.ButtonType buttonType, System.Action onYes, System.Action onNo = null, System.Action onClose = null)
        {
            Ui.BaseWindow window = this.LoadPopup("MessageBox");
            ConfirmDialogs.ConfirmDialog dialog = new ConfirmDialogs.ConfirmDialog();
            dialog.Listener = window;
            window.DataContext = dialog;
            window.Depth = GuiManager.DepthMessageBox;
            dialog.ShowDialog(message, buttonType, onYes, onNo, onClose);
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenQuitMessageBox(string message, Game.MessageBox.MessageBox2.ButtonType buttonType, System.Action onYes, System.Action onNo = null, System.Action onClose = null)
        {
            // A separate QuitMessageBox markup with the same dialog setup as OpenMessageBox.
            // UpdateFrame then raises its depth to 401.
            Ui.BaseWindow window = this.LoadPopup("QuitMessageBox");
            ConfirmDialogs.ConfirmDialog dialog = new ConfirmDialogs.ConfirmDialog();
            dialog.Listener = window;
            window.DataContext = dialog;
            window.Depth = GuiManager.DepthMessageBox;
            dialog.ShowDialog(message, buttonType, onYes, onNo, onClose);
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenMessageBoxWithButtons(string message, Game.MessageBox.MessageBox2.ButtonType buttonType, string yesButtonText, string noButtonText, System.Action onYes, System.Action onNo = null, System.Action onClose = null)
        {
            Ui.BaseWindow window = this.LoadPopup("MessageBox");
            ConfirmDialogs.ConfirmDialog dialog = new ConfirmDialogs.ConfirmDialog();
            dialog.Listener = window;
            window.DataContext = dialog;
            window.Depth = GuiManager.DepthMessageBox;
            // ShowWithLabels puts the given texts on the buttons in place of the defaults.
            dialog.ShowWithLabels(message, buttonType, yesButtonText, noButtonText, onYes, onNo, onClose);
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenInputBoxSimple(App.MessageBox.MessageBoxModel.MessageType messageType, string description, System.Action<string> okCallback)
        {
            App.Localization.TextLocalizer localizer = App.GameGlobals.Instance().GetCurrentUserData();
            // The button labels come from the localiser keys btn-queding and renwu-quxiao. The
            // cancel and description-change callbacks are left null.
            return this.OpenInputBox(messageType, description, localizer.Translate("btn-queding", false), localizer.Translate("renwu-quxiao", false), okCallback, null, null);
        }

        public Ui.BaseWindow OpenInputBox(App.MessageBox.MessageBoxModel.MessageType messageType, string description, string okText, string cancelText, System.Action<string> okCallback, System.Action cancelCallback = null, System.Func<string, string> changeDescriptionByTextFunc = null)
        {
            Ui.BaseWindow window = this.LoadPopup("InputBox");
            App.MessageBox.MessageBoxModel model = new App.MessageBox.MessageBoxModel();
            window.DataContext = model;
            window.Depth = GuiManager.DepthMessageBox;
            // The model is initialised after it becomes DataContext and before arrangement.
            model.Initialize(messageType, description, okText, cancelText, okCallback, cancelCallback, changeDescriptionByTextFunc);
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// If the once-only message is not pending, the callback runs immediately and no box is
        /// shown. Otherwise the pending flag is cleared before the box opens, so it shows only
        /// once.
        /// </summary>
        public void OpenRewardMessageOnce(int messageId, int value, System.Action callback)
        {
            if (!App.GameGlobals.Instance().GetLocalPlayerState().OnceMessages.IsPending(messageId, value))
            {
                if (callback != null)
                {
                    callback();
                }

                return;
            }

            // The pending flag is cleared by messageId alone, before the box is built.
            App.GameGlobals.Instance().GetLocalPlayerState().OnceMessages.SetPending(messageId, false);
            Ui.BaseWindow window = this.LoadPopup("MessageBox");
            // This constructor takes the id, value and callback. No ShowDialog call follows,
            // unlike the other message boxes.
            ConfirmDialogs.ConfirmDialog dialog = new ConfirmDialogs.ConfirmDialog(messageId, value, callback);
            dialog.Listener = window;
            window.DataContext = dialog;
            window.Depth = GuiManager.DepthMessageBox;
            // Nothing is returned, so callers cannot reach this box.
            window.ArrangeWindow();
        }

        public Ui.BaseWindow OpenRewardBox(string text)
        {
            Ui.BaseWindow window = this.LoadPopup("RewardBox");
            // The text is wrapped in a PlainTextLabel model.
            window.DataContext = new Labels.PlainTextLabel(text);
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenCompoundBox(int first, int second)
        {
            Ui.BaseWindow window = this.LoadPopup("CompoundBox");
            // The two ids go straight into the comparison model.
            window.DataContext = new EquipCompare.EquipCompareModel(first, second);
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenWorldMap()
        {
            Ui.BaseWindow window = this.LoadPopup("WorldMap");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenPartnerRecruit()
        {
            Ui.BaseWindow window = this.LoadPopup("PartnerRecruit");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenPartnerWarehouse()
        {
            Ui.BaseWindow window = this.LoadPopup("PartnerWarehouse");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// A null type defaults to the partner tab. The cast throws if the Player markup does not
        /// produce a PlayerPanel.
        /// </summary>
        public Ui.BaseWindow OpenPlayer(System.Type type = null)
        {
            Ui.BaseWindow window = this.LoadPopup("Player");
            if (type == null)
            {
                // When no type is passed, the panel opens on PartnerTab.
                type = typeof(App.Partners.Ui.PartnerTab);
            }

            ((PlayerUi2.PlayerPanel)window).defaultPanelType = type;
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmor()
        {
            Ui.BaseWindow window = this.LoadPopup("Armor");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// Returns null, opening nothing, when an equipment tip is already open.
        /// </summary>
        public Ui.BaseWindow OpenEquipTip()
        {
            Ui.BaseWindow result = null;
            // The check is on the exact EquipTipPanel type, which keeps one tip open at a time.
            if (this.GetPopup<EquipTipView.EquipTipPanel>() == null)
            {
                result = this.LoadPopup("EquipTip");
                result.Depth = GuiManager.DepthPopup;
                result.ArrangeWindow();
            }

            return result;
        }

        public void OpenTabPlayer()
        {
            // These three tabs send the same request as RequestCombatInfo and load the CombatInfo
            // markup. They differ only in name, which keeps their requests apart.
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestPlayerTab), "TabPlayer", "CombatInfo", GuiManager.DepthTab, null);
        }

        public void OpenTabFormation()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestFormationTab), "TabFormation", "CombatInfo", GuiManager.DepthTab, null);
        }

        public void OpenTabAddStar()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestAddStarTab), "TabAddStar", "CombatInfo", GuiManager.DepthTab, null);
        }

        public Ui.BaseWindow OpenTabTalent()
        {
            Ui.BaseWindow window = this.LoadPopup("TabTalent");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmorEnhanceTab()
        {
            Ui.BaseWindow window = this.LoadPopup("ArmorEnhanceTab");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmorEnchantTab()
        {
            Ui.BaseWindow window = this.LoadPopup("ArmorEnchantTab");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenGrowingLine()
        {
            Ui.BaseWindow window = this.LoadPopup("GrowingLine");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenCreatePlayer()
        {
            Ui.BaseWindow window = this.LoadPopup("CreatePlayer");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTalisman()
        {
            Ui.BaseWindow window = this.LoadPopup("Talisman");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabFindTalisman()
        {
            Ui.BaseWindow window = this.LoadPopup("TabFindTalisman");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabTalismanBag()
        {
            Ui.BaseWindow window = this.LoadPopup("TabTalismanBag");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabTalismanBuy()
        {
            Ui.BaseWindow window = this.LoadPopup("TabTalismanBuy");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenRest()
        {
            Logging.DebugLog.LogWarning("CreateRest");
            Ui.BaseWindow window = this.LoadPopup("Rest");
            window.Depth = GuiManager.DepthRest;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenVipPay()
        {
            Ui.BaseWindow window = this.LoadPopup("VIPPay");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenOnlineRewardSign()
        {
            Ui.BaseWindow window = this.LoadPopup("OnlineRewardSign");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenOtherPlayer()
        {
            Ui.BaseWindow window = this.LoadPopup("OtherPlayer");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenConsumerTips()
        {
            Ui.BaseWindow window = this.LoadPopup("ConsumerTips");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSoul()
        {
            Ui.BaseWindow window = this.LoadPopup("Soul");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenRefiningSoul()
        {
            Ui.BaseWindow window = this.LoadPopup("RefiningSoul");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenEnslavedSoul()
        {
            Ui.BaseWindow window = this.LoadPopup("EnslavedSoul");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenInteractionSoul()
        {
            Ui.BaseWindow window = this.LoadPopup("InteractionSoul");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenSalvationSoul()
        {
            Ui.BaseWindow window = this.LoadPopup("SalvationSoul");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// The callback runs when the box is confirmed. WaitArenaBoxClosed depends on this to
        /// finish.
        /// </summary>
        public Ui.BaseWindow OpenArenaBox(System.Action onClose)
        {
            // The result is cast to ArenaBoxView on the next line, which throws if the ArenaBox
            // markup yields another type.
            Ui.BaseWindow window = this.LoadPopup("ArenaBox");
            ((ArenaBoxes.ArenaBoxView)window).OnConfirm = onClose;
            window.Depth = GuiManager.DepthPopup;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmyBattleMap()
        {
            Ui.BaseWindow window = this.LoadPopup("ArmyBattleMap");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenArmyBattle()
        {
            Ui.BaseWindow window = this.LoadPopup("ArmyBattle");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// The activity type is also stored under "create:activitytype" so other code can tell
        /// which list was opened.
        /// </summary>
        public void OpenEverydayActivity()
        {
            // The list model is set before arrangement. The activity type is stored only after the
            // window is arranged.
            Ui.BaseWindow window = this.LoadPopup("Activity");
            window.Depth = GuiManager.DepthWindow;
            window.DataContext = new ActivityList.ActivityListModel(ActivityList.ActivityListModel.ActivityType.Everyday);
            window.ArrangeWindow();
            App.GameGlobals.Instance().GetUiManager().Put("create:activitytype", ActivityList.ActivityListModel.ActivityType.Everyday);
        }

        public Ui.BaseWindow OpenRush()
        {
            Ui.BaseWindow window = this.LoadPopup("Rush");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenAuction()
        {
            Ui.BaseWindow window = this.LoadPopup("Auction");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public void OpenLimitedTimeActivity()
        {
            Ui.BaseWindow window = this.LoadPopup("Activity");
            window.Depth = GuiManager.DepthWindow;
            // This is the same Activity markup as OpenEverydayActivity. When both windows have the
            // same type, the later one replaces the earlier in openPopups.
            window.DataContext = new ActivityList.ActivityListModel(ActivityList.ActivityListModel.ActivityType.LimitedTime);
            window.ArrangeWindow();
            App.GameGlobals.Instance().GetUiManager().Put("create:activitytype", ActivityList.ActivityListModel.ActivityType.LimitedTime);
        }

        public Ui.BaseWindow OpenBattleFailure()
        {
            Ui.BaseWindow window = this.LoadPopup("BattleFailure");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public void OpenMisteriosoExplore()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestMisteriosoExplore), "MisteriosoExplore", "MisteriosoExplore", GuiManager.DepthWindow, null);
        }

        public void OpenTabIsland()
        {
            // This tab loads directly, while its reward tab goes through a server request.
            Ui.BaseWindow window = this.LoadPopup("TabIsland");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
        }

        public void OpenTabIslandReward()
        {
            this.EnqueueRequest(new System.Func<string>(GuiManager.RequestIslandReward), "TabIslandReward", "TabIslandReward", GuiManager.DepthTab, null);
        }

        public void OpenIsland()
        {
            Ui.BaseWindow window = this.LoadPopup("Island");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
        }

        public void OpenLoginReward()
        {
            Ui.BaseWindow window = this.LoadPopup("LoginReward");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
        }

        public void OpenWorshipGod()
        {
            Ui.BaseWindow window = this.LoadPopup("WorshipGod");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
        }

        public Ui.BaseWindow OpenAnimalBattle(UnityEngine.GameObject target, BattleCore.BattleUnitConfig config)
        {
            Ui.BaseWindow window = this.LoadPopup("AnimalBattle");
            // The energy bar model gets the config, the target and the window itself. No depth is
            // set here.
            window.DataContext = new AnimalEp.AnimalEpBar(config, target, window);
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenLoginQqWeixin()
        {
            Ui.BaseWindow window = this.LoadPopup("Login_QQWeixin");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenFirstRecharge()
        {
            Ui.BaseWindow window = this.LoadPopup("FirstRecharge");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenShowOff()
        {
            Ui.BaseWindow window = this.LoadPopup("ShowOff");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenRankUp()
        {
            Ui.BaseWindow window = this.LoadPopup("RankUp");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenOperate()
        {
            Ui.BaseWindow window = this.LoadPopup("Operate");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenBarracks()
        {
            Ui.BaseWindow window = this.LoadPopup("Barracks");
            window.Depth = GuiManager.DepthWindow;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabBarracksList()
        {
            Ui.BaseWindow window = this.LoadPopup("TabBarracksList");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabBouleuterion()
        {
            Ui.BaseWindow window = this.LoadPopup("TabBouleuterion");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        public Ui.BaseWindow OpenTabBarracksReward()
        {
            Ui.BaseWindow window = this.LoadPopup("TabBarracksReward");
            window.Depth = GuiManager.DepthTab;
            window.ArrangeWindow();
            return window;
        }

        /// <summary>
        /// Windows are indexed by their runtime type, so opening a second window of the same type
        /// replaces the entry in openPopups while both stay in popupSet. GetPopup and FindPopup
        /// then return only the most recent one.
        /// </summary>
        public Ui.BaseWindow LoadPopup(string name)
        {
            // Settings come from GUIXml/ plus the name, for example GUIXml/Bag.
            Ui.BaseWindow window = UiMarkup.MarkupLoader.LoadElementAs<Ui.BaseWindow>(this.LoadSettings(name));
            // This overwrites any earlier window of the same type in the lookup. The earlier
            // window is not released here.
            this.openPopups[window.GetType()] = window;
            // HashSet.Add ignores a window that is already present.
            this.popupSet.Add(window);
            return window;
        }

        public void StartPopupLoad(string name)
        {
            // The window is not returned to the caller. It becomes reachable through GetPopup only
            // after the coroutine registers it.
            TaskRuntime.TaskManager.Instance().StartCoroutine(this.PopupLoad(name), 0u);
        }

        /// <summary>
        /// The popup is built one step per frame behind a tiny loading indicator with no delay. It
        /// is registered only after arrangement finishes, so GetPopup does not find it while it
        /// loads.
        /// </summary>
        private System.Collections.IEnumerator PopupLoad(string name)
        {
            System.Collections.IEnumerator loader = UiMarkup.MarkupLoader.CreateChildBuildIterator(this.LoadSettings(name), null);
            // The indicator is shared. A ShowTinyLoading already in effect is reused, and
            // HideTinyLoading below removes it whoever showed it.
            this.ShowTinyLoading(new System.Nullable<float>(0f), null);
            while (loader.MoveNext())
            {
                yield return null;
            }

            // The iterator's final value is expected to be the window. A different type makes this
            // null, and the next line throws.
            Ui.BaseWindow popup = loader.Current as Ui.BaseWindow;
            // Popups loaded this way always get DepthWindow.
            popup.Depth = GuiManager.DepthWindow;
            // Arrangement runs as its own task, and the loop waits on it frame by frame.
            TaskRuntime.TaskHandle openTask = popup.StartArrange();
            while (!openTask.IsDone())
            {
                yield return null;
            }

            this.HideTinyLoading();
            this.openPopups[popup.GetType()] = popup;
            this.popupSet.Add(popup);
            // The window is the coroutine's last yielded value.
            yield return popup;
        }

        public void RegisterPopup(Ui.BaseWindow window)
        {
            // Only popupSet is updated, so the window is rearranged each frame but is neither
            // found by GetPopup nor released by CloseAll.
            this.popupSet.Add(window);
        }

        public Tooltips.Tooltip ShowTooltip(string name, object data, UnityEngine.Vector3 position)
        {
            this.HideTooltip();
            // Keeps the tooltip's left edge at least 200 units from the right edge of the UI. For
            // example, with UiWidth 1137, half is 568 (integer division), so x is capped at 368.
            if (position.x + 200f > GuiManager.UiWidth / 2)
            {
                // At UiWidth 960 the cap is 480 - 200 = 280. A position.x of 300 becomes 280,
                // while 250 is kept.
                position.x = GuiManager.UiWidth / 2 - 200;
            }

            // The tooltip markup comes from GUIXml/Tooltips/ plus the name.
            Tooltips.Tooltip newTooltip = UiMarkup.MarkupLoader.LoadElementAs<Tooltips.Tooltip>(this.LoadSettings("Tooltips/" + name));
            // Depth 300, the same as the drag panel, so tooltips draw over popups and message
            // boxes.
            newTooltip.Depth = 300;
            newTooltip.DataContext = data;
            // The position is in UI units, with X already clamped above.
            newTooltip.ShowAt(position);
            this.tooltip = newTooltip;
            return newTooltip;
        }

        /// <summary>
        /// A tooltip created in the current frame is kept. HandleMouseInput calls this on every
        /// press, so the press that opened the tooltip would otherwise close it in the same frame.
        /// </summary>
        public void HideTooltip()
        {
            if (this.tooltip != null && this.tooltip.CreationFrame != UnityEngine.Time.frameCount)
            {
                this.tooltip.Release();
                this.tooltip = null;
            }
        }

        /// <summary>
        /// This removes by type, so it also drops the lookup entry of a newer window of the same
        /// type.
        /// </summary>
        public void UnregisterPopup(Ui.BaseWindow window)
        {
            this.openPopups.Remove(window.GetType());
            this.popupSet.Remove(window);
        }

        public T GetPopup<T>() where T : Ui.BaseWindow
        {
            // The lookup uses the exact runtime type, so GetPopup<BaseWindow> does not find a
            // subclass window. The as cast makes a miss return null.
            return this.FindPopup(typeof(T)) as T;
        }

        public Ui.BaseWindow FindPopup(System.Type type)
        {
            Ui.BaseWindow result;
            if (this.openPopups.TryGetValue(type, out result))
            {
                return result;
            }

            return null;
        }

        public System.Collections.Generic.Dictionary<System.Type, Ui.BaseWindow> GetPopupsByType()
        {
            // The live dictionary is returned, not a copy, so changes made through it affect every
            // lookup here.
            return this.openPopups;
        }

        public int GetPopupCount()
        {
            // This counts indexed types, so two windows of the same type count once.
            return this.openPopups.Count;
        }

        public int CountExclusivePopups()
        {
            int num = 0;
            using (System.Collections.Generic.Dictionary<System.Type, Ui.BaseWindow>.Enumerator enumerator = this.openPopups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value.IsExclusive)
                    {
                        num++;
                    }
                }
            }

            return num;
        }

        private void RegisterTemplate(string name)
        {
            // Each template is loaded through the same GUIXml/ path as windows.
            this.TemplateHost.Register(this.LoadSettings(name));
        }

        private App.Settings.SettingsNode LoadSettings(string name)
        {
            // The as cast gives null when the loaded object is not a SettingsNode.
            return App.Assets.ResourceManager.GetInstance().LoadObject(GuiManager.XmlRoot + name, typeof(App.Settings.SettingsNode)) as App.Settings.SettingsNode;
        }

        public TemplateRegistries.TemplateRegistry TemplateHost
        {
            get
            {
                return this.templateRegistry;
            }
        }

        public static UnityEngine.Vector3 ConvertUnsupported(UnityEngine.Vector3 position)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Converts from screen pixels (origin bottom-left) to UI units (origin at screen centre).
        /// For example, at 1920x1080 with UiScale about 0.592, the pixel (1920, 1080) becomes
        /// roughly (568, 320).
        /// </summary>
        public static UnityEngine.Vector3 ScreenToUi(UnityEngine.Vector3 position)
        {
            position.x -= GuiManager.ScreenWidth * 0.5f;
            position.y -= GuiManager.ScreenHeight * 0.5f;
            // At 1280x1024 with scale 0.75, pixel (0, 0) becomes (-480, -384), the UI's
            // bottom-left corner. Z is left as given.
            position.x *= GuiManager.UiScale.x;
            position.y *= GuiManager.UiScale.y;
            return position;
        }

        /// <summary>
        /// This is the exact inverse of ScreenToUi: it scales back first, then moves the origin
        /// back to the bottom-left corner.
        /// </summary>
        public static UnityEngine.Vector3 UiToScreen(UnityEngine.Vector3 position)
        {
            // Dividing first undoes the scale. (-480, -384) at scale 0.75 becomes (-640, -512),
            // and adding half the screen gives pixel (0, 0).
            position.x /= GuiManager.UiScale.x;
            position.y /= GuiManager.UiScale.y;
            position.x += GuiManager.ScreenWidth * 0.5f;
            position.y += GuiManager.ScreenHeight * 0.5f;
            return position;
        }

        /// <summary>
        /// When there is no main camera, a point far outside the screen is returned so the element
        /// is effectively hidden, not placed at the centre.
        /// </summary>
        public static UnityEngine.Vector3 WorldToUi(UnityEngine.Vector3 position)
        {
            UnityEngine.Camera mainCamera = App.GameGlobals.Instance().GetCameraController().MainCamera;
            if (mainCamera == null)
            {
                return new UnityEngine.Vector3(10000f, 10000f, 10000f);
            }

            // WorldToScreenPoint returns pixels with z as the distance from the camera, and
            // ScreenToUi leaves that z unchanged.
            position = mainCamera.WorldToScreenPoint(position);
            position = GuiManager.ScreenToUi(position);
            return position;
        }

        public void SendChatMessage(string message, string extra)
        {
            // Queued here, then processed by the messenger's UpdateMessages in UpdateFrame.
            this.globalMessenger.EnqueueMessage(message, extra);
        }

        public void ShowMailNotice(string message)
        {
            // Queued for the broadcast scroll, which UpdateFrame advances.
            this.broadcastMessenger.EnqueueMessage(message);
        }

        /// <summary>
        /// The 3D UI parent is created lazily under the UI root with panel depth 3.
        /// ClearFloatingTexts destroys it, and the next call creates it again.
        /// </summary>
        private UnityEngine.GameObject GetUiParent3D()
        {
            if (this.uiParent3D == null)
            {
                this.uiParent3D = NGUITools.AddChild(this.uiRoot.gameObject);
                this.uiParent3D.name = "3DUIParent";
                UIPanel uipanel = this.uiParent3D.AddComponent<UIPanel>();
                // Depth 3 is the value of DepthUiParent and DepthThree.
                uipanel.depth = GuiManager.DepthUiParent;
            }

            return this.uiParent3D;
        }

        /// <summary>
        /// Builds a context whose target is a new empty child of the 3D parent. All visuals go
        /// under that target, so destroying it removes the whole text.
        /// </summary>
        public Effects.Context.EffectContext AddFloatingText(App.Ui.Models.ModelViewData param, UnityEngine.GameObject target, App.Ui.Base.PartnerEventHandlerBase task)
        {
            Effects.Context.EffectContext m_DisplayText = new Effects.Context.EffectContext();
            m_DisplayText.settings = param;
            // The target is always a new child, even when no prefab, root or label is supplied.
            m_DisplayText.target = NGUITools.AddChild(this.GetUiParent3D());
            m_DisplayText.anchor = target;
            m_DisplayText.effect = task;
            if (param.Prefab != null)
            {
                // The prefab is instantiated, so each text gets its own copy.
                UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(param.Prefab) as UnityEngine.GameObject;
                UiFactories.WidgetFactory.AttachToParent(gameObject, m_DisplayText.target);
            }

            if (param.Root != null)
            {
                // Root is reparented as is, not copied, so the caller gives up that object to the
                // context.
                UnityEngine.GameObject gameObject2 = param.Root;
                UiFactories.WidgetFactory.AttachToParent(gameObject2, m_DisplayText.target);
            }

            if (!string.IsNullOrEmpty(param.Label))
            {
                m_DisplayText.target.name = param.Label;
                // The label is a child named txt using font-normal, placed at Offset inside the
                // target.
                UILabel item = UiFactories.WidgetFactory.CreateLabel("txt", "font-normal", m_DisplayText.target);
                item.transform.localPosition = param.Offset;
                item.text = param.Label;
                m_DisplayText.label = item;
            }

            // A positive Scale becomes the lifetime in seconds. Zero or negative means the text
            // stays until it is removed explicitly, as status labels and HP bars are.
            if (param.Scale > 0f)
            {
                m_DisplayText.opacity = param.Scale;
            }
            else
            {
                m_DisplayText.opacity = float.MaxValue;
            }

            // A null target leaves the text at the local origin. For those, the attached effect is
            // expected to do the positioning.
            if (target != null)
            {
                UnityEngine.Vector3 vector = target.transform.position;
                // Anchors outside the GUI layer are in world space and are projected into UI
                // coordinates. GUI-layer anchors are used as they are.
                if (target.layer != x.Game.Layers.GUI)
                {
                    vector = GuiManager.WorldToUi(vector);
                }

                // For example, a world anchor that projects to the screen centre gives (0, 0, z),
                // and a Position of (0, 30, 0) lifts it to (0, 30, z).
                vector += param.Position;
                m_DisplayText.target.transform.localPosition = vector;
                // A nonzero Level raises draw depth so the text renders above other UI. With a
                // recorded depth map, each widget keeps its relative order; otherwise all widgets
                // are flattened to the same depth.
                if (param.Level != 0)
                {
                    if (param.Anchor != null)
                    {
                        // With an Anchor window, only that window's Depth changes, and it becomes
                        // Level itself.
                        param.Anchor.Depth = param.Level;
                    }
                    else
                    {
                        // This branch reads param.Root, so a nonzero Level with neither Anchor nor
                        // Root set throws here.
                        x.Game.MonoBehavior.UIDepthRecord componentInChildren = param.Root.GetComponentInChildren<x.Game.MonoBehavior.UIDepthRecord>();
                        if (componentInChildren != null)
                        {
                            using (System.Collections.Generic.Dictionary<UIWidget, int>.Enumerator enumerator = componentInChildren.m_depths.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    System.Collections.Generic.KeyValuePair<UIWidget, int> current = enumerator.Current;
                                    // For example, a widget recorded at depth 5 with Level 3000
                                    // becomes 3005.
                                    current.Key.depth = current.Value + param.Level;
                                }
                            }
                        }
                        else
                        {
                            UIWidget[] componentsInChildren = param.Root.GetComponentsInChildren<UIWidget>();
                            for (int i = 0; i < componentsInChildren.Length; i++)
                            {
                                UIWidget uIWidget = componentsInChildren[i];
                                // Every widget gets exactly Level, so any order among them is
                                // lost.
                                uIWidget.depth = param.Level;
                            }
                        }
                    }
                }
            }

            // The whole subtree is forced onto the GUI layer so the UI camera, whose culling mask
            // is GUIMask, renders it.
            x.Game.Layers.SetGameObjectLayerRecursively(m_DisplayText.target, x.Game.Layers.GUI);

            if (m_DisplayText.effect != null)
            {
                // OnPartnerRefresh runs once, after the text is built. UpdateFloatingTexts calls
                // OnPartnerSelected on the frames after.
                m_DisplayText.effect.OnPartnerRefresh(m_DisplayText);
            }

            // Only contexts in this list are aged and cleaned up by UpdateFloatingTexts.
            this.floatingTexts.Add(m_DisplayText);
            return m_DisplayText;
        }

        /// <summary>
        /// Each context's opacity is used as its remaining lifetime in seconds and drops by the
        /// frame time. At zero or below, its object is recycled and destroyed.
        /// </summary>
        public void UpdateFloatingTexts()
        {
            // Expired entries are collected first and removed after the loop. Removing them inside
            // the foreach would invalidate the enumerator.
            System.Collections.Generic.List<Effects.Context.EffectContext> list = new System.Collections.Generic.List<Effects.Context.EffectContext>();
            foreach (Effects.Context.EffectContext current in this.floatingTexts)
            {
                // A context passed to RemoveFloatingText arrives here with opacity -1 and is
                // collected.
                if (current.opacity <= 0f)
                {
                    list.Add(current);
                }
                else
                {
                    if (current.settings.IsActive)
                    {
                        // Contexts with IsActive follow their anchor every frame. This throws if
                        // the anchor was destroyed while the text is still alive.
                        UnityEngine.Vector3 vector = current.anchor.transform.position;
                        if (current.anchor.layer != x.Game.Layers.GUI)
                        {
                            vector = GuiManager.WorldToUi(vector);
                        }

                        vector += current.settings.Position;
                        current.target.transform.localPosition = vector;
                    }

                    if (current.effect != null)
                    {
                        // The effect runs before opacity drops, so it sees this frame's remaining
                        // lifetime.
                        current.effect.OnPartnerSelected(current);
                    }

                    // With a Scale of 1 the text lives about one second. Contexts created with
                    // Scale <= 0 start at float.MaxValue and only end through RemoveFloatingText.
                    current.opacity -= UnityEngine.Time.deltaTime;
                }
            }

            using (System.Collections.Generic.List<Effects.Context.EffectContext>.Enumerator enumerator2 = list.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    Effects.Context.EffectContext current2 = enumerator2.Current;
                    // A target already destroyed by RemoveFloatingText compares equal to null
                    // under Unity's overload, so it is only dropped from the list.
                    if (current2.target != null)
                    {
                        // Recycleable children are returned before the target goes, so pooled
                        // objects are not destroyed with it.
                        x.Game.MonoBehavior.Recycleable[] componentsInChildren = current2.target.GetComponentsInChildren<x.Game.MonoBehavior.Recycleable>();
                        for (int i = 0; i < componentsInChildren.Length; i++)
                        {
                            x.Game.MonoBehavior.Recycleable recycleable = componentsInChildren[i];
                            recycleable.Recycle();
                        }

                        // Destroy takes effect at the end of the frame, not at once.
                        UnityEngine.Object.Destroy(current2.target);
                    }

                    this.floatingTexts.Remove(current2);
                }
            }
        }

        /// <summary>
        /// Destroying the parent removes every floating text object at once. The lists are cleared
        /// without recycling their children.
        /// </summary>
        private void ClearFloatingTexts()
        {
            // Destroy is deferred to the end of the frame. A GetUiParent3D call later in this same
            // frame still returns this parent, and anything added under it is destroyed with it.
            UnityEngine.Object.Destroy(this.uiParent3D);
            this.floatingTexts.Clear();
            // Clearing statusEffects lets ShowStatusEffect add labels again once the new scene
            // loads.
            this.statusEffects.Clear();
        }

        /// <summary>
        /// A negative opacity marks the context as expired, so the next UpdateFloatingTexts drops
        /// it from the list. The target is destroyed at once rather than at the end of the frame.
        /// </summary>
        public void RemoveFloatingText(Effects.Context.EffectContext context)
        {
            context.opacity = -1f;
            UnityEngine.Object.DestroyImmediate(context.target);
        }

        /// <summary>
        /// Floating texts and the main panel are cleared before a scene loads, since their
        /// world-space anchors do not survive the change.
        /// </summary>
        private void OnSceneStartLoad(ArmyEvents.ArmyEvent evt)
        {
            this.ClearFloatingTexts();
            // The main panel is released here and reopened by OnSceneLoaded.
            MainUi.MainUiPanel item = this.GetPopup<MainUi.MainUiPanel>();
            if (item != null)
            {
                item.Release();
            }
        }

        /// <summary>
        /// Scene id 0 is skipped. For other scenes, status labels are added for actors that already
        /// exist, and the main panel is opened unless single mode is active.
        /// </summary>
        private void OnSceneLoaded(ArmyEvents.ArmyEvent evt)
        {
            // Scene id 0 skips both the labels and the main panel.
            if (SceneManagement.SceneManager.GetInstance().GetCurrentSceneId() == 0)
            {
                return;
            }

            // OnActorFound calls ShowStatusEffect, whose duplicate check stops a second label for
            // an actor that also raises ActorCreate.
            App.GameGlobals.Instance().GetActorManager().ForEachActor(new System.Action<Actor.ActorController>(this.OnActorFound));
            if (!App.GameGlobals.Instance().GetSingleMode().IsActive)
            {
                // OpenMainPanel repeats the single-mode check and also refuses while the spawner
                // is initialised.
                App.GameGlobals.Instance().GetGuiManager().OpenMainPanel();
            }
        }

        private void OnActorCreate(ArmyEvents.ArmyEvent evt)
        {
            Models.Base.RecordBase record = (Models.Base.RecordBase)evt;
            // HP bars are only for battle actors. Templates 118998 and 118999 get neither an HP
            // bar nor a status label; model ids with those values only lose the status label.
            if (record.Actor.GetActorType() == x.Game.ActorType.BattleActor && record.Actor.GetActorInfo().TemplateId != 118998 && record.Actor.GetActorInfo().TemplateId != 118999)
            {
                this.ShowHpBar(record.Actor);
            }

            if (record.Actor.GetActorInfo().TemplateId != 118998 && record.Actor.GetActorInfo().TemplateId != 118999 && record.Actor.GetActorInfo().ModelId != 118998 && record.Actor.GetActorInfo().ModelId != 118999)
            {
                this.ShowStatusEffect(record.Actor);
            }
        }

        private void OnActorDestroy(ArmyEvents.ArmyEvent evt)
        {
            Models.Base.RecordBase record = (Models.Base.RecordBase)evt;
            // Only the status label is removed here. The actor's HP bar context is not kept in
            // statusEffects, so this handler leaves it alone.
            this.HideStatusEffect(record.Actor);
        }

        private void OnNetLoginEnd(ArmyEvents.ArmyEvent evt)
        {
            App.GameGlobals.Instance().GetLocalPlayerState().SetCommValue(2001, 0, true);
            App.GameGlobals.Instance().GetLocalPlayerState().SetCommValue(2002, 0, true);
        }

        public void HandleRewardFx(ArmyEvents.ArmyEvent evt)
        {
            Models.Index.IndexRecord record = (Models.Index.IndexRecord)evt;
            // The coroutine runs on the global task manager, and the handler returns at once.
            App.GameGlobals.Instance().TaskManager.StartCoroutine(this.ShowBuffFloat(record), 0u);
        }

        /// <summary>
        /// The one-second wait lives inside the coroutine, so callers are not blocked.
        /// </summary>
        private System.Collections.IEnumerator ShowBuffFloat(Models.Index.IndexRecord record)
        {
            int buffId = record.Index;
            // The buff float is placed over the main player, not over an actor taken from the
            // record.
            Actor.ActorController mainPlayer = App.GameGlobals.Instance().GetActorManager().MainPlayer;
            ItemWrappers.ItemRef<Gameplay2.PlayerState> itemRef = App.GameGlobals.Instance().GetDataManager().GetStateTable().GetItem(buffId);
            // A buff id missing from the state table shows nothing.
            if (itemRef != null)
            {
                this.ShowDescriptionFloat(itemRef.Value.Name, mainPlayer);
                float countdown = 1f;
                while (countdown > 0f)
                {
                    countdown -= UnityEngine.Time.deltaTime;
                    yield return null;
                }
            }
        }

        public void HandleExpFx(ArmyEvents.ArmyEvent evt)
        {
            Models.Unit.UnitRecord record = (Models.Unit.UnitRecord)evt;
            App.GameGlobals.Instance().TaskManager.StartCoroutine(this.ShowRewardFloat(record), 0u);
        }

        /// <summary>
        /// Rewards float one at a time, about a second apart: experience first, then each member
        /// with a positive value. Zero values are skipped.
        /// </summary>
        private System.Collections.IEnumerator ShowRewardFloat(Models.Unit.UnitRecord record)
        {
            Game.Party.Party2 rewardData = record.Party;
            App.GameGlobals.Instance().GetDataManager().GetLocalizer();
            if (rewardData.exp > 0)
            {
                string partName = Client.Utilities.GameHelpers.GetWalletIconName(x.Game.WalletType.EXP);
                string description = Client.Utilities.GameHelpers.GetWalletText(x.Game.WalletType.EXP, false);
                // For example, exp 50 with members valued 0 and 10 floats 50 at once and 10 about
                // a second later. The coroutine ends about a second after that.
                this.ShowNumberFloat(partName, description, rewardData.exp, record.Actor);
                float num = 1f;
                while (num > 0f)
                {
                    num -= UnityEngine.Time.deltaTime;
                    yield return null;
                }
            }

            for (int i = 0; i < rewardData.GetMembers().Count; i++)
            {
                Game.Members.PartyMember member = rewardData.GetMembers()[i];
                if (member.value > 0)
                {
                    string partName2 = Client.Utilities.GameHelpers.GetWalletIconKey(member.GetMemberId());
                    string description2 = Client.Utilities.GameHelpers.GetWalletLabel(member.GetMemberId(), false);
                    this.ShowNumberFloat(partName2, description2, member.value, record.Actor);
                    float num2 = 1f;
                    while (num2 > 0f)
                    {
                        num2 -= UnityEngine.Time.deltaTime;
                        yield return null;
                    }
                }
            }
        }

        private void ShowNumberFloat(string partName, string description, int number, Actor.ActorController target)
        {
            this.ShowFloat(partName, description, number, target, false);
        }

        private void ShowDescriptionFloat(string des, Actor.ActorController target)
        {
            // In description mode ShowFloat uses neither the part name nor the number.
            this.ShowFloat(string.Empty, des, 0, target, true);
        }

        /// <summary>
        /// The text rises 50 units while fading from green to transparent red over one second.
        /// </summary>
        private void ShowFloat(string partName, string description, int number, Actor.ActorController target, bool isDescription)
        {
            UnityEngine.Color color = UnityEngine.Color.green;
            // Texts are anchored to the actor's FX_Top socket.
            UnityEngine.GameObject roleObject = target.FindSocket("FX_Top");
            // Scale 1 gives the text a one-second life, the length of the colour tween.
            App.Ui.Models.ModelViewData param = new App.Ui.Models.ModelViewData
            {
                Scale = 1f,
                Offset = new UnityEngine.Vector3(0f, 15f, 0f)
            };
            Effects.Sequence.SequenceEffect task = new Effects.Sequence.SequenceEffect();
            Effects.Offset.OffsetEffect task2 = new Effects.Offset.OffsetEffect(new UnityEngine.Vector2(0f, 1f), new UnityEngine.Vector2(50f, 50f), UnityEngine.Vector2.zero, new UnityEngine.Vector2(50f, 50f));
            Effects.ColorTween.TweenColorEffect task3 = new Effects.ColorTween.TweenColorEffect(color, new UnityEngine.Color(1f, 0f, 0f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
            task.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
            {
                task2,
                task3
            });
            if (isDescription)
            {
                // Both kinds of root are created under the 3D parent, then moved under the context
                // target by AddFloatingText.
                param.Root = UiFactories.WidgetFactory.CreateDescription(description, this.GetUiParent3D());
            }
            else
            {
                param.Root = UiFactories.WidgetFactory.CreateSignedNumber(partName, description, number, true, this.GetUiParent3D());
            }

            this.AddFloatingText(param, roleObject, task);
        }

        /// <summary>
        /// Empty or null ids are ignored, so they never start or end a loading mark.
        /// </summary>
        public void SaveAccountSetting(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                this.unlockManager.BeginLoading(id);
            }
        }

        public void RemoveAccountSetting(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                this.unlockManager.EndLoading(id);
            }
        }

        public bool HasAccountSetting(string id)
        {
            // Null or empty ids pass straight through here, unlike the two methods above.
            return this.unlockManager.IsLoading(id);
        }

        private void OnNetLoginReturn(ArmyEvents.ArmyEvent evt)
        {
            Jobs.PrimaryTask task = (Jobs.PrimaryTask)evt;
            // Only a login return whose executor's major version equals CreatePlayerTask starts
            // the create-player flow.
            if (task.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.CreatePlayerTask)
            {
                App.GameGlobals.Instance().TaskManager.StartCoroutine(this.FadeOutAndCreatePlayer(), 0u);
            }
        }

        private System.Collections.IEnumerator FadeOutAndCreatePlayer()
        {
            x.Game.SceneMaskEffectDat_FadeToColor param = new x.Game.SceneMaskEffectDat_FadeToColor();
            param.m_easingType = x.Game.EasingType.Default;
            param.m_useCurrentColor = true;
            // The mask fades to opaque black over 0.5 seconds before the create-player window
            // opens.
            param.m_targetColor = new UnityEngine.Color(0f, 0f, 0f, 1f);
            Effects.Transitions.MaskTransition fadeTask = App.GameGlobals.Instance().ScreenMask.StartTransition(param, 0.5f);
            while (!fadeTask.IsDone())
            {
                yield return null;
            }

            App.GameGlobals.Instance().GetGuiManager().OpenCreatePlayer();
        }

        /// <summary>
        /// The order of checks matters. Silent codes return first, then ban notices, bag-full style
        /// prompts, session errors and further silent codes; anything left shows its description,
        /// or the bare code when there is none.
        /// </summary>
        private void OnNetErrorCode(ArmyEvents.ArmyEvent evt)
        {
            Models.Range.RangeRecord notice = (Models.Range.RangeRecord)evt;
            // Code 0 and these four negative codes end here with nothing shown.
            if (notice.Code == 0 || -2060 == notice.Code || -1338 == notice.Code || -1339 == notice.Code || -1867 == notice.Code)
            {
                return;
            }

            if (-3501 == notice.Code)
            {
                System.Collections.Generic.List<App.Messages.Event.EventMessage> events = App.GameGlobals.Instance().GetLocalPlayerState().Events;
                // The play ban is the event of Type 2, per IsPlayBan. The chat ban below uses Type
                // 1.
                App.Messages.Event.EventMessage playBan = events.Find(GuiManager.IsPlayBan);
                if (playBan != null)
                {
                    // Remaining ban time is truncated to whole seconds against server time. A ban
                    // already past its end gives zero or a negative value.
                    System.DateTime endTime = Client.Utilities.GameHelpers.ConvertTimestamp(playBan.endtime);
                    System.TimeSpan timeSpan = endTime - Client.Utilities.GameHelpers.GetCurrentServerTime();
                    // For example, an end time 600.7 seconds ahead gives 600.
                    int num = (int)timeSpan.TotalSeconds;
                    string message = App.GameGlobals.Instance().GetCurrentUserData().LocalizeFormat("idipwarning-wanfa", new object[]
                    {
                        "endtime",
                        endTime.ToString("MM/dd HH:mm"),
                        "time",
                        Client.Utilities.GameHelpers.FormatSeconds(num)
                    });
                    App.GameGlobals.Instance().GetGuiManager().OpenMessageBox(message, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
                }

                // When the ban event is missing, the code is swallowed with no message.
                return;
            }

            if (-3502 == notice.Code)
            {
                System.Collections.Generic.List<App.Messages.Event.EventMessage> events2 = App.GameGlobals.Instance().GetLocalPlayerState().Events;
                App.Messages.Event.EventMessage chatBan = events2.Find(GuiManager.IsChatBan);
                if (chatBan != null)
                {
                    // Same flow as the play ban, with the chat-ban event and message key.
                    System.DateTime endTime2 = Client.Utilities.GameHelpers.ConvertTimestamp(chatBan.endtime);
                    System.TimeSpan timeSpan2 = endTime2 - Client.Utilities.GameHelpers.GetCurrentServerTime();
                    int num2 = (int)timeSpan2.TotalSeconds;
                    string message2 = App.GameGlobals.Instance().GetCurrentUserData().LocalizeFormat("idipwarning-jinyan", new object[]
                    {
                        "endtime",
                        endTime2.ToString("MM/dd HH:mm"),
                        "time",
                        Client.Utilities.GameHelpers.FormatSeconds(num2)
                    });
                    App.GameGlobals.Instance().GetGuiManager().OpenMessageBox(message2, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
                }

                return;
            }

            // These codes show their description with a button that opens the bag.
            if (notice.Code == -1393 || notice.Code == -1342 || notice.Code == -1375 || notice.Code == -1575 || notice.Code == -1951 || notice.Code == -1901)
            {
                // A missing or empty description falls back to the code itself, for example -1393.
                ItemWrappers.ItemRef<App.Descriptions.DescriptionData> description = App.GameGlobals.Instance().GetDataManager().GetDescriptionTable().GetItem(notice.Code);
                string text = string.Empty;
                if (description != null)
                {
                    text = description.Value.des;
                }

                if (string.IsNullOrEmpty(text))
                {
                    text = notice.Code.ToString();
                }

                string msg = text;
                Game.MessageBox.MessageBox2.ButtonType type = Game.MessageBox.MessageBox2.ButtonType.YES_OR_NO;
                string yesButtonText = App.GameGlobals.Instance().GetCurrentUserData().Translate("daoju-beibao", false);
                string noButtonText = App.GameGlobals.Instance().GetCurrentUserData().Translate("renwu-quxiao", false);
                // Yes opens the bag through OpenBagFromNotice. No has no callback.
                App.GameGlobals.Instance().GetGuiManager().OpenMessageBoxWithButtons(msg, type, yesButtonText, noButtonText, new System.Action(GuiManager.OpenBagFromNotice), null, null);
                return;
            }

            if (notice.Code == -1361 || notice.Code == -1403 || notice.Code == -1878 || notice.Code == -2033)
            {
                // These codes go to the player state's session error handling with no box.
                App.GameGlobals.Instance().GetLocalPlayerState().HandleSessionError();
                return;
            }

            // Code -2133 is silent only together with a Max of 188 or 63. Other Max values fall
            // through to the generic message.
            bool ok = notice.Max == 188 && notice.Code == -2133;
            bool invalid_mid = notice.Code == -2133 && notice.Max == 63;
            // 188 and 63 combine with -2133 here, and the other listed codes are always silent at
            // this point.
            if (notice.Code == 0 || 1 == notice.Code || notice.Code == -1350 || notice.Code == -1382 || notice.Code == -1705 || notice.Code == -1882 || notice.Code == -2142 || ok || invalid_mid)
            {
                return;
            }

            // The description lookup and code fallback repeat those of the bag-prompt branch.
            ItemWrappers.ItemRef<App.Descriptions.DescriptionData> description2 = App.GameGlobals.Instance().GetDataManager().GetDescriptionTable().GetItem(notice.Code);
            string msg2 = string.Empty;
            if (description2 != null)
            {
                msg2 = description2.Value.des;
            }

            if (string.IsNullOrEmpty(msg2))
            {
                msg2 = notice.Code.ToString();
            }

            // For these codes, when FUNCTION_WHEEL is unlocked the message goes to ShowLuckyWheel.
            // When it is locked they fall through to the plain box below.
            if (-1911 == notice.Code || -1314 == notice.Code || -1881 == notice.Code || -1262 == notice.Code || -3801 == notice.Code || -1448 == notice.Code)
            {
                if (App.GameGlobals.Instance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_WHEEL))
                {
                    if (App.GameGlobals.Instance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_WHEEL))
                    {
                        Client.Utilities.GameHelpers.ShowLuckyWheel(msg2);
                    }
                    else
                    {
                        App.GameGlobals.Instance().GetGuiManager().OpenMessageBox(msg2, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
                    }

                    return;
                }
            }

            App.GameGlobals.Instance().GetGuiManager().OpenMessageBox(msg2, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
        }

        private void OnActorReactor(ArmyEvents.ArmyEvent evt)
        {
            Models.Base.RecordBase record = (Models.Base.RecordBase)evt;
            // The mark is anchored to FX_Top, and Scale 1 gives it one second.
            UnityEngine.GameObject roleObject = record.Actor.FindSocket("FX_Top");
            App.Ui.Models.ModelViewData param = new App.Ui.Models.ModelViewData
            {
                Scale = 1f,
                Offset = new UnityEngine.Vector3(0f, 15f, 0f)
            };
            // The fj mark fades from opaque to transparent white.
            param.Root = UiFactories.WidgetFactory.CreateMark("fj", this.GetUiParent3D());
            Effects.ColorTween.TweenColorEffect task = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 1f), new UnityEngine.Color(1f, 1f, 1f, 0f), 1f, 0.1f, x.Game.EasingType.Default);
            this.AddFloatingText(param, roleObject, task);
        }

        private void OnActorDamage(ArmyEvents.ArmyEvent evt)
        {
            Models.Dun.DunRecord record = (Models.Dun.DunRecord)evt;
            UnityEngine.GameObject roleObject = record.Actor.FindSocket("FX_Top");
            // A positive value is drawn green; zero or negative uses a red with an over-range
            // channel.
            UnityEngine.Color color = (0 < record.Damage.Value) ? UnityEngine.Color.green : new UnityEngine.Color(2f, 0f, 0f, 1f);
            App.Ui.Models.ModelViewData param = new App.Ui.Models.ModelViewData
            {
                Scale = 1f,
                Offset = new UnityEngine.Vector3(0f, 15f, 0f)
            };
            // Effects for the hit are collected in one sequence, passed to AddFloatingText below.
            Effects.Sequence.SequenceEffect sequence = new Effects.Sequence.SequenceEffect();

            // Hit types 0 to 4 pick the visual. A value of zero with hit type 0 adds no root, and
            // any other hit type leaves the sequence empty.
            switch (record.Damage.HitType)
            {
                case 0:
                    if (record.Damage.Value != 0)
                    {
                        // Numbers drift horizontally away from the attacking side: -100 for
                        // attackers, +100 otherwise.
                        int direction = (record.Actor.GetBattleData().Unit.Side == x.Game.BattleField.Side.Attacker) ? -1 : 1;
                        // For an attacker the offset vector starts at (-100, 250). For the other
                        // side it starts at (100, 250).
                        Effects.Offset.OffsetEffect offset = new Effects.Offset.OffsetEffect(new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(direction * 100, 250f), new UnityEngine.Vector2(0f, -350f), new UnityEngine.Vector2(150f, 250f));
                        Effects.ColorTween.TweenColorEffect fade = new Effects.ColorTween.TweenColorEffect(color, new UnityEngine.Color(color.r, color.g, color.b, 0f), 0.8f, 0f, x.Game.EasingType.CubicIn);
                        Effects.ScaleTween.TweenScaleEffect scale = new Effects.ScaleTween.TweenScaleEffect(1f, 2f, 0.5f, 0f, x.Game.EasingType.ElasticOut);
                        sequence.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            offset,
                            fade,
                            scale
                        });
                        // The number is coloured with the green or red chosen above.
                        param.Root = UiFactories.WidgetFactory.CreateColoredNumber(record.Damage.Value, true, color, this.GetUiParent3D());
                        // Level 3000 lifts damage text above HP bars, which use Level 2000.
                        param.Level = 3000;
                    }
                    break;
                case 1:
                    // Hit type 1 shows the shanbi mark with dodgeFade and no number.
                    param.Root = UiFactories.WidgetFactory.CreateMark("shanbi", this.GetUiParent3D());
                    param.Level = 3000;
                    Effects.ColorTween.TweenColorEffect dodgeFade = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 1f), new UnityEngine.Color(1f, 1f, 1f, 0f), 1f, 0.1f, x.Game.EasingType.Default);
                    sequence.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                    {
                        dodgeFade
                    });
                    break;
                case 2:
                    // Hit type 2 draws the value with bj digits on the baoji-beijing background
                    // and applies criticalScale.
                    param.Root = UiFactories.WidgetFactory.CreateDigitNumber("bj", "baoji-beijing", record.Damage.Value, true, color, this.GetUiParent3D());
                    param.Level = 3000;
                    Effects.ScaleTween.TweenScaleEffect criticalScale = new Effects.ScaleTween.TweenScaleEffect(0.5f, 1.5f, 0.5f, 0.1f, x.Game.EasingType.ElasticOut);
                    sequence.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                    {
                        criticalScale
                    });
                    break;
                case 3:
                {
                    // Hit type 3 uses ge digits with no background, plus jitter and blockFade.
                    UnityEngine.GameObject numberObject = UiFactories.WidgetFactory.CreateDigitNumber("ge", "", record.Damage.Value, true, color, this.GetUiParent3D());
                    param.Root = numberObject;
                    param.Level = 3000;
                    Effects.Jitter.JitterEffect jitter = new Effects.Jitter.JitterEffect(new UnityEngine.Vector2(-3f, -3f), new UnityEngine.Vector2(3f, 3f), 0.2f, 0f);
                    Effects.ColorTween.TweenColorEffect blockFade = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 0.5f, 0.5f, x.Game.EasingType.Default);
                    sequence.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                    {
                        jitter,
                        blockFade
                    });
                    break;
                }
                case 4:
                    // Hit type 4 shows the myi mark with immuneFade.
                    param.Root = UiFactories.WidgetFactory.CreateMark("myi", this.GetUiParent3D());
                    param.Level = 3000;
                    Effects.ColorTween.TweenColorEffect immuneFade = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 1f), new UnityEngine.Color(1f, 1f, 1f, 0f), 1f, 0.1f, x.Game.EasingType.Default);
                    sequence.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                    {
                        immuneFade
                    });
                    break;
            }

            // The hit context is added even when no root was set, for example hit type 0 with
            // value 0 or a hit type outside 0 to 4.
            this.AddFloatingText(param, roleObject, sequence);
            // Status types 1 to 6 add a second, larger label that waits one second before fading
            // out over another second. Other values add nothing.
            switch (record.Damage.StatusType)
            {
                case 1:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        // Scale 2 gives two seconds of life, covering the one-second wait and the
                        // one-second fade out.
                        statusParam.Scale = 2f;
                        // Status type 1 uses the shihua mark.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("shihua", this.GetUiParent3D());
                        statusParam.Level = 3000;
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
                case 2:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        statusParam.Scale = 2f;
                        // Status type 2 uses the bingdong mark and is otherwise identical to type
                        // 1.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("bingdong", this.GetUiParent3D());
                        statusParam.Level = 3000;
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
                case 3:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        statusParam.Scale = 2f;
                        // Status type 3 uses the xyun mark and is otherwise identical to type 1.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("xyun", this.GetUiParent3D());
                        statusParam.Level = 3000;
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
                case 4:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        statusParam.Scale = 2f;
                        // Status type 4 uses the hunl mark and is otherwise identical to type 1.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("hunl", this.GetUiParent3D());
                        statusParam.Level = 3000;
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
                case 5:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        statusParam.Scale = 2f;
                        statusParam.Level = 3000;
                        // Status type 5 uses the hunshui mark. Level is set before Root here, with
                        // the same result.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("hunshui", this.GetUiParent3D());
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
                case 6:
                    {
                        Effects.ColorTween.TweenColorEffect fadeIn = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(1f, 1f, 1f, 0f), new UnityEngine.Color(1f, 1f, 1f, 0f), 0.1f, 0f, x.Game.EasingType.Default);
                        Effects.ColorTween.TweenColorEffect fadeOut = new Effects.ColorTween.TweenColorEffect(new UnityEngine.Color(-1f, -1f, -1f, 1f), new UnityEngine.Color(-1f, -1f, -1f, 0f), 1f, 0f, x.Game.EasingType.CubicIn);
                        App.Ui.Models.ModelViewData statusParam = new App.Ui.Models.ModelViewData();
                        statusParam.Scale = 2f;
                        statusParam.Level = 3000;
                        // Status type 6 uses the fengmo mark and is otherwise identical to type 1.
                        statusParam.Root = UiFactories.WidgetFactory.CreateMark("fengmo", this.GetUiParent3D());
                        this.AddFloatingText(statusParam, roleObject, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
                        {
                            fadeIn,
                            new Effects.Delay.DelayEffect(fadeOut, 1f, true)
                        }));
                        break;
                    }
            }
        }

        /// <summary>
        /// One status label per actor. Repeat calls for an actor that already has one are ignored,
        /// so OnSceneLoaded and OnActorCreate can both call this.
        /// </summary>
        public void ShowStatusEffect(Actor.ActorController actor)
        {
            if (this.statusEffects.ContainsKey(actor))
            {
                return;
            }

            // A negative Scale keeps the label alive until HideStatusEffect removes it.
            App.Ui.Models.ModelViewData param = new App.Ui.Models.ModelViewData
            {
                Scale = -1f,
                Label = "",
                Offset = new UnityEngine.Vector3(0f, 15f, 0f)
            };
            // Both effects receive the actor, and the visibility effect also gets the FX_Top
            // socket name.
            Effects.Visibility.VisibilityEffect task = new Effects.Visibility.VisibilityEffect(actor, "FX_Top");
            Effects.NameLabel.NameLabelEffect task2 = new Effects.NameLabel.NameLabelEffect(actor);
            Effects.Context.EffectContext context = this.AddFloatingText(param, null, new Effects.Sequence.SequenceEffect(new App.Ui.Base.PartnerEventHandlerBase[]
            {
                task,
                task2
            }));
            // The context is recorded so that HideStatusEffect and UpdateActorName can find it by
            // actor.
            this.statusEffects[actor] = context;
        }

        /// <summary>
        /// The label of an actor other than the main player is written once (NameLabelEffect), so
        /// its stored text is cleared for the label to take up the actor's current name; nothing
        /// happens for an actor without a label.
        /// </summary>
        public void UpdateActorName(Actor.ActorController actor)
        {
            Effects.Context.EffectContext context;
            if (this.statusEffects.TryGetValue(actor, out context))
            {
                // Only the stored label text is reset. The context stays in both collections.
                context.settings.Label = "";
            }
        }

        /// <summary>
        /// Nothing happens for an actor without a label.
        /// </summary>
        public void HideStatusEffect(Actor.ActorController actor)
        {
            Effects.Context.EffectContext context;
            if (this.statusEffects.TryGetValue(actor, out context))
            {
                // RemoveFloatingText destroys the object now and marks the context expired. The
                // entry is then removed so a later ShowStatusEffect can add a fresh label.
                this.RemoveFloatingText(context);
                this.statusEffects.Remove(actor);
            }
        }

        /// <summary>
        /// The HP bar window is wrapped as a floating text with no expiry. Its arranged bounds
        /// become the offset, with Y flipped.
        /// </summary>
        private void ShowHpBar(Actor.ActorController actor)
        {
            // Each bar is its own ActorBattle window, so the openPopups entry for that type points
            // only at the newest bar.
            Ui.BaseWindow window = App.GameGlobals.Instance().GetGuiManager().OpenActorBattle();
            // The HP bar model is assigned before arrangement, because OpenActorBattle leaves the
            // window unarranged.
            window.DataContext = new Battle.HpBar.HpBarController(actor);
            window.ArrangeWindow();
            App.Ui.Models.ModelViewData param = new App.Ui.Models.ModelViewData
            {
                Scale = -1f,
                Root = window.GameObject,
                Anchor = window,
                Position = new UnityEngine.Vector3(window.GetArrangedBounds().X, -window.GetArrangedBounds().Y, 0f),
                Level = 2000
            };
            Effects.Visibility.VisibilityEffect task = new Effects.Visibility.VisibilityEffect(actor, "FX_Top");
            this.AddFloatingText(param, null, task);
        }

        public UIRoot UiRoot
        {
            get
            {
                return this.uiRoot;
            }
        }

        private static UnityEngine.GameObject CreateMaskSprite()
        {
            UnityEngine.GameObject gameObject = new UnityEngine.GameObject();
            gameObject.AddComponent<UISprite>();
            return gameObject;
        }

        /// <summary>
        /// This serves as the predicate UpdateFrame uses to drop completed loads.
        /// </summary>
        private static bool IsLoadFinished(DungeonUi2.DungeonBattleView view)
        {
            return view.IsLoaded;
        }

        private void OnQuitConfirmed()
        {
            this.quitMessageBox = null;
            // The field is cleared before quitting.
            App.GameGlobals.Instance().GetLocalLogic().QuitApplication();
        }

        private void OnQuitCancelled()
        {
            this.quitMessageBox = null;
        }

        private void OnQuitClosed()
        {
            this.quitMessageBox = null;
        }

        private static void OnReloadConfirmed()
        {
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.SystemReset);
        }

        private static void OnReloadClosed()
        {
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.SystemReset);
        }

        private static string RequestNormalShop()
        {
            // Sends the normal shop id and names ShopInfo as the reply key.
            Game.Client.RequestSender.GetInstance().SendPairRequestH(App.GameGlobals.Instance().GetNetManager().GetSessionId(), GameConstants.GameConstants2.NormalShopId);
            return Messages.MessageKeys.ShopInfo;
        }

        private static string RequestSocial()
        {
            global::Client.Platform.PlatformInfo platform = App.GameGlobals.Instance().GetPlatformManager();
            platform.RegisterSocialCallback(new System.Action<App.Endpoints.EndpointSet>(GuiManager.OnEndpointsReceived));
            return Messages.MessageKeys.SocialInfo;
        }

        /// <summary>
        /// When both are present, the primary endpoint is appended to the fallback list before the
        /// set is stored and SocialInfo is broadcast.
        /// </summary>
        private static void OnEndpointsReceived(App.Endpoints.EndpointSet endpoints)
        {
            if (endpoints.Primary != null && endpoints.Fallbacks != null)
            {
                // This changes the received set itself: its Fallbacks list gains the primary
                // endpoint.
                endpoints.Fallbacks.Add(endpoints.Primary);
            }

            // Stored under friends:info before SocialInfo is broadcast, so listeners can read it
            // at once.
            App.GameGlobals.Instance().GetUiManager().Put("friends:info", endpoints);
            App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.SocialInfo);
        }

        private static string RequestArmy()
        {
            // Each Request helper sends one server request and returns a message key to
            // EnqueueRequest.
            Game.Client.RequestSender.GetInstance().SendNoArgRequestG();
            return Messages.MessageKeys.ArmyInfo;
        }

        private static string RequestTreasure()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestAD();
            return Messages.MessageKeys.DrawInfo;
        }

        private static string RequestCombatInfo()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestV();
            // RequestPlayerTab, RequestFormationTab and RequestAddStarTab below send this same
            // request and return the same key.
            return Messages.MessageKeys.CombatInfo;
        }

        private static string RequestArena()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestN();
            return Messages.MessageKeys.ArenaRecordInfo;
        }

        private static string RequestHeroRank()
        {
            Game.Client.RequestSender.GetInstance().SendIdRequestR(1);
            return Messages.MessageKeys.ArenaFirstBattleInfo;
        }

        private static string RequestPlayerTab()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestV();
            return Messages.MessageKeys.CombatInfo;
        }

        private static string RequestFormationTab()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestV();
            return Messages.MessageKeys.CombatInfo;
        }

        private static string RequestAddStarTab()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestV();
            return Messages.MessageKeys.CombatInfo;
        }

        private static string RequestMisteriosoExplore()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestX();
            return Messages.MessageKeys.MisteriosoExploreInfo;
        }

        private static string RequestIslandReward()
        {
            Game.Client.RequestSender.GetInstance().SendOptionalPairRequest(7, 0);
            return Messages.MessageKeys.IslandRewardInfo;
        }

        private void OnActorFound(Actor.ActorController actor)
        {
            // This adapts ShowStatusEffect to the per-actor callback that ForEachActor takes.
            this.ShowStatusEffect(actor);
        }

        private static bool IsPlayBan(App.Messages.Event.EventMessage message)
        {
            return message.Type == 2;
        }

        private static bool IsChatBan(App.Messages.Event.EventMessage message)
        {
            return message.Type == 1;
        }

        private static void OpenBagFromNotice()
        {
            // Used as the yes callback of the bag prompts in OnNetErrorCode.
            App.GameGlobals.Instance().GetGuiManager().OpenBag();
        }

        // The screen size in UI units, which the markup sizes are given in.
        public static int ClientWidth
        {
            // Returns UiWidth, so it reflects InitGui's recomputation.
            get { return GuiManager.UiWidth; }
        }

        public static int ClientHeight
        {
            get { return GuiManager.UiHeight; }
        }

        // The UI root's fixed virtual height.
        public static int MaxWindowSize
        {
            // On narrow screens this exceeds 640, for example 768 at 1280x1024.
            get { return GuiManager.UiHeight; }
        }

        public UICamera GetUICamera()
        {
            return this.uiCamera;
        }

        public UIRoot GetUiRoot()
        {
            return this.uiRoot;
        }

        public TemplateRegistries.TemplateRegistry GetTemplateRegistry()
        {
            return this.templateRegistry;
        }

        /// <summary>
        /// FindWindow and the generic getters after it all forward to GetPopup, with its exact-type
        /// lookup and null on a miss.
        /// </summary>
        public T FindWindow<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T GetWindow<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T GetView<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T GetElement<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T GetGui<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T GetOpenedPanel<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public T FindComponent<T>() where T : Ui.BaseWindow
        {
            return this.GetPopup<T>();
        }

        public System.Collections.Generic.Dictionary<System.Type, Ui.BaseWindow> GetOpenWindows()
        {
            // Returns the same live dictionary as GetPopupsByType.
            return this.GetPopupsByType();
        }

        public int GetWindowCount()
        {
            return this.GetPopupCount();
        }

        public Ui.BaseWindow LoadWindow(string name)
        {
            return this.LoadPopup(name);
        }

        public void RemovePreloadWindow(Ui.BaseWindow window)
        {
            // Only removes the window from the indexes. The window itself is not released.
            this.UnregisterPopup(window);
        }

        public void CloseDropDown()
        {
            this.CloseDropDownList();
        }

        public Ui.BaseWindow ShowStoryTalk(bool right)
        {
            // ShowStoryTalk and ShowTalkView both forward to OpenStoryTalk, where true picks the
            // right-side markup.
            return this.OpenStoryTalk(right);
        }

        public Ui.BaseWindow ShowTalkView(bool right)
        {
            return this.OpenStoryTalk(right);
        }

        public Tooltips.Tooltip ShowTip(string name, object data, UnityEngine.Vector3 position)
        {
            // Both names forward to ShowTooltip, with its X clamping and single tooltip.
            return this.ShowTooltip(name, data, position);
        }

        public Tooltips.Tooltip ShowWindow(string name, object data, UnityEngine.Vector3 position)
        {
            return this.ShowTooltip(name, data, position);
        }

        public Ui.BaseWindow ShowMessageBox(string message, Game.MessageBox.MessageBox2.ButtonType buttonType, System.Action onYes, System.Action onNo = null, System.Action onClose = null)
        {
            return this.OpenMessageBox(message, buttonType, onYes, onNo, onClose);
        }

        public Ui.BaseWindow OpenWindow(System.Type type)
        {
            // Both names open the fight temple on the given page type.
            return this.OpenFightTemple(type);
        }

        public Ui.BaseWindow ShowTab(System.Type type)
        {
            return this.OpenFightTemple(type);
        }

        // A named wait holds the unlock manager's lock of that name; an unnamed one shows the tiny
        // loading indicator.
        public void ShowWaiting(string name)
        {
            // Empty or null names do nothing.
            this.SaveAccountSetting(name);
        }

        public x.Game.MonoBehavior.TinyLoading ShowWaiting(System.Nullable<float> delay, string text)
        {
            // Delay and text take effect only if no indicator is already shown.
            return this.ShowTinyLoading(delay, text);
        }

        public void HideWaiting(string name)
        {
            this.RemoveAccountSetting(name);
        }

        public void HideWaiting()
        {
            this.HideTinyLoading();
        }

        // The auction's "buy any amount" button opens the amount box, whose OK sends the same
        // purchase request the fixed-amount buttons send.
        public Ui.BaseWindow OpenBuyAny()
        {
            return this.OpenBuyNote();
        }

        // The treasure draw drops the wait overlay once its reward animation is over.
        public void HideMask()
        {
            // Hides the shared tiny loading indicator, whoever showed it.
            this.HideTinyLoading();
        }

        // The assistant's destinations under the names it calls them by. Nothing names the windows
        // these open; each is the window whose feature the name tells: the prize wheel, the
        // barracks of generals, the exploration, the gods and the pub's order selection.
        public Ui.BaseWindow OpenPrizeWindow()
        {
            return this.OpenLuckyTurnTable();
        }

        public Ui.BaseWindow OpenGeneralWindow()
        {
            return this.OpenBarracks();
        }

        public void OpenExpedition()
        {
            this.OpenMisteriosoExplore();
        }

        public Ui.BaseWindow OpenGuardDeity()
        {
            return this.OpenSearchGod();
        }

        public Ui.BaseWindow OpenSelectionMain()
        {
            return this.OpenPub();
        }

        public void AddBlock(string name)
        {
            // AddBlock and IsBlocked use the same named marks as SaveAccountSetting and
            // HasAccountSetting. RemoveAccountSetting or HideWaiting(name) clears one.
            this.SaveAccountSetting(name);
        }

        public bool IsBlocked(string name)
        {
            return this.HasAccountSetting(name);
        }

        public void ShowRecharge()
        {
            // The window returned by OpenVipPay is discarded.
            this.OpenVipPay();
        }

        public void ShowArmy()
        {
            // ShowArmy and OpenGuildMain both queue the Army request, so calls while it is pending
            // share one task.
            this.OpenArmy();
        }

        public void OpenGuildMain()
        {
            this.OpenArmy();
        }

        public Ui.BaseWindow OpenEquipEnchant()
        {
            return this.OpenArmor();
        }

        public Ui.BaseWindow OpenPlayerInfo()
        {
            return this.OpenOtherPlayer();
        }

        public Ui.BaseWindow ShowRewardWindow()
        {
            return this.OpenGetPartners();
        }

        public Ui.BaseWindow OpenShop()
        {
            // Always null, because OpenNormalShop only queues a request.
            return this.OpenNormalShop();
        }

        public Ui.BaseWindow OpenBossWindow()
        {
            return this.OpenWorldBoss();
        }

        public void OpenDailyActivity()
        {
            this.OpenEverydayActivity();
        }

        public void OpenTreasureMap()
        {
            this.OpenTreasure();
        }

        public Ui.BaseWindow OpenEliteDungeonList()
        {
            // May return the dungeon raids window while a battle is flagged.
            return this.OpenDungeon();
        }

        public Ui.BaseWindow ShowEquipSelect()
        {
            return this.OpenEquipmentChoose();
        }

        public Ui.BaseWindow OpenActivityList()
        {
            return this.OpenOperate();
        }

        public Ui.BaseWindow OpenPartnerWindow(System.Type type)
        {
            return this.OpenPlayer(type);
        }

        // A chat notice with no extra data.
        public void SendChatMessage(string message)
        {
            // Passes null as extra, where system notices pass an empty string.
            this.SendChatMessage(message, null);
        }

        public Ui.BaseWindow actt()
        {
            return OpenVipPay();
        }

        // The screens an activity's "go" button leads to (ActivityWindow), each joined to the
        // window of the same role: sign-in to the online-reward sign window, payment to first
        // recharge, the dungeon map to the world map, soldier subduing to the enslaved-soul
        // tab, hang-up to rest, factory to soul refining and collection to the soul page.
        public Ui.BaseWindow ShowLoginSign()
        {
            return this.OpenOnlineRewardSign();
        }

        public Ui.BaseWindow ShowPayment()
        {
            return this.OpenFirstRecharge();
        }

        public Ui.BaseWindow ShowDungeonMap()
        {
            return this.OpenWorldMap();
        }

        public Ui.BaseWindow ShowSoldierSubduing()
        {
            return this.OpenEnslavedSoul();
        }

        public Ui.BaseWindow ShowHangup()
        {
            // Opens the rest window at depth 50 through OpenRest, which logs a warning each time.
            return this.OpenRest();
        }

        public Ui.BaseWindow ShowCollection()
        {
            return this.OpenSoul();
        }

        public Ui.BaseWindow ShowFactory()
        {
            return this.OpenRefiningSoul();
        }
    }
}
