/*
 * Window that builds a PartnerMountView as its data context on display and turns off the back
 * collider. On arrange it finds a background image and sixteen star images. The first arrange
 * starts one coroutine that spins the background and one per star that repeatedly pops it: a
 * random delay, then a scale-up and fade-out, a reset, and again. Every coroutine handle is kept
 * so OnDestroy can stop it. Close invokes OnClosed once and releases the window.
 */
using System;
using System.Collections;
using global::Controls;
using App.Layout;
using TaskRuntime;
using App;
using App.Attributes;
using Game.PartnerMount;
using Ui;
using UnityEngine;

namespace Partners
{
    [Name("GetPartners")] //预先注册序列化，反序列化时使用
    internal class PartnersWindow : BaseWindow
    {
        #region 字段

        /// <summary>
        /// Invoked at most once by Close, which clears it right after the call.
        /// </summary>
        public Action OnClosed;

        private PartnerMountView mountView;

        /// <summary>
        /// Reassigned by child name on every arrange; tweens started on the first arrange keep the
        /// objects found then.
        /// </summary>
        public GameObject BeiJingImage;
        public GameObject Star1Image;
        public GameObject Star2Image;
        public GameObject Star3Image;
        public GameObject Star4Image;
        public GameObject Star5Image;
        public GameObject Star6Image;
        public GameObject Star7Image;
        public GameObject Star8Image;
        public GameObject Star9Image;
        public GameObject Star10Image;
        public GameObject Star11Image;
        public GameObject Star12Image;
        public GameObject Star13Image;
        public GameObject Star14Image;
        public GameObject Star15Image;
        public GameObject Star16Image;

        /// <summary>
        /// m_task drives the background rotation and m_task1..m_task16 drive Star1..Star16; a
        /// non-null m_task marks that the set has been started.
        /// </summary>
        private TaskHandle m_task;
        private TaskHandle m_task1;
        private TaskHandle m_task2;
        private TaskHandle m_task3;
        private TaskHandle m_task4;
        private TaskHandle m_task5;
        private TaskHandle m_task6;
        private TaskHandle m_task7;
        private TaskHandle m_task8;
        private TaskHandle m_task9;
        private TaskHandle m_task10;
        private TaskHandle m_task11;
        private TaskHandle m_task12;
        private TaskHandle m_task13;
        private TaskHandle m_task14;
        private TaskHandle m_task15;
        private TaskHandle m_task16;
        /// <summary>
        /// Rotation rate in degrees per second; 20 gives one full turn every 18 seconds.
        /// </summary>
        private float speed;

        #endregion

        #region 构造函数

        public static void Dummy()
        {
        }

        public PartnersWindow()
        {
            speed = 20f;
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // A fresh view model is built on each display and given this window.
            DataContext = new PartnerMountView(this);
            // backCollider exists here because both ShowCoroutine and ArrangeWindow generate game
            // objects before calling OnDisplay.
            backCollider.enabled = false;
            mountView = DataContext as PartnerMountView;
        }

