/*
 * Shows a story dialog line and closes it on the next-talk button. NextTalk releases the window
 * only when talkCondition is null or returns true; a false result keeps it open. After base
 * generation, DoGenerateGameObjects starts a bobbing tween on Tip and mirrors either the
 * background or the NPC image depending on IsReverse.
 */
namespace App.Story
{
    using System.Collections;
    using UnityEngine;
    using global::App.Bindings.Sources;
    using App.Attributes;
    using App.Bindings2;
    using App.Story.Models;
    using UiFactories;
    using UiMarkup;
    using global::Ui;
    using global::Widgets;

    [Name("UI_StoryTalk")]
    internal class StoryTalkView : BaseWindow
    {
        /// <summary>
        /// Read in this class only during DoGenerateGameObjects, so it must be set before
        /// generation to take effect.
        /// </summary>
        public static readonly BindableProperty IsReverseProperty = BindableProperty.Register("IsReverse", typeof(bool), typeof(StoryTalkView), new PropertyMetadata(false));

        public StoryTalkView.TalkCondition talkCondition;
        private int flipDirection;

        public bool IsReverse
        {
            get
            {
                return (bool)this.GetValue(IsReverseProperty);
            }
            set
            {
                this.SetValue(IsReverseProperty, value);
            }
        }

        public static void Dummy()
        {
        }

        public StoryTalkView()
        {
            this.DataContext = new StoryTalkViewModel();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            GuiElement btn = this.FindChildElement("effect");
            WidgetFactory.CreateEffect("Comm/Comm_UITalk", btn, Vector2.zero);
        }

        private void NextTalk(global::Controls.StateButton btn)
        {
            bool flag = true;
            if (this.talkCondition != null)
            {
                flag = this.talkCondition(this);
            }
            if (flag)
            {
                this.Release();
            }
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            GuiElement Tip = this.FindChildElement("Tip");
            TweenPosition tweenPosition = Tip.GameObject.AddComponent<TweenPosition>();

            // Tip moves between y -13 and y 0 at x 60 and z -1, going back and forth every 0.8 s
            // in PingPong style.
            tweenPosition.from = new UnityEngine.Vector3(60, -13, -1);
            tweenPosition.to = new UnityEngine.Vector3(60, 0, -1);
            tweenPosition.duration = 0.8f;
            tweenPosition.style = UITweener.Style.PingPong;
            tweenPosition.PlayForward();



            Transform tipBg = GameObject.transform.Find("AllContent/content/Background");

            // Exactly one of the two is mirrored: when reversed, the background is flipped to x -1
            // and NpcImage is left alone; otherwise the background keeps x 1 and NpcImage is set
            // to x -1.
            if (IsReverse)
                flipDirection = -1;
            else
            {
                flipDirection = 1;
                GuiElement npcImg = this.FindChildElement("NpcImage");
                npcImg.GameObject.transform.localScale = new Vector3(-1, 1, 1);
            }
            tipBg.localScale = new Vector3(flipDirection, 1, 1);
        }
        /// <summary>
        /// Called with this view when the next-talk button is pressed; returning true lets the
        /// window release.
        /// </summary>
        public delegate bool TalkCondition(StoryTalkView myself);
    }
}
