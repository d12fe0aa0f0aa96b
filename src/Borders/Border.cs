/*
 * Border wraps one content element in four integer paddings. MeasureOverride measures the content,
 * adds the paddings unless Width or Height is set explicitly, clamps to maxSize, then measures the
 * content again in the space inside the paddings. ArrangeOverride then gives the content a rect
 * inset by those paddings. The static constructor registers "Border" as the type's metadata with
 * ClassRegistry.
 */
using global::App.Bindings.Sources;
using App.Layout;
using global::Dependency;
using App.Bindings2;
using Containers;
using Widgets;
using Annotations;

namespace Borders
{
	[RegisteredName("Border")]
	public class Border : ContentControl
	{
		#region register property
		/// <summary>
		/// All four paddings default to 0, so an unpadded Border takes exactly its content's size.
		/// </summary>
		public static readonly BindableProperty PaddingLeftProperty = BindableProperty.Register("PaddingLeft", typeof(int), typeof(Border), new PropertyMetadata(0, null));
		public static readonly BindableProperty PaddingRightProperty = BindableProperty.Register("PaddingRight", typeof(int), typeof(Border), new PropertyMetadata(0, null));
		public static readonly BindableProperty PaddingTopProperty = BindableProperty.Register("PaddingTop", typeof(int), typeof(Border), new PropertyMetadata(0, null));
		public static readonly BindableProperty PaddingBottomProperty = BindableProperty.Register("PaddingBottom", typeof(int), typeof(Border), new PropertyMetadata(0, null));
		#endregion

		static Border()
		{
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(Border), new PropertyMetadata("Border", null));
		}
		#region properity get and set functions
		public int PaddingLeft
		{
			get { return (int)GetValue(PaddingLeftProperty); }
			set { SetValue(PaddingLeftProperty, value); }
		}
		public int PaddingRight
		{
			get { return (int)GetValue(PaddingRightProperty); }
			set { SetValue(PaddingRightProperty, value); }
		}
		public int PaddingTop
		{
			get { return (int)GetValue(PaddingTopProperty); }
			set { SetValue(PaddingTopProperty, value); }
		}
		public int PaddingBottom
		{
			get { return (int)GetValue(PaddingBottomProperty); }
			set { SetValue(PaddingBottomProperty, value); }
		}
		#endregion
		public override LayoutSize MeasureOverride(LayoutSize maxSize)
		{
			var content = Content as GuiElement;
			// Without GuiElement content the Border reports its own Width and Height and ignores
			// maxSize.
			if (content == null)
			{
				return new LayoutSize(Width, Height);
			}
			// First pass against the full maxSize; the content's ActualWidth and ActualHeight are
			// then read to size the Border.
			content.ApplyMeasure(maxSize);

			var desiredSize = new LayoutSize(0, 0);
			if (IsSet(GuiElement.WidthProperty))
				desiredSize.Width = Width;
			else
				desiredSize.Width = content.ActualWidth + PaddingLeft + PaddingRight;

			if (IsSet(GuiElement.HeightProperty))
				desiredSize.Height = Height;
			else
				desiredSize.Height = content.ActualHeight + PaddingTop + PaddingBottom;

			// Clamping example: content 100 wide with paddings 10 and 10 gives 120; with
			// maxSize.Width 110 the Border takes 110.
			if (desiredSize.Width > maxSize.Width)
				desiredSize.Width = maxSize.Width;

			if (desiredSize.Height > maxSize.Height)
				desiredSize.Height = maxSize.Height;

			var expectSize = desiredSize;
			// The second pass measures the content in what lies inside the paddings, 90 wide in
			// the example above.
			expectSize.Width -= (PaddingLeft + PaddingRight);
			expectSize.Height -= (PaddingTop + PaddingBottom);
			content.ApplyMeasure(expectSize);

			return desiredSize;
		}
		public override void ArrangeOverride(ArrangeRect arrangeInfo)
		{
			base.ArrangeOverride(arrangeInfo);
			var content = Content as GuiElement;
			if (content != null)
			{
				var left = this.PaddingLeft;
				var top = this.PaddingTop;
				// Math.Max keeps the child size at 0 when the paddings exceed the arranged size.
				var width = System.Math.Max(arrangeInfo.Width - this.PaddingLeft - this.PaddingRight, 0);
				var height = System.Math.Max(arrangeInfo.Height - this.PaddingTop - this.PaddingBottom, 0);

				// X and Y are only the paddings; arrangeInfo.X and arrangeInfo.Y are not added.
				var childLeft = new ArrangeRect
				{
					X = left,
					Y = top,
					Width = width,
					Height = height
				};
				content.ArrangeOverride(childLeft);
			}
		}
	}
}
