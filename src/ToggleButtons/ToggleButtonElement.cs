/*
 * Toggle button control built on NGUI. DoGenerateGameObjects copies the bindable States,
 * PressedStates, text, font and colour into a UIToggleButton widget and a UILabel, and records the
 * background's natural size in BaseSize. Generation must come before layout, since MeasureOverride
 * reads TextLabel and BaseSize. ArrangeOverride sizes the background to the arranged rect, places
 * the label centred or to the right, fits the label's collider and reapplies depths. Clicks on the
 * label reach the same OnButtonClicked hook as the button, and Text changes after creation update
 * the label and re-arrange with the last stored rect.
 */
using UnityEngine;
using global::Dependency;
using global::App.Bindings.Sources;
using App.Layout.GridPanel;
using App.Layout;
using App.Bindings2;
using App.Ui.Labels;
using App.Converters.Enum;
using App.Text2;
using Controls;
using UiMarkup;
using UiFactories;
using Annotations;
using x.NGUI.MonoBehavior;
using System.Collections;

namespace ToggleButtons
{
	[RegisteredName("ToggleButton")]
	public class ToggleButtonElement : ControlElement
	{
		public static readonly BindableProperty StatesProperty = BindableProperty.Register("States", typeof(string[]), typeof(ToggleButtonElement), new PropertyMetadata(new string[0], null));
		public static readonly BindableProperty PressedStatesProperty = BindableProperty.Register("PressedStates", typeof(string[]), typeof(ToggleButtonElement), new PropertyMetadata(new string[0], null));

		/// <summary>
		/// Text and Font reuse Label2's properties through AddOwner.
		/// </summary>
		public static readonly BindableProperty TextProperty = Label2.TextProperty.AddOwner(typeof(ToggleButtonElement));
		public static readonly BindableProperty FontProperty = Label2.FontProperty.AddOwner(typeof(ToggleButtonElement));
		public static readonly BindableProperty TextOffsetProperty = BindableProperty.Register("TextOffset", typeof(GridCell), typeof(ToggleButtonElement), new PropertyMetadata(new GridCell(0, 0)));
		public static readonly BindableProperty TextPositionProperty = BindableProperty.Register("TextPosition", typeof(TextPosition), typeof(ToggleButtonElement), new PropertyMetadata(TextPosition.Center));

		/// <summary>
		/// The default is a palette key passed to ColorPalette.GetColorCode when the label text is
		/// first built.
		/// </summary>
		public static readonly BindableProperty NormalColorProperty = BindableProperty.Register("NormalColor", typeof(string), typeof(ToggleButtonElement), new PropertyMetadata("c2", null));
		/// <summary>
		/// 0 means no fixed label width: SetWidth returns without touching the label.
		/// </summary>
		public static readonly BindableProperty LineWidthProperty = BindableProperty.Register("LineWidth", typeof(int), typeof(ToggleButtonElement), new PropertyMetadata(0, null));

