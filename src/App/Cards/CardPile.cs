/*
 * Lays out child CardElement objects in a four-column grid and animates dealing them. The cards
 * are collected in child order after the base generation finishes, and that one list is shared by
 * layout, the deal animation and the reward bindings. A change to Deal starts DealAnimation as a
 * task and stops any deal still running. The first run snaps the cards into place; later runs
 * gather them at a stack point, reset them and fly them out one by one. OwnList and UpdateCard
 * find cards by RewardData.Index, so the cards must be collected first.
 */
using System.Collections;
using System.Collections.Generic;
using App.Layout;
using App.Layout.GridPanel;
using TaskRuntime;
using Annotations;
using global::App.VectorTweening;
using App.Bindings2;
using App.Collections;
using global::App.Bindings.Sources;
using Cards;
using global::Dependency;
using Panels;
using Rewards2;
using UiFactories;
using UiMarkup;
using UnityEngine;
using Widgets;
using x.Game;

namespace App.Cards
{
	[RegisteredName("CardPile")]
	internal class CardPile : ElementPanel
	{
		/// <summary>
		/// Deal has no CLR wrapper here, and any change of its value, whether to true or to false,
		/// restarts the deal through OnPropertyChanged.
		/// </summary>
		public static readonly BindableProperty DealProperty;
		
		public static readonly BindableProperty SpaceXProperty;
		
		public static readonly BindableProperty OwnListProperty;
		
		public static readonly BindableProperty UpdateCardProperty;
		
		/// <summary>
		/// Filled only by DoGenerateGameObjects, so it stays empty until then and every lookup by
		/// RewardData.Index fails.
		/// </summary>
		private List<CardElement> cards;
		
		private TaskHandle dealTask;
		
		/// <summary>
		/// True from construction until the end of the first DealAnimation, which makes that first
		/// run place the cards without tweening.
		/// </summary>
		private bool firstDeal;
		
		public static void Dummy()
		{
		}
		
		static CardPile()
		{
			DealProperty = BindableProperty.Register("Deal", typeof(bool), typeof(CardPile), new PropertyMetadata(false));
			SpaceXProperty = BindableProperty.Register("SpaceX", typeof(int), typeof(CardPile), new PropertyMetadata(0));
			OwnListProperty = BindableProperty.Register("OwnList", typeof(ObservableList<RewardData>), typeof(CardPile), new PropertyMetadata(null));
			UpdateCardProperty = BindableProperty.Register("UpdateCard", typeof(RewardData), typeof(CardPile), new PropertyMetadata(null));
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(CardPile), new PropertyMetadata("CardPile", null));
		}
		
		public int SpaceX
		{
			get
			{
				return (int)GetValue(SpaceXProperty);
			}
			set
			{
				SetValue(SpaceXProperty, value);
			}
		}
		
		public RewardData UpdateCard
		{
			get
			{
				return (RewardData)GetValue(UpdateCardProperty);
			}
			set
			{
				SetValue(UpdateCardProperty, value);
			}
		}
		
		public ObservableList<RewardData> OwnList
		{
			get
			{
				return (ObservableList<RewardData>)GetValue(OwnListProperty);
			}
			set
			{
				SetValue(OwnListProperty, value);
			}
		}
		
