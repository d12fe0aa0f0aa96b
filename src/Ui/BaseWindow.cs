/*
 * Base for markup-built NGUI windows. Generating game objects adds a large trigger collider behind
 * the content and a DestroyNotifier that routes destruction to OnDestroy. A window is shown either
 * as a coroutine via StartArrange, which yields once the loader's work count passes 200, or
 * synchronously via ArrangeWindow. Both parent it under the first UIRoot and compute a top-left or
 * anchored rect. Both then call OnDisplay, OnDepthChanged and ApplyArrange in that order.
 * Exclusive windows broadcast close-all and open, and both paths fade the window in and mark it
 * arranged. Radio buttons registered through IElementCollection share one group per window.
 */
using System;
using System.Collections;
using App.Layout;
using TaskRuntime;
using Annotations;
using App;
using App.Bindings2;
using App.Events;
using App.Widgets.Radio;
using App.Widgets.RadioGroups;
using global::App.Bindings.Sources;
using ArmyEvents;
using Containers;
using global::Dependency;
using UiMarkup;
using Logging;
using Messages;
using Models.Buff;
using Models.Skill;
using Scopes;
using UiFactories;
using UnityEngine;
using x.Game.MonoBehavior;

namespace Ui
{
    [RegisteredName("Window", Flag = true)]   //预先注册序列化，反序列化时使用
    public class BaseWindow : ContentControl, IElementCollection, IWindowTarget
    {
        #region 额外绑定属性

        /// <summary>
        /// Defaults to false; when true the window gets a top-left UIAnchor at (0, 0) instead of
        /// being centred.
        /// </summary>
        public static readonly BindableProperty AddAnchorProperty;

        #endregion

        #region 变量

        /// <summary>
        /// One group per window instance, so radio buttons only exclude others in the same window.
        /// </summary>
        private DefaultRadioButtonGroup radioGroup;

        //窗口相关
        protected UIWidget backWidget; //窗口背景
        /// <summary>
        /// Created in DoGenerateGameObjects; ArrangeOverride and subclasses use it, so they must
        /// run after generation.
        /// </summary>
        protected BoxCollider backCollider; //用于控制窗口背景的碰撞

        /// <summary>
        /// Defaults to true and has only a getter here; it gates the open, close-all and close
        /// broadcasts.
        /// </summary>
        public static readonly BindableProperty IsExclusiveProperty;

        /// <summary>
        /// Set as the last step of ShowCoroutine and ArrangeWindow, so HasArranged is false until
        /// the window is fully shown.
        /// </summary>
        private bool mInitialized;

        #endregion

        #region 系统函数

        public static void Dummy()
        {
        }

        static BaseWindow()
        {
            AddAnchorProperty = BindableProperty.Register("AddAnchor", typeof (bool), typeof (BaseWindow),
                new PropertyMetadata(false, null));
            IsExclusiveProperty = BindableProperty.Register("IsExclusive", typeof (bool), typeof (BaseWindow),
                new PropertyMetadata(true));
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof (BaseWindow),
                new PropertyMetadata("Window", null));
        }

        public BaseWindow()
        {
            radioGroup = new DefaultRadioButtonGroup();
        }

        ~BaseWindow()
        {
            DebugLog.LogInfo("finalize xWindow: " + GetType());
        }

        public bool HasArranged()
        {
            return mInitialized;
        }

        public bool AddAnchor
        {
            get { return (bool) GetValue(AddAnchorProperty); }
            set { SetValue(AddAnchorProperty, value); }
        }

        public bool IsExclusive
        {
            get { return (bool) GetValue(IsExclusiveProperty); }
        }

        #endregion

        #region 全局函数

        /// <summary>
        /// Drains the base generator, reporting one unit of work to MarkupLoader per step so
        /// ShowCoroutine can throttle, then adds the back object.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            var inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
                yield return MarkupLoader.AddWork(1);
            //添加窗口背景
            var backObject = new GameObject("window back");
            WidgetFactory.SetLayerGui(backObject);
            WidgetFactory.AttachWithOffset(backObject, GameObject, Vector3.zero);

