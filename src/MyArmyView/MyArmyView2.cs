/*
 * A window registered as TabMyArmy whose button handlers act on the member selected in its own
 * MyArmyViewModel. Look passes the member's uid to the friends panel, opens social and whisper,
 * releases this window and sets ArmyViewModel.PendingRoute to 2. Up and Down send a pair request
 * with 1 or 0. Remove always asks for confirmation before sending; Change asks only when the
 * player is not the leader.
 */
using global::Controls;
using App;
using App.Attributes;
using ArmyViewModels;
using FriendsUi;
using Game.Client;
using Game.MessageBox;
using MyArmyModel;
using Ui;
namespace MyArmyView
{
    [Name("TabMyArmy")]
    public class MyArmyView2:BaseWindow
    {
        public MyArmyView2()
        {
            this.DataContext = new MyArmyViewModel();
        }

        private void Close(StateButton btn)
        {
            this.Release();
        }

        private void ClickLook(StateButton btn)
        {
            MyArmyViewModel err = this.DataContext as MyArmyViewModel;
            // Like the other handlers, this assumes a member has already been selected, so that
            // SelectedMember is not null.
            FriendsPanel.SelectedUid = err.SelectedMember.uid;
            GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
            this.Release();
            ArmyViewModel.PendingRoute = 2;
        }

        private void ClickUp(StateButton btn)
        {
            MyArmyViewModel err = this.DataContext as MyArmyViewModel;
            RequestSender.GetInstance().SendPairRequestP(err.SelectedMember.uid, 1);
        }

        private void ClickDown(StateButton btn)
        {
            MyArmyViewModel err = this.DataContext as MyArmyViewModel;
            RequestSender.GetInstance().SendPairRequestP(err.SelectedMember.uid, 0);
        }

        private void ClickRemove(StateButton btn)
        {
            MyArmyViewModel data = this.DataContext as MyArmyViewModel;
            // The "name" placeholder takes the member's name, and the request is sent only from
            // the OK callback. The uid is read when the callback runs, so it belongs to whichever
            // member is selected at that moment.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuanganbutiren-1", new object[]
            {
                "name",
                data.SelectedMember.GetName()
            }), MessageBox2.ButtonType.OKCancel, delegate
            {
                RequestSender.GetInstance().SendIdRequestN(data.SelectedMember.uid);
            }, null, null);
        }

        private void ClickChange(StateButton btn)
        {
            MyArmyViewModel data = this.DataContext as MyArmyViewModel;
            // A non-leader gets a confirmation box and then sends the selected uid; a leader sends
            // the no-argument request at once, without a box.
            if(!data.isLeader)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-tuanzhangshanrangqueren"), MessageBox2.ButtonType.OK, delegate()
                {
                    RequestSender.GetInstance().SendIdRequestO(data.SelectedMember.uid);
                }, null, null);
                return;
            }
            RequestSender.GetInstance().SendNoArgRequestF();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // Runs after base.OnDisplay, so this setting is in effect each time the window is
            // shown.
            base.backCollider.enabled = false;
        }
    }
}
