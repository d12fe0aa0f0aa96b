/*
 * Hosts the ranking window: the constructor makes a RankListViewModel its data context, OnInit
 * hands the opening event to the view model's OnRankDataLoaded, and OnDisplay reloads the activity
 * list each time the window is displayed.
 */
using UnityEngine;
using Ui;

namespace Rank.Panels
{
    ///////////////////////////////////////////////////////////////////////////////
    //排行榜
    ///////////////////////////////////////////////////////////////////////////////
    [App.Attributes.Name("UIRank")]
    public class RankPanel : Ui.BaseWindow
    {
        private Rank.ViewModels.RankListViewModel viewModel;
        public static void Dummy()
        {
        }

        ///////////////////////////////////////////////////////////////////////////////
        public RankPanel()
        {
            viewModel = new Rank.ViewModels.RankListViewModel();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Button handler that closes the window by calling Release.
        /// </summary>
        private void Close(global::Controls.StateButton btn)
        {
            Release();
        }

        public override void OnInit(ArmyEvents.ArmyEvent msg)
        {
            base.OnInit(msg);
            viewModel.OnRankDataLoaded(msg);
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            viewModel.RefreshActivityList();
        }
    }
}