            backCollider = backObject.AddComponent<BoxCollider>();
            backCollider.isTrigger = true;
            backWidget = backObject.AddComponent<UIWidget>();
            backWidget.autoResizeBoxCollider = false;
            // Zero size so the widget draws nothing; the collider is sized separately in
            // ArrangeOverride.
            backWidget.width = 0;
            backWidget.height = 0;
            backWidget.depth = -1;

            // Ties OnDestroy to the GameObject's destruction; this is how subclass OnDestroy
            // overrides get called.
            var destroyNotifier = GameObject.AddComponent<DestroyNotifier>();
            destroyNotifier.m_callback = OnDestroy;
        }

        protected virtual void OnDestroy()
        {
            var disposable = DataContext as IDisposable;
            if (disposable != null) disposable.Dispose();
            // Skips removing the preload window when the global instance is already gone.
            if (GameGlobals.Instance() != null) GameGlobals.Instance().GetGuiManager().RemovePreloadWindow(this);
            var closeRecord = new SkillRecord();
            closeRecord.Window = this;
            // Close is broadcast only for exclusive windows, matching the open broadcast on show.
            if (IsExclusive) EventBus.Broadcast(MessageKeys.WindowClose, closeRecord);
        }

        public virtual void OnInit(ArmyEvent evt)
        {
        }

        /// <summary>
        /// b is negated into Y, so SetOffset(100, 50) arranges the window at X 100, Y -50 with its
        /// current size.
        /// </summary>
        public void SetOffset(int a, int b)
        {
            var rect = GetArrangedBounds();
            rect.X = a;
            rect.Y = -b;
            Arrange(rect);
        }

        private IEnumerator ShowCoroutine()
        {
            var inner = DoGenerateGameObjects();
            WidgetFactory.IsDebug = true;
            while (inner.MoveNext())
            {
                // Generation runs unthrottled until the loader's counter exceeds 200; after that
                // it yields a frame per step, with IsDebug off across each yield.
                if (MarkupLoader.WorkCounter > 200)
                {
                    WidgetFactory.IsDebug = false;
                    yield return null;
                }
                WidgetFactory.IsDebug = true;
            }
            WidgetFactory.IsDebug = false;

            var panels = GameObject.GetComponentsInChildren<UIPanel>();
            foreach (var panel in panels)
                panel.enabled = true;

            //加入到UI
            GameObject.transform.parent = UIRoot.list[0].transform;
            GameObject.transform.localScale = Vector3.one;

            //当前窗口调整到NGUI层级中的位置
            var anchorRect = new ArrangeRect();
            if (AddAnchor)
            {
                //添加NGUI Anchor
                var anchor = GameObject.AddComponent<UIAnchor>();
                anchor.side = UIAnchor.Side.TopLeft;

                anchorRect.X = 0;
                anchorRect.Y = 0;
            }
            else
            {
                //中心点坐标转换为左上角坐标
                anchorRect.X = (int) (-Width*0.5f);
                anchorRect.Y = (int) (-Height*0.5f);
            }

            //设置窗口大小
            anchorRect.Width = Width;
            anchorRect.Height = Height;
            // OnDisplay runs before arrange, so subclasses can set their data context and touch
            // generated objects before ArrangeOverride.
            OnDisplay();
            OnDepthChanged();
            ApplyArrange(anchorRect, true);

            //把自己增加到可用窗口中
            if (IsExclusive)
            {
                var closeAllRecord = new Models.Buff.BuffRecord();
                closeAllRecord.Window = this;
                EventBus.Broadcast(MessageKeys.GuiCloseAllWindow, closeAllRecord);
                var openRecord = new SkillRecord();
                openRecord.Window = this;
                EventBus.Broadcast(MessageKeys.WindowOpen, openRecord);
            }

            PlayFadeIn();
            mInitialized = true;
        }

        protected override GameObject CreateContainerGameObject()
        {
            // The root is a UIPanel named after the window; SetGUIDepth and the panel-enabling
            // loop rely on that component.
            var panel = WidgetFactory.CreatePanel(Name);
            return panel.gameObject;
        }

        protected override void SetGUIDepth(int gui_depth)
        {
            base.SetGUIDepth(gui_depth);
            if (GameObject != null)
            {
                var panel = GameObject.GetComponent<UIPanel>();
                // Keeps the panel's draw depth equal to the GUI depth assigned to the window.
                if (panel != null) panel.depth = gui_depth;
            }
        }

        /// <summary>
        /// Only runs when the root has a UIRect: alpha drops to 0, then tweens to 1 over 0.2 s
        /// after a 0.05 s delay, fully visible 0.25 s after showing.
        /// </summary>
        private void PlayFadeIn()
        {
            //ugui中的淡入
            var pan = GameObject.GetComponent<UIRect>();
            if (pan != null)
            {
                pan.alpha = 0;
                var tweenAlpha = GameObject.AddComponent<TweenAlpha>();
                tweenAlpha.from = 0f;
                tweenAlpha.to = 1f;
                tweenAlpha.duration = 0.2f;
                tweenAlpha.delay = 0.05f;
                tweenAlpha.method = UITweener.Method.EaseInOut;
                tweenAlpha.m_useFixedTime = true;
            }
        }

        /// <summary>
        /// Starts ShowCoroutine on the task manager and returns its handle.
        /// </summary>
        public TaskHandle StartArrange()
        {
            return TaskManager.Instance().StartCoroutine(ShowCoroutine(), 0u);
        }

        /// <summary>
        /// Same steps as ShowCoroutine but in one call, with no throttling; each phase runs inside
        /// its own ScopeGuard.
        /// </summary>
        public void ArrangeWindow()
        {
            using (new ScopeGuard("GenerateGameObjects"))
            {
                GenerateGameObjects();
            }
            //加入到UI
            GameObject.transform.parent = UIRoot.list[0].transform;
            GameObject.transform.localScale = Vector3.one;
            //当前窗口调整到NGUI层级中的位置

            var pos = new ArrangeRect();
            if (AddAnchor)
            {
                //添加NGUI Anchor
                var anchor = GameObject.AddComponent<UIAnchor>();
                anchor.side = UIAnchor.Side.TopLeft;

                pos.X = 0;
                pos.Y = 0;
            }
            else
            {
                //中心点坐标转换为左上角坐标
                pos.X = (int) (-Width*0.5f);
                pos.Y = (int) (-Height*0.5f);
            }

            //设置窗口大小
            pos.Width = Width;
            pos.Height = Height;
            using (new ScopeGuard("OnDisplay"))
            {
                OnDisplay();
            }

            using (new ScopeGuard("OnDepthChanged"))
            {
                OnDepthChanged();
            }
            using (new ScopeGuard("Arrange"))
            {
                ApplyArrange(pos, true);
            }

            //把自己增加到可用窗口中
            if (IsExclusive)
            {
                var closeAllRecord = new Models.Buff.BuffRecord();
                closeAllRecord.Window = this;
                EventBus.Broadcast(MessageKeys.GuiCloseAllWindow, closeAllRecord);
                var openRecord = new SkillRecord();
                openRecord.Window = this;
                EventBus.Broadcast(MessageKeys.WindowOpen, openRecord);
            }
            PlayFadeIn();
            mInitialized = true;
        }


        public override void ArrangeOverride(ArrangeRect pos)
        {
            base.ArrangeOverride(pos);

            backCollider.transform.localPosition = Vector3.zero;
            // Centre is the middle of the arranged rect, e.g. 400 x 300 gives (200, -150); the
            // 10000 x 10000 size reaches far past the window.
            backCollider.center = new Vector3(pos.Width/2, -pos.Height/2, 0);
            backCollider.size = new Vector3(10000, 10000, 0);
        }

        public override LayoutSize MeasureOverride(LayoutSize availableSize)
        {
            base.MeasureOverride(availableSize);
            // Claims the full available size regardless of what the content measured.
            return availableSize;
        }

        void IElementCollection.Add(RadioButton radioButton)
        {
            // The three IElementCollection members forward to the window's single radio group.
            radioGroup.Add(radioButton);
        }

        void IElementCollection.Remove(RadioButton radioButton)
        {
            radioGroup.Remove(radioButton);
        }

        void IElementCollection.Check(RadioButton radioButton)
        {
            radioGroup.Check(radioButton);
        }

        protected virtual void SaveWindowBackArgs()
        {
        }

        #endregion
    }
}
