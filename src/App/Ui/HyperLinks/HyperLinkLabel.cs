/*
 * Makes a Label2 clickable. After the base label's objects are generated, it adds a HyperLinkTouch
 * and a trigger BoxCollider to the same GameObject. The collider is resized to each arranged
 * rectangle, and Click is raised when the touch component reports a press with a true flag.
 */
using System.Collections;
using UnityEngine;
using x.NGUI.MonoBehavior;

namespace App.Ui.HyperLinks
{
    [global::Annotations.RegisteredName("HyperLinkLabel")]
    public class HyperLinkLabel : App.Ui.Labels.Label2
    {
        static HyperLinkLabel()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(HyperLinkLabel), new global::App.Bindings.Sources.PropertyMetadata("HyperLinkLabel"));
        }

        public static readonly App.Eventing.EventRegistration ClickEvent = App.Eventing.EventRegistration.RegisterEvent("Click", typeof(App.Ui.ClickEvents.ClickHandler), typeof(HyperLinkLabel));

        HyperLinkTouch touch;
        private BoxCollider boxCollider;

        public override IEnumerator DoGenerateGameObjects()
        {
            var baseWork = base.DoGenerateGameObjects();
            while (baseWork.MoveNext())
                yield return UiMarkup.MarkupLoader.AddWork(1);

            touch = GameObject.AddComponent<HyperLinkTouch>();
            touch.m_onPress = OnTouchPress;

            boxCollider = GameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
        }

        public override void ArrangeOverride(App.Layout.ArrangeRect arrangeRect)
        {
            base.ArrangeOverride(arrangeRect);
            // Centring at half width and minus half height makes the collider cover the area from
            // the origin rightwards and downwards. For a 100 by 40 rect this gives centre (50,
            // -20) and size (100, 40, 0). boxCollider is created in DoGenerateGameObjects, so that
            // must run first.
            boxCollider.center = new Vector3(arrangeRect.Width / 2, -arrangeRect.Height / 2); 
            boxCollider.size = new Vector3(arrangeRect.Width, arrangeRect.Height, 0);
        }

        protected override void SetGUIDepth(int value)
        {
            base.SetGUIDepth(value);
        }

        void OnTouchPress(bool isInBoarder)
        {
            if(isInBoarder)
                RaiseEvent(ClickEvent, this);
        }
    }
}
