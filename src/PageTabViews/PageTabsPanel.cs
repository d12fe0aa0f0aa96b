/*
 * Draws a row of page-indicator sprites, one per page, with the current page highlighted. A change
 * to the bound Pages value rebuilds the sprites, while CurrPage only swaps sprite names. The
 * layout overrides size the row at 30 units per sprite and place the sprites left to right. The
 * sprites are first built once the base objects are generated and are rebuilt whenever Pages
 * changes.
 */
namespace PageTabViews
{
	using App.Layout;
	using Annotations;
	using App.Bindings2;
	using global::App.Bindings.Sources;
	using Controls;
	using global::Dependency;
	using System.Collections.Generic;
	using System.Collections;
	using UiFactories;
	using UiMarkup;
	using UnityEngine;
	
	/// <summary>Tabs for pages</summary>
	[RegisteredName("PageTabs")]
	internal class PageTabsPanel : ControlElement
	{
		
		public static readonly BindableProperty Pages; //数量
		public static readonly BindableProperty CurrPage; //当前页
		
		/// <summary>
		/// Sprites in page order; index i stands for page i and is compared with the zero-based
		/// currpage.
		/// </summary>
		private List<UISprite> mPages = new List<UISprite>();
		private int currpage = 0;
		private int pages = 0;
		
		
		public static void Dummy()
		{
		}
		
		static PageTabsPanel()
		{
			Pages = BindableProperty.Register("Pages", typeof(int), typeof(
				PageTabsPanel), new PropertyMetadata(0));
			CurrPage = BindableProperty.Register("CurrPage", typeof(int), typeof(
				PageTabsPanel), new PropertyMetadata(0));
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(
				PageTabsPanel), new PropertyMetadata("PageTabs"));
		}
		
		//预先生成好UI元素
		public override IEnumerator DoGenerateGameObjects()
		{
			IEnumerator baseEnumerator = base.DoGenerateGameObjects();
			
			while(baseEnumerator.MoveNext())
			{
				// Each step of the base generation is reported as one unit of loader work before
				// the next step runs.
				yield return MarkupLoader.AddWork(1);
			}
			
			//生成翻页图标
			CreateAndPositionTabs();
		}
		
		protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object currValue)
		{
			base.OnPropertyChanged(prop, oldValue, currValue);
			
			if(prop == CurrPage)
			{
				currpage = (int)currValue;
				UpdateSprite();
			}else if(prop == Pages)
			{
				pages = (int)currValue;
				// Rebuilding keeps the current page at the bound CurrPage value.
				CreateAndPositionTabs();
			}
		}
		
		/// <summary>
		/// 更换当前页的图标
		/// </summary>
		private void UpdateSprite()
		{
			// A current page outside 0 to Count-1 leaves every sprite unhighlighted.
			for(int i = 0;i < mPages.Count;i++)
			{
				if(i == currpage)
				{
					mPages[i].spriteName = "fanye";
				}else{
					mPages[i].spriteName = "fanye-1";
				}
			}
		}
		
		/// <summary>
		/// create and position each tabs
		/// 创建翻页图标
		/// </summary>
		private void CreateAndPositionTabs()
		{
			foreach (UISprite page in mPages)
			{
				if (page != null)
				{
					Object.Destroy(page.gameObject);
				}
			}
			mPages.Clear();
			
			// One page or none shows no sprites at all, so MeasureOverride returns width 0; this
			// path also skips the parent re-arrange.
			if(pages <= 1)
			{
				return;
			}
			
			for(int j = 0;j < pages;j++)
			{
				UISprite sprite = WidgetFactory.CreateSprite("Tab", "Common", "fanye-1", GameObject, false, 0);
				sprite.depth = Depth;
				mPages.Add(sprite);
			}
			// Reads CurrPage directly, because the bound value may have been set before the
			// sprites existed.
			currpage = (int)GetValue(CurrPage);
			UpdateSprite();
			
			GetRearrangeParent().InvalidateArrange();
		}
		protected override void SetGUIDepth(int depth)
		{
			base.SetGUIDepth(depth);
			
			// New sprites copy Depth when created, and this loop keeps existing ones in step when
			// the depth changes.
			foreach (UISprite child in mPages)
			{
				child.depth = depth;
			}
		}
		public override LayoutSize MeasureOverride(LayoutSize availableSize)
		{
			// For example, 4 pages measure 120 by 27, and ArrangeOverride places them at x = 0,
			// 30, 60 and 90.
			return new LayoutSize(30 * mPages.Count, 27);
		}
		public override void ArrangeOverride(ArrangeRect finalSize)
		{
			base.ArrangeOverride(finalSize);
			
			int x = 0;
			int y = 0;
			for(int i = 0;i < mPages.Count;i++)
			{
				mPages[i].transform.localPosition = new Vector3(x, y, 0);
				x += 30;
			}
		}
	}
}
