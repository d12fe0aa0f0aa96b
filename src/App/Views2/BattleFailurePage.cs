/*
 * Window registered under the name "BattleFailure" that shows the pager built by
 * ItemPagerViewModel and, when asked, opens the game panel that matches the current page's slot.
 */
using UnityEngine;
using global::Controls;
using App.Attributes;
using Ui;
using App.ViewModels2;
using Formations;
using App.Talents2;
using Equipment;

namespace App.Views2
{
	[Name("BattleFailure")]
	public class BattleFailurePage : BaseWindow
	{
		ItemPagerViewModel viewModel;

		public static void Dummy ()
		{ 
		}

		public BattleFailurePage()
		{
			// The view model computes its pages in its constructor, so the content reflects the
			// player's state at the moment the window is created.
			viewModel = new ItemPagerViewModel();
			DataContext = viewModel;
		}

		void Close(StateButton btn)
		{
			Release();
		}

		void Goto(StateButton btn)
		{
			ItemPagerViewModel data = this.DataContext as ItemPagerViewModel;
			// PageKind is the slot (1 to 13) of the chosen page and stays 0 until a page is
			// selected. 0, 13 and any other unlisted value fall to the default and open the skill
			// panel, as 3 and 5 do. The DataContext must be an ItemPagerViewModel.
			switch (data.PageKind)
			{
			case 1:
				GameGlobals.GetInstance().GetGuiManager().OpenPlayer(typeof(FormationPanel));
				break;
			case 8:
				GameGlobals.GetInstance().GetGuiManager().OpenPlayer(null);
				break;
			case 9:
				GameGlobals.GetInstance().GetGuiManager().OpenPlayer(typeof(TalentTabPage));
				break;
			case 2:
				GameGlobals.GetInstance().GetGuiManager().OpenArmor ();
				break;
			case 11:
				// Sets a static EquipEnchantPanel flag before OpenArmor for slot 11; slot 4 does
				// the same with the other flag.
				EquipEnchantPanel.OpenEnchantTabOnLoad = true;
				GameGlobals.GetInstance().GetGuiManager().OpenArmor();
				break;
			case 4:
				EquipEnchantPanel.OpenArmorTabOnLoad = true;
				GameGlobals.GetInstance().GetGuiManager().OpenArmor();
				break;
			case 3:
			case 5:
				GameGlobals.GetInstance().GetGuiManager().OpenSkill();
				break;
			case 6:
				GameGlobals.GetInstance().GetGuiManager().OpenAnimal();
				break;
			case 7:
				GameGlobals.GetInstance().GetGuiManager().OpenMount();
				break;
			case 10:
				GameGlobals.GetInstance().GetGuiManager().OpenTalisman();
				break;
			case 12:
				GameGlobals.GetInstance().GetGuiManager().OpenSearchGod();
				break;
			default:
				GameGlobals.GetInstance().GetGuiManager().OpenSkill();
				break;
			}
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
		}
	}
}