		public override IEnumerator DoGenerateGameObjects()
		{
			// Runs the base generation to completion, reporting one unit of loader work per step,
			// so every child exists before the cards are collected.
			IEnumerator baseEnumerator = base.DoGenerateGameObjects();
			while (baseEnumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			foreach (GuiElement child in EnumerateChildren())
			{
				if (child is CardElement)
				{
					// Card order here is child order, and that order is both the grid slot and the
					// index that RewardData.Index selects.
					cards.Add(child as CardElement);
					WidgetFactory.SetActiveInverse(child.GameObject, true);
				}
			}
		}
		
		public override LayoutSize MeasureOverride(LayoutSize availableSize)
		{
			// Takes the whole available size unless Width or Height was set locally; children are
			// still measured against the full available size, not against this result.
			LayoutSize result = availableSize;
			if (HasLocalValue(GuiElement.WidthProperty))
			{
				result.Width = Width;
			}
			if (HasLocalValue(GuiElement.HeightProperty))
			{
				result.Height = Height;
			}
			foreach (GuiElement current in EnumerateChildren())
			{
				current.ApplyMeasure(availableSize);
			}
			return result;
		}
		
		public override void ArrangeOverride(ArrangeRect finalRect)
		{
			base.ArrangeOverride(finalRect);
			finalRect.X = 0;
			finalRect.Y = 0;
			int num = 0;
			foreach (GuiElement current in EnumerateChildren())
			{
				// Both X and Y use the same counter, which advances once per child: column num%4,
				// row num/4.
				finalRect.X = (num % 4) * current.Width;
				// For example, the sixth child has num 5, which is column 1 and row 1, so it sits
				// one child width to the right and one child height down.
				finalRect.Y = (num / 4) * current.Height;
				num++;
				finalRect.Width = current.ActualWidth;
				finalRect.Height = current.ActualHeight;
				current.ArrangeOverride(finalRect);
			}
		}
		
		protected override void OnPropertyChanged(BindableProperty p, object o, object n)
		{
			base.OnPropertyChanged(p, o, n);
			if (p == DealProperty)
			{
				// Stops a deal task that is still held and running, so two animations do not move
				// the same cards at once.
				if (dealTask != null && !dealTask.__n37f32c1df4678b7211424bea())
				{
					GameGlobals.GetInstance().TaskManager.StopTask(dealTask, null);
				}
				dealTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(DealAnimation(), 0u);
			}
			else if (p == OwnListProperty)
			{
				// Called only from this branch, so it runs when OwnList is set to a different
				// value.
				RefreshOwnedCards();
			}
			else if (p == UpdateCardProperty)
			{
				RewardData reward = n as RewardData;
				if (reward != null)
				{
					// reward.Index must be a valid index into cards, or the indexer throws.
					cards[reward.Index].StartReveal(reward);
				}
			}
		}
		
		/// <summary>
		/// Shows every owned reward on the card at its Index; a null or empty list leaves the
		/// cards as they are.
		/// </summary>
		private void RefreshOwnedCards()
		{
			if (OwnList != null && OwnList.Count > 0)
			{
				for (int i = 0; i < OwnList.Count; i++)
				{
					RewardData reward = OwnList[i];
					// Index must be within cards, or the indexer throws partway through, after
					// earlier cards in the list have already been shown.
					CardElement card = cards[reward.Index];
					card.ShowCard(reward);
				}
			}
		}
		
		private IEnumerator DealAnimation()
		{
			// The first deal snaps the cards to their slots; each later deal runs the three phases
			// below.
			if (firstDeal)
			{
				LayoutCards();
			}
			else
			{
				float duration = 0.5f;
				List<EaseTween> fromPositions = new List<EaseTween>();
				// Phase one: every card tweens together from where it is now to the stack point
				// over 0.5 s.
				GridCell fanOffset = GetStackPosition();
				for (int i = 0; i < cards.Count; i++)
				{
					CardElement card = cards[i];
					Vector3 position = card.GameObject.transform.localPosition;
					fromPositions.Add(new EaseTween(position, new Vector3(fanOffset.Width, fanOffset.Height, position.z), duration, EasingType.CubicOut));
				}
				float elapsed = 0f;
				bool finished = false;
				while (!finished)
				{
					elapsed += Time.deltaTime;
					// Clamping makes the last frame land exactly on the end position even when
					// deltaTime overshoots.
					if (elapsed >= duration)
					{
						elapsed = duration;
						finished = true;
					}
					for (int i = 0; i < cards.Count; i++)
					{
						cards[i].GameObject.transform.localPosition = fromPositions[i].Evaluate(elapsed);
					}
					yield return null;
				}
				// Phase two: cards are reset only once all of them sit at the stack point.
				foreach (CardElement card in cards)
				{
					card.ResetCard();
				}
				float stackDuration = 0.2f;
				List<EaseTween> toPositions = new List<EaseTween>();
				GridCell stackOffset = GetStackPosition();
				// Phase three: cards fly out one at a time at 0.2 s each, so twelve cards take
				// about 2.4 s in all.
				for (int index = 0; index < cards.Count; index++)
				{
					CardElement button = cards[index];
					int targetX = (index % 4) * (button.ButtonWidth + SpaceX);
					int targetY = -button.ButtonHeight * (index / 4);
					WidgetFactory.SetActiveInverse(button.GameObject, false);
					Vector3 originalPosition = button.GameObject.transform.localPosition;
					EaseTween moveTween = new EaseTween(new Vector3(stackOffset.Width, stackOffset.Height, originalPosition.z), new Vector3(targetX, targetY, originalPosition.z), stackDuration, EasingType.CubicOut);
					toPositions.Add(moveTween);
					float moveElapsed = 0f;
					bool moveFinished = false;
					while (!moveFinished)
					{
						moveElapsed += Time.deltaTime;
						if (moveElapsed >= stackDuration)
						{
							moveElapsed = stackDuration;
							moveFinished = true;
						}
						button.GameObject.transform.localPosition = moveTween.Evaluate(moveElapsed);
						yield return null;
					}
					button.IsReady = false;
				}
			}
			firstDeal = false;
		}
		
		private void LayoutCards()
		{
			for (int i = 0; i < cards.Count; i++)
			{
				CardElement card = cards[i];
				// Example: with ButtonWidth 100, SpaceX 10 and ButtonHeight 80, card 5 goes to
				// column 1 and row 1, at x 110 and y -80, and its z is kept.
				int targetX = (i % 4) * (card.ButtonWidth + SpaceX);
				int targetY = -card.ButtonHeight * (i / 4);
				WidgetFactory.SetActiveInverse(card.GameObject, false);
				Vector3 localPosition = card.GameObject.transform.localPosition;
				card.GameObject.transform.localPosition = new Vector3(targetX, targetY, localPosition.z);
			}
		}
		
		private GridCell GetStackPosition()
		{
			// With no cards the default cell is returned, which is zero on both axes.
			GridCell result = default(GridCell);
			if (cards.Count > 0)
			{
				CardElement card = cards[0];
				// One and a half button widths to the right and one button height down, with
				// integer division, so a width of 101 gives 151.
				result.Width = card.ButtonWidth + card.ButtonWidth / 2;
				result.Height = -card.ButtonHeight;
			}
			return result;
		}
		
		public CardPile()
		{
			cards = new List<CardElement>();
			firstDeal = true;
		}
	}
}
