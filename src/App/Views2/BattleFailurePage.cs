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
			viewModel = new ItemPagerViewModel();
			DataContext = viewModel;
		}

		void Close(StateButton btn)
		{
			Release();
		}

		void Goto(StateButton btn)
		{
			// The page kind comes from the currently shown page; the values match ItemInfo slots
			// 1..13.
			ItemPagerViewModel data = this.DataContext as ItemPagerViewModel;
			switch (data.PageKind)
			{
			case 1:
				GameGlobals.abht().GetGuiManager().actd(typeof(FormationPanel));
				break;
			// Kind 8 opens the panel call with no type.
			case 8:
				GameGlobals.abht().GetGuiManager().actd(null);
				break;
			case 9:
				GameGlobals.abht().GetGuiManager().actd(typeof(TalentTabPage));
				break;
			case 2:
				GameGlobals.abht().GetGuiManager().acte ();
				break;
			case 11:
				// The static flag is set before opening the panel so it picks the tab when it
				// loads.
				EquipEnchantPanel.OpenEnchantTabOnLoad = true;
				GameGlobals.abht().GetGuiManager().acte();
				break;
			case 4:
				EquipEnchantPanel.OpenArmorTabOnLoad = true;
				GameGlobals.abht().GetGuiManager().acte();
				break;
			// Kinds 3 and 5 share one destination, and any other value falls back to it.
			case 3:
			case 5:
				GameGlobals.abht().GetGuiManager().acrp();
				break;
			case 6:
				GameGlobals.abht().GetGuiManager().acsb();
				break;
			case 7:
				GameGlobals.abht().GetGuiManager().acsg();
				break;
			case 10:
				GameGlobals.abht().GetGuiManager().acto();
				break;
			case 12:
				GameGlobals.abht().GetGuiManager().acqs();
				break;
			default:
				GameGlobals.abht().GetGuiManager().acrp();
				break;
			}
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
		}
	}
}
