/*
 * Shows one reward card built from the Template_Card template. OnTemplateLoaded finds the card,
 * icon and count sprites and the text label, which every display method then writes. ShowCard sets
 * the face at once. StartReveal runs ShowMj as a task that squeezes the card to zero width, swaps
 * in the face and widens it again. IsReady gates the reveal, the running task is stopped in
 * OnDestroy, and clicks are raised as the Click event.
 */
using System;using System.Collections;using UnityEngine;
using App.Layout;
using TaskRuntime;
using global::App.Bindings.Sources;
using global::Dependency;
using Annotations;
using App;
using App.Bindings2;
using App.Eventing;
using App.Ui.Labels;
using Controls;
using CustomControls;
using Rewards2;
using Ui.Sprites;

namespace Cards
{
	/// <summary>
    /// 卡片
	/// </summary>
	[RegisteredName("Card")]
	public class CardElement : CustomUserControl
	{
        /// <summary>
        /// Sprite names for the card back, set by ResetCard, and the card face, set by ShowCard and
        /// by the reveal.
        /// </summary>
        private const string CardBackSprite = "lianhunpaibei";
        private const string zheng = "lianhunpaizheng";
        private const int MAX = 2;

        /// <summary>
        /// Raised by OnClick with the card itself as the only argument.
        /// </summary>
        public static readonly EventRegistration ClickEvent = EventRegistration.RegisterEvent("Click", typeof(CardClickArgs), typeof(CardElement));
		public static readonly BindableProperty ButtonWidthProperty = BindableProperty.Register("ButtonWidth", typeof(int), typeof(CardElement), new PropertyMetadata(0));
		public static readonly BindableProperty ButtonHeightProperty = BindableProperty.Register("ButtonHeight", typeof(int), typeof(CardElement), new PropertyMetadata(0));
       
        /// <summary>
        /// Starts false. ResetCard and the end of the reveal set it to true, and ShowMj animates
        /// only while it is false. After any ResetCard or ShowCard, a later StartReveal does
        /// nothing unless something sets this back to false.
        /// </summary>
        public bool IsReady;
        private SpriteWidget cardSprite;
        private SpriteWidget iconSprite;
        private SpriteWidget countSprite;
        private Label2 uiLabel;
        /// <summary>
        /// Handle of the last reveal started, kept so OnDestroy can stop it. It is not cleared when
        /// the task finishes.
        /// </summary>
        private TaskHandle task;
        
        static CardElement()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(CardElement), new PropertyMetadata("Card", null));
            ControlElement.TemplateProperty.SetTypeMetadata(typeof(CardElement), new PropertyMetadata("Template_Card", null, new Func<object, object>(ControlElement.LoadTemplate)));
        }

        /// <summary>
        /// Overrides arrange with an empty body and does not call the base method.
        /// </summary>
        public override void ArrangeOverride(ArrangeRect finalRect)
        {
        }

        public override void OnTemplateLoaded()
        {
            base.OnTemplateLoaded();

            // The template must contain elements with these names and types. A missing name or a
            // different type leaves the field null, and the display methods then fail.
            cardSprite = FindChildElement("CardSprite") as SpriteWidget;
            iconSprite = FindChildElement("IconSprite") as SpriteWidget;
            countSprite = FindChildElement("CountSprite") as SpriteWidget;
            uiLabel = FindChildElement("Text") as Label2;
        }

		protected override void OnDestroy()
        {
            base.OnDestroy();

            if (task != null)
            {
                GameGlobals.Get().TaskManager.StopTask(task, null);
            }
        }

		public int ButtonWidth
		{
			get { return (int)GetValue(ButtonWidthProperty); }
		}

		public int ButtonHeight
		{
			get { return (int)GetValue(ButtonHeightProperty); }
		}

		private void OnClick(StateButton btn)
		{
			RaiseEvent(ClickEvent, new object[] { this });
		}

		/// <summary>
		/// Counts 2 and 3 map to their own sprites; 1 and every other count map to "empty".
		/// </summary>
		string Count2RankStrMapping(int count)
		{
			switch (count)
			{
				case 1:
                    return "empty";
                case 2:
					return "lianhunshuangbei";
				case 3:
					return "lianhunsanbei";
				default:
					return "empty";
			}
		}

        /// <summary>
        /// Each call starts a new task and overwrites the handle, so OnDestroy stops only the last
        /// one.
        /// </summary>
        public void StartReveal(RewardData card)
        {
            task = GameGlobals.Get().TaskManager.StartTask(ShowMj(card), 0u);
        }

        /// <summary>
        /// Sets the face, icon, count sprite and quality text in one step with no animation.
        /// </summary>
        public void ShowCard(RewardData card)
        {
            ResetCard();

            cardSprite.SpriteName = zheng;
            iconSprite.SpriteName = card.Name;
            countSprite.SpriteName = Count2RankStrMapping(card.Count);
            uiLabel.Text = card.Quality.ToString();
        }

        /// <summary>
        /// Clears the text, count and icon and shows the card back.
        /// </summary>
        public void ResetCard()
        {
            uiLabel.Text = "";
            countSprite.SpriteName = "empty";
            iconSprite.SpriteName = "empty";
            cardSprite.SpriteName = CardBackSprite;
            IsReady = true;
        }

        /// <summary>
        /// Runs over frames inside the task manager, one step per yield.
        /// </summary>
        private IEnumerator ShowMj(RewardData card)
        {
            if (IsReady == false)
            {
                ResetCard();

                float scale = 1;
                float duration = 0.5f;
                // Scale falls by deltaTime/0.5 each frame, so each half takes about half a second
                // at any frame rate. At 60 fps that is a step of about 0.033, roughly 30 frames.
                while (scale > 0)
                {
                    cardSprite.GameObject.transform.localScale = new Vector3(scale, 1, 1);
                    iconSprite.GameObject.transform.localScale = new Vector3(scale, 1, 1);
                    // The count sprite is not scaled; it stays empty from ResetCard until the end.
                    uiLabel.GameObject.transform.localScale = new Vector3(scale, 1, 1);

                    scale -= Time.deltaTime / duration;

                    yield return null;
                }

                // The face is swapped in while the card is at its narrowest, then the grow loop
                // starts again from 0.
                cardSprite.SpriteName = zheng;
                iconSprite.SpriteName = card.Name;
                uiLabel.Text = card.Quality.ToString();

                scale = 0;

                while (scale < 1)
                {
                    cardSprite.GameObject.transform.localScale = new Vector3(scale, 1, 1);
                    uiLabel.GameObject.transform.localScale = new Vector3(scale, 1, 1);
                    iconSprite.GameObject.transform.localScale = new Vector3(scale, 1, 1);

                    scale += Time.deltaTime / duration;

                    yield return null;
                }
                // The count sprite appears only after the grow loop ends.
                countSprite.SpriteName = Count2RankStrMapping(card.Count);

                IsReady = true;
            }

            // If IsReady was already true, the task ends here without changing the card.
            yield break;
        }
	}
}
