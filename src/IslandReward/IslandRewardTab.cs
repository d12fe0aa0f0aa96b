/*
 * Reward tab of the island window: on init it builds a reward view model from the init event,
 * makes it the data context and shows island 2's list first. The three radio handlers rebuild the
 * list for island 0, 1 or 2.
 */
namespace IslandReward {
    using App.Attributes;
    using App.Widgets.Radio;
    using ArmyEvents;
    using IslandRewardModel;
    using Ui;

    [Name("TabIslandReward")]
    internal class IslandRewardTab : BaseWindow {
        private IslandRewardViewModel viewModel;

        public IslandRewardTab() {
        }

        private void ClickCopper(RadioButton btn) {
            viewModel.BuildRewards(2);
        }

        private void ClickGold(RadioButton btn) {
            viewModel.BuildRewards(0);
        }

        public override void OnDisplay() {
            base.OnDisplay();
            backCollider.enabled = false;
        }

        public override void OnInit(ArmyEvent a) {
            base.OnInit(a);
            viewModel = new IslandRewardViewModel();
            DataContext = viewModel;
            viewModel.Initialize(a);
            ClickCopper(null);
        }

        private void ClickSilver(RadioButton btn) {
            viewModel.BuildRewards(1);
        }
    }
}