        public override void ArrangeOverride(ArrangeRect pos)
        {
            // Base arrange runs first so the back collider is placed before the child lookups.
            base.ArrangeOverride(pos);
            BeiJingImage = FindChildElement("BeiJing").GameObject;
            Star1Image = FindChildElement("star1").GameObject;
            Star2Image = FindChildElement("star2").GameObject;
            Star3Image = FindChildElement("star3").GameObject;
            Star4Image = FindChildElement("star4").GameObject;
            Star5Image = FindChildElement("star5").GameObject;
            Star6Image = FindChildElement("star6").GameObject;
            Star7Image = FindChildElement("star7").GameObject;
            Star8Image = FindChildElement("star8").GameObject;
            Star9Image = FindChildElement("star9").GameObject;
            Star10Image = FindChildElement("star10").GameObject;
            Star11Image = FindChildElement("star11").GameObject;
            Star12Image = FindChildElement("star12").GameObject;
            Star13Image = FindChildElement("star13").GameObject;
            Star14Image = FindChildElement("star14").GameObject;
            Star15Image = FindChildElement("star15").GameObject;
            Star16Image = FindChildElement("star16").GameObject;
            // Tasks start on the first arrange only; later arranges keep the running set, which
            // OnDestroy stops.
            if (m_task != null)
                return;
            // Each star gets its own TweenScale here and ColorStart adds a TweenAlpha, so every
            // star object ends up carrying both tweens.
            m_task = GameGlobals.Instance().TaskManager.StartCoroutine(RotateImage(BeiJingImage), 0u);
            m_task1 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star1Image, Star1Image.AddComponent<TweenScale>()), 0u);
            m_task2 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star2Image, Star2Image.AddComponent<TweenScale>()), 0u);
            m_task3 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star3Image, Star3Image.AddComponent<TweenScale>()), 0u);
            m_task4 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star4Image, Star4Image.AddComponent<TweenScale>()), 0u);
            m_task5 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star5Image, Star5Image.AddComponent<TweenScale>()), 0u);
            m_task6 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star6Image, Star6Image.AddComponent<TweenScale>()), 0u);
            m_task7 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star7Image, Star7Image.AddComponent<TweenScale>()), 0u);
            m_task8 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star8Image, Star8Image.AddComponent<TweenScale>()), 0u);
            m_task9 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star9Image, Star9Image.AddComponent<TweenScale>()), 0u);
            m_task10 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star10Image, Star10Image.AddComponent<TweenScale>()), 0u);
            m_task11 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star11Image, Star11Image.AddComponent<TweenScale>()), 0u);
            m_task12 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star12Image, Star12Image.AddComponent<TweenScale>()), 0u);
            m_task13 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star13Image, Star13Image.AddComponent<TweenScale>()), 0u);
            m_task14 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star14Image, Star14Image.AddComponent<TweenScale>()), 0u);
            m_task15 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star15Image, Star15Image.AddComponent<TweenScale>()), 0u);
            m_task16 = GameGlobals.Instance().TaskManager.StartCoroutine(ColorStart(Star16Image, Star16Image.AddComponent<TweenScale>()), 0u);
        }

        /// <summary>
        /// Runs through BaseWindow's DestroyNotifier; after the base disposes the data context and
        /// broadcasts, every started coroutine is stopped so none keeps touching the destroyed
        /// images.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_task != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task, null);
            if (m_task1 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task1, null);
            if (m_task2 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task2, null);
            if (m_task3 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task3, null);
            if (m_task4 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task4, null);
            if (m_task5 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task5, null);
            if (m_task6 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task6, null);
            if (m_task7 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task7, null);
            if (m_task8 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task8, null);
            if (m_task9 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task9, null);
            if (m_task10 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task10, null);
            if (m_task11 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task11, null);
            if (m_task12 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task12, null);
            if (m_task13 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task13, null);
            if (m_task14 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task14, null);
            if (m_task15 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task15, null);
            if (m_task16 != null)
                GameGlobals.Instance().TaskManager.StopTask(m_task16, null);
        }

        #endregion

        #region 全局函数

        /// <summary>
        /// Never ends on its own; only StopTask in OnDestroy ends it. Per-frame angle is deltaTime
        /// * speed, e.g. 0.05 s * 20 = 1 degree.
        /// </summary>
        private IEnumerator RotateImage(GameObject image)
        {
            while (true)
            {
                image.transform.Rotate(new Vector3(0f, 0f, -1f), Time.deltaTime*speed);
                yield return null;
            }
        }

        /// <summary>
        /// Loops forever: hide, wait a random delay, then repeat a one-second scale to 2x with a
        /// fade to alpha 0, restoring scale, alpha and visibility between rounds.
        /// </summary>
        private IEnumerator ColorStart(GameObject obj, TweenScale image)
        {
            // Starting alpha is captured so alphaFinishedCallback can put it back after each fade.
            var color = obj.AddComponent<TweenAlpha>();
            float oldColor = color.value;
            bool isDone = false;
            // Scale finishing resets scale, hides the object and sets isDone, which releases the
            // wait loop below and starts the next round.
            EventDelegate.Callback scaleFinishedCallback = () =>
            {
                image.transform.localScale = Vector3.one;
                isDone = true;
                obj.SetActive(false);
            };
            EventDelegate.Callback alphaFinishedCallback = () => { color.value = oldColor; };
            obj.SetActive(false);
            // The int overload returns 0..9 with the maximum excluded, so stars start their first
            // pop up to nine seconds apart.
            float remainingDelay = UnityEngine.Random.Range(0, 10);
            while (remainingDelay > 0)
            {
                remainingDelay -= Time.deltaTime;
                yield return null;
            }
            // Set true only so the outer loop is entered; after that, scaleFinishedCallback sets
            // it true again each round.
            isDone = true;
            while (isDone)
            {
                isDone = false;
                obj.SetActive(true);
                // Tween over 1 second from the current scale to (2, 2, 2); the returned tween
                // replaces image for the next round.
                image = TweenScale.Begin(image.gameObject, 1f,
                    new Vector3(2f, 2f, 2f));
                image.method = UITweener.Method.EaseOut;
                EventDelegate.Add(image.onFinished, scaleFinishedCallback);
                // Fades to 0 over the same second as the scale, so the star vanishes as it grows.
                color = TweenAlpha.Begin(obj, 1f, 0f);
                color.method = UITweener.Method.EaseOut;
                EventDelegate.Add(color.onFinished, alphaFinishedCallback);
                // Waits a frame at a time until scaleFinishedCallback sets isDone.
                while (!isDone)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// OnClosed is nulled before Release so a second Close does not invoke it again.
        /// </summary>
        private void Close(StateButton btn)
        {
            if (OnClosed != null)
            {
                OnClosed();
                OnClosed = null;
            }
            Release();
        }

        #endregion
    }
}
