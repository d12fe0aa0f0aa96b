/*
 * Builds the pages shown after a lost battle. LoadItems reads thirteen entries from the
 * BattleFailure data, UpdateScores scores each against its maxValue, and Calc3 sorts them by
 * score. The constructor then turns up to five unlocked, not-yet-full entries into
 * PageItemViewModel pages, weakest first. Choosing a page through CurrentPage copies its number
 * into Page and its slot into PageKind, which the view reads to open the matching panel.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;
using App.Panels.Stats;
using App.Panels.Pager;
using App.Player.Vitals;
using Gameplay;
using global::Dependency;
using global::App.Bindings.Sources;
using FunctionUnlockType = GameDefinitions.GameConstants2.FunctionUnlockType;

namespace App.ViewModels2
{
	public class ItemPagerViewModel : ViewModelBase, System.IDisposable
	{
		public static BindableProperty CurrentPageProperty = BindableProperty.Register("CurrentPage", typeof(object), typeof(ItemPagerViewModel), new PropertyMetadata(null));
		public static BindableProperty PageSourceProperty = BindableProperty.Register("PageSource", typeof(List<PageItemViewModel>), typeof(ItemPagerViewModel), new PropertyMetadata(null));
		public static BindableProperty PageProperty = BindableProperty.Register("Page", typeof(int), typeof(ItemPagerViewModel), new PropertyMetadata(0));
		public static BindableProperty TotalPageProperty = BindableProperty.Register("TotalPage", typeof(int), typeof(ItemPagerViewModel), new PropertyMetadata(0));
		public static BindableProperty IsSkillProperty = BindableProperty.Register("IsSkill", typeof(App2.GuiCore.Visibility), typeof(ItemPagerViewModel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
		/// <summary>
		/// Default horizontal position of the close control; set to 150 when only the fallback page
		/// exists.
		/// </summary>
		public static BindableProperty CloseXProperty = BindableProperty.Register("CloseX", typeof(int), typeof(ItemPagerViewModel), new PropertyMetadata(230));

        private List<ItemInfo> items;

        private List<PageItemViewModel> pages;

		public int PageKind;

		public static void Dummy()
		{
		}

        public ItemPagerViewModel()
		{
            items = new List<ItemInfo>();
            pages = new List<PageItemViewModel>();
            LoadItems();
            // UpdateScores, called inside LoadItems, writes by index. Index i matches slot i+1
            // only before Calc3 reorders the list, so the sort must stay after loading.
            Calc3();
			int page = 0;
            // The fixed count of 13 assumes LoadItems produced 13 entries. A score of -1 means
            // locked and a score equal to maxValue counts as full. Because the list is sorted,
            // pages go to the lowest scores first and stop at five.
            for (int i = 0; i < 13; ++i)
			{
				if(page < 5)
				{
					if(items[i].score != -1 && items[i].score / items[i].maxValue != 1)
					{
						pages.Add(new PageItemViewModel(items[i], page));
						page++;
					}
				}
			}
			// With no page left, the entry at the end of the sorted list, which holds the highest
			// score, is shown alone and the skill element is hidden.
			if(pages.Count <= 0)
			{
				pages.Add(new PageItemViewModel(items[12], 0));
                SetValue(IsSkillProperty, App2.GuiCore.Visibility.Hidden);
                SetValue(CloseXProperty, 150);
			}
			SetValue(PageSourceProperty, pages);
			SetValue(TotalPageProperty, pages.Count);
		}

        public void LoadItems()
        {
			// Slots 1 to 13 land at indexes 0 to 12. Each entry reads its description and uses
			// GetPriority() as maxValue.
			for (int i = 1; i < 14; i++)
			{
				ItemInfo _data = new ItemInfo();
				_data.description = GameGlobals.GetInstance().GetDataManager().BattleFailure().GetItem(i).Value.des;
				_data.slot = i;
				_data.maxValue = GameGlobals.GetInstance().GetDataManager().BattleFailure().GetItem(i).Value.GetPriority();
				items.Add(_data);
			}
			UpdateScores();
        }

		/// <summary>
		/// key counts the assist-place level thresholds reached (0 to 2), Lv counts the battle-row
		/// thresholds reached (0 to 4), and count is the number of tasks whose stamina equals
		/// either constant. Example: two matching tasks, one assist threshold and two row
		/// thresholds reached, and _max 100 give 2 / 4 * 100 = 50.
		/// </summary>
		private float Calc1(int _max)
		{
			float count = 0;
			int key = 0;
			int isUserLevel4 = GameGlobals.GetMainPlayer().GetActorInfo().Level;
			if(isUserLevel4 >= GameConstants.GameConstants2.AssistPlaceLevel1)
				key++;
			if(isUserLevel4 >= GameConstants.GameConstants2.AssistPlaceLevel2)
				key++;
			List<Vitals2> list = GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
			foreach(Vitals2 partner in list)
			{
				if(partner.GetStamina() == GameConstants.GameConstants2.qdr || partner.GetStamina() == GameConstants.GameConstants2.qds)
				{
					count = count + 1;
				}
			}
			int Lv = 0;
			if(GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel1)
				Lv ++;
			if(GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel2)
				Lv ++;
			if(GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel3)
				Lv ++;
			if(GameGlobals.GetMainPlayer().GetActorInfo().Level >= GameConstants.GameConstants2.BattleRowLevel4)
				Lv ++;
			return count/(key + Lv + 1) * _max;
		}

		private float Calc2(int _max)
		{
			// Divides by the player value Level; a zero there gives infinity.
			return GameGlobals.GetInstance().GetLocalPlayerState().Collection.SelectedCollectionId * 2f / GameGlobals.GetMainPlayer().GetActorInfo().Level * _max;
		}

		/// <summary>
		/// Bubble sort into ascending score. Swaps happen only on a strictly greater score, so
		/// equal scores keep their load order and -1 entries move to the front.
		/// </summary>
		private void Calc3()
		{
			ItemInfo _data = new ItemInfo();
			for (int i = 0; i < items.Count; i++)
			{
				for (int j = 0; j < items.Count - i - 1; j++)
				{
					if (items[j].score > items[j + 1].score)
					{
						_data = items[j];
						items[j] = items[j + 1];
						items[j + 1] = _data;
					}
				}
			}
		}

		public void UpdateScores()
		{
			PlayerState vLa = GameGlobals.GetInstance().GetLocalPlayerState();
			// count and key stay at 1 when the partner function is locked, which keeps the later
			// divisions finite. When it is unlocked, count is the task count and key is the
			// equipment count of the active task targets.
			float count = 1;
			float key = 1;
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_PARTNER))
			{
				items[0].score = Calc1(items[0].maxValue);
				count = GameGlobals.GetInstance().GetLocalPlayerState().Tasks.Count;
				key = vLa.CountRoleEquipments(vLa.GetActiveTaskTargets());
			}
			else
			{
				items[0].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_EQUIPENHANCE))
			{
				// Example: 2 tasks and 9 equipped items give 9 / 18, which is half of maxValue.
				items[1].score = (key / (count * 9)) * items[1].maxValue;
				items[3].score = (vLa.GetTotalEquipLevel() / ((float)vLa.EquipSlots.Count * GameGlobals.GetMainPlayer().GetActorInfo().Level)) * items[3].maxValue;
			}
			else
			{
				items[1].score = -1;
				items[3].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_ENCHANT))
			{
				items[10].score = (vLa.GetTotalEnchantPower() / (count * 9 * 4)) * items[10].maxValue;
			}
			else
			{
				items[10].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_SKILL) && vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_PARTNER))
			{
				items[2].score = (vLa.CountSkillUses(vLa.GetActiveTaskTargets()) / count) * items[2].maxValue;
				items[4].score = (vLa.SumSkillPower(vLa.GetActiveTaskTargets()) / ((float)GameGlobals.GetInstance().GetLocalPlayerState().Tasks.Count * GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level)) * items[4].maxValue;
			}
			else
			{
				items[2].score = -1;
				items[4].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_ANIMAL))
			{
				items[5].score = (float)((vLa.GetCurrentDailyValue() * 3.3) / GameGlobals.GetMainPlayer().GetActorInfo().Level * items[5].maxValue);
			}
			else
			{
				items[5].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_MOUNTS))
			{
				items[6].score = Calc2(items[6].maxValue);
			}
			else
			{
				items[6].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_CULTURE))
			{
				// The capacity cancels out, so any nonzero capacity scores a quarter of maxValue.
				items[7].score = (vLa.Shop.MaxCapacity /((float)vLa.Shop.MaxCapacity * 4) ) * items[7].maxValue;
			}
			else
			{
				items[7].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_TALISMAN))
			{
				items[9].score = vLa.Craft.CalculateTalismanPower(items[9].maxValue);
			}
			else
			{
				items[9].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_IMMORTAL))
			{
				// If GetTotalGodLevel() and the product are both integers, the division truncates before it is
				// scaled.
				items[11].score = GameGlobals.GetInstance().SearchGod.GetTotalGodLevel() / (GameGlobals.GetInstance().SearchGod.OwnedGods.Count * GameGlobals.GetMainPlayer().GetActorInfo().Level) * items[11].maxValue;
			}
			else
			{
				items[11].score = -1;
			}
			if(vLa.IsFunctionUnlocked(FunctionUnlockType.FUNCTION_TALENT))
			{
				// Fraction of tower slots in use; 6 of 8 used scores 0.75 of maxValue.
				items[8].score = ((float)(vLa.Tower.TotalSlots - vLa.Tower.FreeSlots) / vLa.Tower.TotalSlots) * items[8].maxValue;
			}
			else
			{
				items[8].score = -1;
			}
			// Slot 13 is always marked locked, so the page loop never picks it.
			items[12].score = -1;
		}

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
            // Values other than a PageItemViewModel are ignored, leaving Page and PageKind
            // unchanged.
            if (CurrentPageProperty == property)
			{
				var ad = newValue as PageItemViewModel;
				if(ad != null)
				{
                    SetValue(PageProperty, ad.PageNumber);
					PageKind = ad.Kind;
				}
			}
		}

        public void Dispose()
        {

        }
	}
}
