/*
 * Layout element that takes whatever size it is offered and remembers the last rect it was
 * arranged into, which GetArrangeRect returns; before any arrange, that is the default rect.
 */
using System.Runtime.CompilerServices;
using App.Layout;
using Annotations;
using global::App.Bindings.Sources;
using global::Dependency;
using Widgets;

namespace App.Presenters
{
	[RegisteredName("ContentPresenter")]
	internal class ContentPresenter : GuiElement
	{
		private ArrangeRect arrangeRect;
		
		public static void Dummy()
		{
		}
		
		static ContentPresenter()
		{
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ContentPresenter), new PropertyMetadata("ContentPresenter"));
		}
		
		public override LayoutSize MeasureOverride(LayoutSize availableSize)
		{
			return availableSize;
		}
		
		public override void ArrangeOverride(ArrangeRect finalRect)
		{
			base.ArrangeOverride(finalRect);
			arrangeRect = finalRect;
		}
		
		[SpecialName]
		public ArrangeRect GetArrangeRect()
		{
			return arrangeRect;
		}
	}
}