		/// <summary>
		/// Besides the type metadata, registers an EnumConverter for TextPosition with
		/// MarkupLoader.
		/// </summary>
		static ToggleButtonElement()
		{
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ToggleButtonElement), new PropertyMetadata("ToggleButton", null));
			MarkupLoader.RegisterConverter(new EnumConverter<TextPosition>());
		}

		public enum TextPosition
		{
			Center,
			Right
		}

		public string[] States
		{
			get
			{
				return (string[])GetEffectiveValue(StatesProperty);
			}
			set
			{
				SetValue(StatesProperty, value);
			}
		}
		public string[] PressedStates
		{
			get { return (string[])GetEffectiveValue(PressedStatesProperty); }
			set { SetValue(PressedStatesProperty, value); }
		}

		public string Font
		{
			get { return (string)GetEffectiveValue(FontProperty); }
			set { SetValue(FontProperty, value); }
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public GridCell TextOffset { get { return (GridCell)GetValue(TextOffsetProperty); } set { SetValue(TextOffsetProperty, value); } }
		public TextPosition GetTextPosition() { return (TextPosition)GetValue(ToggleButtonElement.TextPositionProperty); }
		public void SetTextPosition(TextPosition value) { SetValue(TextPositionProperty, value); }

		public string NormalColor
		{
			get { return (string)GetValue(NormalColorProperty); }
			set { SetValue(NormalColorProperty, value); }
		}

		public int LineWidth
		{
			get { return (int)GetEffectiveValue(LineWidthProperty); }
			set { SetValue(LineWidthProperty, value); }
		}

		/// <summary>
		/// Both state accessors go straight to ToggleWidget, which is null until
		/// DoGenerateGameObjects has run.
		/// </summary>
		public int GetCurrentState()
		{
			return ToggleWidget.CurrentState;
		}
		public void SetCurrentState(int value)
		{
			ToggleWidget.CurrentState = value;
		}
		public override IEnumerator DoGenerateGameObjects()
		{
			// The base enumerator runs to the end first; each of its steps yields
			// MarkupLoader.AddWork(1) instead of the base's own value.
			var baseEnumerator = base.DoGenerateGameObjects();
			while (baseEnumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}

			ToggleWidget = WidgetFactory.CreateToggleButton("ToggleBtn");
			// The background atlas comes from the inherited Atlas property.
			ToggleWidget.m_btnBg.atlas = WidgetFactory.LoadAtlas(Atlas, ToggleWidget.m_btnBg.gameObject);

			NGUITools.AddWidgetCollider(ToggleWidget.gameObject);

			ToggleWidget.States = States;
			ToggleWidget.PressedStates = PressedStates;
			ToggleWidget.m_onClick = OnButtonClicked;

			ToggleWidget.m_btnBg.MakePixelPerfect();
			AddChildGameObject(ToggleWidget.gameObject);

			TextLabel = WidgetFactory.CreateLabel("text", Font);
			TextLabel.MakePixelPerfect();

			// The label text is the NormalColor code followed by Text.
			TextLabel.text = string.Format("{0}{1}", ColorPalette.GetColorCode(NormalColor), Text);
			TextLabel.effectStyle = UILabel.Effect.Outline;
			TextLabel.pivot = UIWidget.Pivot.TopLeft;
			// Has an effect only when LineWidth is nonzero.
			SetWidth(LineWidth);

			AddChildGameObject(TextLabel.gameObject);

			// The label gets its own UIButton and BoxCollider, so clicking the text also toggles;
			// _boxColliderSetup sizes the collider during arrange.
			var labelButton = TextLabel.gameObject.AddComponent<UIButton>();
			labelButton.defaultColor = Color.white;
			labelButton.disabledColor = Color.white;
			TextLabel.gameObject.AddComponent<BoxCollider>();
			UIEventListener.Get(labelButton.gameObject).onClick = OnLabelClicked;

			TextLabel.color = Color.white;

			// Natural background size after MakePixelPerfect; MeasureOverride falls back to it and
			// ArrangeOverride compares against it.
			BaseSize.Width = ToggleWidget.m_btnBg.width;
			BaseSize.Height = ToggleWidget.m_btnBg.height;
		}
		private void OnLabelClicked(GameObject go)
		{
			OnButtonClicked(ToggleWidget);
		}
		protected virtual void OnButtonClicked(UIToggleButton button)
		{
		}

		protected UIToggleButton ToggleWidget;
		protected UILabel TextLabel;
		protected LayoutSize BaseSize;

		/// <summary>
		/// A Width or Height of 0 falls back to BaseSize; with TextPosition.Right the width grows
		/// by text width and offset. Example: base 40, text 60, offset 5 gives 105, then clamped to
		/// maxSize.
		/// </summary>
		public override LayoutSize MeasureOverride(LayoutSize maxSize)
		{
			var desiredSize = new LayoutSize(Width, Height);
			if (desiredSize.Width == 0)
			{
				desiredSize.Width = BaseSize.Width;
			}

			if (desiredSize.Height == 0)
			{
				desiredSize.Height = BaseSize.Height;
			}

			var textSize = TextLabel.localSize;
			if (GetTextPosition() == TextPosition.Right)
			{
				desiredSize.Width = (int)(textSize.x + TextOffset.Width + desiredSize.Width);
			}

			if (desiredSize.Width > maxSize.Width)
				desiredSize.Width = maxSize.Width;

			if (desiredSize.Height > maxSize.Height)
				desiredSize.Height = maxSize.Height;

			return desiredSize;
		}

		public override void ArrangeOverride(ArrangeRect arrangeInfo)
		{
			base.ArrangeOverride(arrangeInfo);
			// Kept so a Text change can re-run arrange with the same rect.
			_arrangeInfo = arrangeInfo;

			if (ToggleWidget != null)
			{
				WidgetFactory.SetWidgetPosition(ToggleWidget.m_btnBg, Vector3.zero);
				WidgetFactory.SetSize(ToggleWidget.m_btnBg, new Vector2(arrangeInfo.Width, arrangeInfo.Height));

				// Switches the background to sliced drawing once the arranged size differs from
				// its natural size.
				if (BaseSize.Width != ActualWidth || BaseSize.Height != ActualHeight)
				{
					ToggleWidget.m_btnBg.type = UIBasicSprite.Type.Sliced;
				}

				var offset = TextOffset;
				if (GetTextPosition() == TextPosition.Center)
				{
					// Centred example: rect width 100, label width 40, offset 0 puts the label at
					// x 30.
					WidgetFactory.SetWidgetPosition(TextLabel, new Vector2((arrangeInfo.Width - TextLabel.width) / 2 + offset.Width, (arrangeInfo.Height - TextLabel.height) / 2 + offset.Height));
				}
				else
				{
					// The label starts right after the background's natural width, not the
					// arranged width.
					WidgetFactory.SetWidgetPosition(TextLabel, new Vector2(BaseSize.Width + TextOffset.Width, (arrangeInfo.Height - TextLabel.height) / 2 + offset.Height));
				}

				_boxColliderSetup();
				SetGUIDepth(Depth);
			}
		}

		private void _boxColliderSetup()
		{
			// The collider centre (w/2, -h/2) matches the TopLeft pivot set on the label, so the
			// box covers the printed text.
			var box = TextLabel.gameObject.GetComponent<BoxCollider>();
			if (box != null)
			{
				var textSize = TextLabel.printedSize;
				box.center = new Vector2(textSize.x / 2, -textSize.y / 2);
				box.size = textSize;
			}
		}
		/// <summary>
		/// Background at depth+1, check mark at depth+2, label at depth+3, so the text draws on
		/// top.
		/// </summary>
		protected override void SetGUIDepth(int depth)
		{
			base.SetGUIDepth(depth);

			if (ToggleWidget != null)
			{
				if (ToggleWidget.m_btnBg != null)
					ToggleWidget.m_btnBg.depth = depth + 1;

				if (ToggleWidget.m_btnCheck != null)
					ToggleWidget.m_btnCheck.depth = depth + 2;
			}

			if (TextLabel != null)
			{
				TextLabel.depth = depth + 3;
			}
		}

		protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
		{
			base.OnPropertyChanged(prop, oldValue, newValue);

			// Only Text changes are handled here, and only once the game objects exist.
			if (GameObject != null && prop == TextProperty && TextLabel != null)
			{
				TextLabel.text = newValue as string;
				ArrangeOverride(_arrangeInfo);
			}
		}
		private ArrangeRect _arrangeInfo;
		/// <summary>
		/// A nonzero width fixes the label width and lets it grow in height over several lines.
		/// </summary>
		private void SetWidth(int lineWidth)
		{
			if (lineWidth == 0) return;
			if (TextLabel != null)
			{
				TextLabel.width = lineWidth;
				if (lineWidth != 0)
				{
					TextLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
					TextLabel.multiLine = true;
				}
			}
		}
	}
}
