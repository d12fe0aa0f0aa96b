/*
 * Shows a row or column of dock buttons that slide out of a dock point when IsOpen becomes true
 * and slide back into it when it becomes false. Generation collects the DockButton children and
 * puts each in the state the close animation ends with. OnPropertyChanged runs one open or close
 * coroutine at a time and stops any that is still running. Each animation frame sets a button's
 * local position and also stores it as the private DockButtonPos attached value. ArrangeOverride
 * then keeps animated buttons where the animation left them, and places buttons that were never
 * animated at the alignment-adjusted dock point.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Annotations;
using App;
using App.Bindings2;
using App.Controls;
using Panels;
using UiFactories;
using UiMarkup;
using Widgets;
using global::App.Bindings.Sources;
using App.Layout.GridPanel;
using App.Layout;
using TaskRuntime;
using global::App.VectorTweening;

namespace Docking
{
	[RegisteredName("DockButtonsBar")]
	internal class DockButtonsBar : ElementPanel
	{
		public enum BarOrientation
		{
			Vertical,
			Horizontal
		}
		/// <summary>
		/// Direction in which the open animation lines up the buttons; Horizontal by default.
		/// </summary>
		public static readonly BindableProperty OrientationProperty = BindableProperty.Register("Orientation", typeof(DockButtonsBar.BarOrientation), typeof(DockButtonsBar), new PropertyMetadata(DockButtonsBar.BarOrientation.Horizontal, null));
		public static readonly BindableProperty IsOpenProperty = BindableProperty.Register("IsOpen", typeof(bool), typeof(DockButtonsBar), new PropertyMetadata(false));
		/// <summary>
		/// Anchor that buttons collapse into and fan out from, with Width as x and Height as y,
		/// before ComputeDockPoint adds the alignment offset.
		/// </summary>
		public static readonly BindableProperty DockPointProperty = BindableProperty.Register("DockPoint", typeof(GridCell), typeof(DockButtonsBar), new PropertyMetadata(new GridCell(0, 0)));
		/// <summary>
		/// Gap between the dock point and the first button when the bar opens.
		/// </summary>
		public static readonly BindableProperty MinDistanceProperty = BindableProperty.Register("MinDistance", typeof(int), typeof(DockButtonsBar), new PropertyMetadata(0));
		/// <summary>
		/// Last animated local position of each button; once it is set, ArrangeOverride uses it
		/// instead of the dock point.
		/// </summary>
		private static readonly BindableProperty DockButtonPosProperty = BindableProperty.Register("DockButtonPos", typeof(UnityEngine.Vector3), typeof(DockButtonsBar), new PropertyMetadata(null));
		/// <summary>
		/// Filled during generation with the DockButton children in child order; both animations
		/// index into it.
		/// </summary>
		private List<DockButton> buttons = new List<DockButton>();
		/// <summary>
		/// Open or close coroutine that is running, kept so the next IsOpen change can stop it
		/// first.
		/// </summary>
		private TaskHandle m_AnimationTask = null;
		public static void Dummy()
		{
		}
		static DockButtonsBar()
		{
			// Lets markup set Orientation by the enum member's name.
			MarkupLoader.RegisterConverter(new App.Converters.Enum.EnumConverter<DockButtonsBar.BarOrientation>());
			global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(DockButtonsBar), new PropertyMetadata("DockButtonsBar", null));
		}
		public DockButtonsBar.BarOrientation Orientation
		{
			get
			{
				return (DockButtonsBar.BarOrientation)base.GetValue(DockButtonsBar.OrientationProperty);
			}
			set
			{
				base.SetValue(DockButtonsBar.OrientationProperty, value);
			}
		}
		public GridCell DockPoint
		{
			get
			{
				return (GridCell)base.GetValue(DockButtonsBar.DockPointProperty);
			}
			set
			{
				base.SetValue(DockButtonsBar.DockPointProperty, value);
			}
		}
		public int MinDistance
		{
			get
			{
				return (int)base.GetValue(DockButtonsBar.MinDistanceProperty);
			}
			set
			{
				base.SetValue(DockButtonsBar.MinDistanceProperty, value);
			}
		}
		public override IEnumerator DoGenerateGameObjects()
		{
			// The base generation runs to the end first so children have GameObjects before they
			// are collected; each step reports one unit of work to the loader.
			IEnumerator enumerator = base.DoGenerateGameObjects();
			while (enumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			foreach (GuiElement current in this.EnumerateChildren())
			{
				if (current is DockButton)
				{
					// Buttons start in the state the close animation leaves them in, so the first
					// open animation is what brings them out.
					this.buttons.Add(current as DockButton);
					WidgetFactory.SetActiveInverse(current.GameObject, true);
				}
			}
			yield break;
		}
		public override LayoutSize MeasureOverride(LayoutSize available)
		{
			// The bar takes all of the available space unless Width or Height has a local value.
			LayoutSize size = available;
			if (base.HasLocalValue(GuiElement.WidthProperty))
			{
				size.Width = this.Width;
			}
			if (base.HasLocalValue(GuiElement.HeightProperty))
			{
				size.Height = this.Height;
			}
			foreach (GuiElement current in this.EnumerateChildren())
			{
				// Children are measured against the full available size rather than the bar's own
				// size, because the bar positions them freely.
				current.ApplyMeasure(available);
			}
			return size;
		}
		public override void ArrangeOverride(ArrangeRect rect)
		{
			base.ArrangeOverride(rect);
			// Offsets are reset to zero because children are placed relative to the bar, not to
			// the rect passed in.
			rect.X = 0;
			rect.Y = 0;
			GridCell dockPoint = this.ComputeDockPoint();
			foreach (GuiElement current in this.EnumerateChildren())
			{
				if (current.HasAttachedValue(DockButtonsBar.DockButtonPosProperty, typeof(DockButtonsBar)))
				{
					Vector3 vector = (Vector3)current.GetAttachedValue(DockButtonsBar.DockButtonPosProperty, typeof(DockButtonsBar));
					rect.X = (int)vector.x;
					// Arrange Y is the negative of the stored local y.
					rect.Y = (int)(-vector.y);
				}
				else
				{
					// A button that has never been animated sits at the dock point.
					rect.X = dockPoint.Width;
					rect.Y = dockPoint.Height;
				}
				rect.Width = current.ActualWidth;
				rect.Height = current.ActualHeight;
				current.ArrangeOverride(rect);
			}
		}
		/// <summary>
		/// Shifts DockPoint by the bar's own alignment within its arranged bounds: Center adds half
		/// of that side, Bottom or Right adds all of it, and any other value adds nothing. Example:
		/// DockPoint (10, 5), bounds 200 by 101, Right and Center alignment give (210, 55), since
		/// 101 / 2 is 50 in integer division.
		/// </summary>
		private GridCell ComputeDockPoint()
		{
			GridCell point = this.DockPoint;
			GuiCore.VerticalAlignment verticalAlignment = base.VerticalAlignment;
			GuiCore.HorizontalAlignment horizontalAlignment = base.HorizontalAlignment;
			GridCell offset = new GridCell(0, 0);
			ArrangeRect bounds = base.GetArrangedBounds();
			switch (verticalAlignment)
			{
			case GuiCore.VerticalAlignment.Center:
				offset.Height = bounds.Height / 2;
				break;
			case GuiCore.VerticalAlignment.Bottom:
				offset.Height = bounds.Height;
				break;
			}
			switch (horizontalAlignment)
			{
			case GuiCore.HorizontalAlignment.Center:
				offset.Width = bounds.Width / 2;
				break;
			case GuiCore.HorizontalAlignment.Right:
				offset.Width = bounds.Width;
				break;
			}
			point.Width += offset.Width;
			point.Height += offset.Height;
			return point;
		}
		protected override void OnPropertyChanged(BindableProperty prop, object oldvalue, object newvalue)
		{
			base.OnPropertyChanged(prop, oldvalue, newvalue);
			// Only IsOpen changes start an animation, and only after the GameObject exists,
			// because the animations move transforms.
			if (prop == DockButtonsBar.IsOpenProperty && base.GameObject != null)
			{
				// A previous animation that is still running is stopped so that two coroutines
				// never write positions to the same buttons.
				if (this.m_AnimationTask != null && !this.m_AnimationTask.__n37f32c1df4678b7211424bea())
				{
					GameGlobals.GetInstance().TaskManager.StopTask(this.m_AnimationTask, null);
				}
				this.m_AnimationTask = GameGlobals.GetInstance().TaskManager.StartCoroutine((!(bool)newvalue) ? this.DoCloseAnimation() : this.DoOpenAnimation(), 0u);
			}
		}
		/// <summary>
		/// Moves every collected button, unlocked or not, from where it is now to the dock point
		/// over half a second with cubic-out easing, then returns all of them to the state they had
		/// after generation.
		/// </summary>
		private IEnumerator DoCloseAnimation()
		{
			float duration = 0.5f;
			List<EaseTween> tweens = new List<EaseTween>();
			GridCell dockPoint = this.ComputeDockPoint();
			for (int i = 0; i < this.buttons.Count; i++)
			{
				DockButton button = this.buttons[i];
				Vector3 from = button.GameObject.transform.localPosition;
				tweens.Add(new EaseTween(from, new Vector3(dockPoint.Width, dockPoint.Height, from.z), duration, x.Game.EasingType.CubicOut));
			}
			float elapsed = 0f;
			bool finished = false;
			while (!finished)
			{
				elapsed += Time.deltaTime;
				// Elapsed time is clamped so the last frame is evaluated exactly at the end and
				// lands on the target.
				if (elapsed >= duration)
				{
					elapsed = duration;
					finished = true;
				}
				for (int i = 0; i < this.buttons.Count; i++)
				{
					DockButton button = this.buttons[i];
					Vector3 position = tweens[i].Evaluate(elapsed);
					button.GameObject.transform.localPosition = position;
					button.SetAttachedValue(DockButtonsBar.DockButtonPosProperty, typeof(DockButtonsBar), position);
				}
				yield return null;
			}
			for (int i = 0; i < this.buttons.Count; i++)
			{
				WidgetFactory.SetActiveInverse(this.buttons[i].GameObject, true);
			}
		}
		/// <summary>
		/// Lays out the unlocked buttons one after another, starting MinDistance from the dock
		/// point. When horizontal, each next button moves further left by the previous button's
		/// ButtonWidth; when vertical, y grows by ButtonHeight. Example: dock x 300, MinDistance 20
		/// and two buttons 80 wide give target x values 280 and 200. Locked buttons are neither
		/// shown nor moved.
		/// </summary>
		private IEnumerator DoOpenAnimation()
		{
			float duration = 0.5f;
			List<EaseTween> tweens = new List<EaseTween>();
			GridCell dockPoint = this.ComputeDockPoint();
			Vector2 cursor = Vector2.zero;
			cursor.x = dockPoint.Width;
			cursor.y = dockPoint.Height;
			DockButtonsBar.BarOrientation orientation = this.Orientation;
			if (orientation == DockButtonsBar.BarOrientation.Horizontal)
			{
				cursor.x -= this.MinDistance;
			}
			else
			{
				cursor.y += this.MinDistance;
			}
			// Tweens are built in parallel with this list, so index i in both refers to the same
			// button.
			List<DockButton> visibleButtons = new List<DockButton>();
			for (int i = 0; i < this.buttons.Count; i++)
			{
				DockButton button = this.buttons[i];
				if (button.IsFunctionUnlocked())
				{
					visibleButtons.Add(button);
				}
			}
			for (int i = 0; i < visibleButtons.Count; i++)
			{
				DockButton button = visibleButtons[i];
				WidgetFactory.SetActiveInverse(button.GameObject, false);
				Vector3 from = button.GameObject.transform.localPosition;
				tweens.Add(new EaseTween(from, new Vector3(cursor.x, cursor.y, from.z), duration, x.Game.EasingType.CubicOut));
				if (orientation == DockButtonsBar.BarOrientation.Horizontal)
				{
					cursor.x -= button.ButtonWidth;
				}
				else
				{
					cursor.y += button.ButtonHeight;
				}
			}
			float elapsed = 0f;
			bool finished = false;
			while (!finished)
			{
				elapsed += Time.deltaTime;
				if (elapsed >= duration)
				{
					elapsed = duration;
					finished = true;
				}
				for (int i = 0; i < visibleButtons.Count; i++)
				{
					DockButton button = visibleButtons[i];
					Vector3 position = tweens[i].Evaluate(elapsed);
					button.GameObject.transform.localPosition = position;
					// Stored so that layout passes during and after the animation keep the button
					// at this spot.
					button.SetAttachedValue(DockButtonsBar.DockButtonPosProperty, typeof(DockButtonsBar), position);
				}
				yield return null;
			}
		}
	}
}
