/*
 * Handles the buttons of a partner recruit window whose data context is a PartnerPanel built
 * around this window. Each handler reads the panel's SelectedPartnerId, looks up that hero's data
 * and sends a request, mostly behind a confirmation box. Three public callbacks let outside code
 * hook refresh, recruit and close. Each callback is invoked at most once per assignment and then
 * cleared. ClickSkill turns a numbered button into a skill tooltip built from the player's skill
 * lists.
 */
namespace App.Partner.Recruit
{
	[global::App.Attributes.Name("UIPartnerRecruit")]
	internal class PartnerRecruitWindow : global::Ui.BaseWindow
	{
		public global::System.Action<bool> RecruitCallback;

		public global::System.Action CloseCallback;

		public global::System.Action RefreshCallback;

		private global::App.Partners3.PartnerPanel partnerPanel;

		public PartnerRecruitWindow()
		{
            // The panel gets this window as its owner; the typed field below holds the same object
            // as DataContext.
            this.DataContext = new global::App.Partners3.PartnerPanel(this);
            this.partnerPanel = ((global::App.Partners3.PartnerPanel)this.DataContext);
		}

		private void Refresh(global::Controls.StateButton btn)
		{
			 int id = ((global::App.Partners3.PartnerPanel)this.DataContext).SelectedPartnerId;
            global::ItemWrappers.ItemRef<global::GameData.HeroData> hero = global::App.GameGlobals.GetInstance().GetDataManager().GetHeroes().GetItem(id);
            // Records whether a refresh hook ran on this click, which decides the path taken
            // below.
            bool callbackInvoked = false;
            if (this.RefreshCallback != null)
            {
                this.RefreshCallback();
                this.RefreshCallback = null;
                callbackInvoked = true;
            }
            // A zero price with a hook just run shows a confirmation built from the refresh
            // unlock's description, with the price under the "rmb" key. The request is sent only
            // on OK, and return skips the branches below.
            if (hero.Value.rmb == 0)
            {
                if (callbackInvoked)
                {
                    global::ItemWrappers.ItemRef<global::Game.Unlocks.FunctionUnlockData> unlock = global::App.GameGlobals.GetInstance().GetDataManager().GetFunctionUnlocks().GetItem(global::SpendingTips.ActivityConfig.PartnerRefreshFunctionId);
                    global::Gui.GuiManager gui = global::App.GameGlobals.GetInstance().GetGuiManager();
                    string message = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(unlock.Value.Description, new object[]
					{
						"rmb",
						hero.Value.rmb
					});
                    // The lambda captures id, so the request targets the partner selected at click
                    // time even if the selection changes before OK is pressed.
                    gui.OpenMessageBox(message, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, () => { global::Game.Client.RequestSender.GetInstance().SendStateIdRequestN(id); }, null, null);
                    return;
                }
            }
            // A nonzero price goes through OpenRewardMessageOnce with the unlock id and price,
            // which sends the request on its confirm action. A zero price with no hook sends the
            // request immediately.
            if (hero.Value.rmb != 0)
            {
                global::App.GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(global::SpendingTips.ActivityConfig.PartnerRefreshFunctionId, hero.Value.rmb, () => { global::Game.Client.RequestSender.GetInstance().SendStateIdRequestN(id); });
            }
            else
            {
                global::Game.Client.RequestSender.GetInstance().SendStateIdRequestN(id);
            }
		}

		private void Recruit(global::Controls.StateButton btn)
		{
			 // CanRecruit is read before the hook runs and is passed to it; the confirmation box
			 // below is opened either way.
			 bool canRecruit = ((global::App.Partners3.PartnerPanel)this.DataContext).CanRecruit;
            if (this.RecruitCallback != null)
            {
                this.RecruitCallback(canRecruit);
                this.RecruitCallback = null;
            }
            int id = ((global::App.Partners3.PartnerPanel)this.DataContext).SelectedPartnerId;
            global::ItemWrappers.ItemRef<global::GameData.HeroData> hero = global::App.GameGlobals.GetInstance().GetDataManager().GetHeroes().GetItem(id);
            // The confirmation text names the hero under the "pet" key. OK sends
            // SendStateIdRequestO for the captured id, and Cancel has no action.
            global::App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("confirm-recruitpartner", new object[]
			{
				"pet",
				hero.Value.name
			}), global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, () => { global::Game.Client.RequestSender.GetInstance().SendStateIdRequestO(id); }, null, null);
		}

		private void Close(global::Controls.StateButton btn)
		{
			if (this.CloseCallback != null)
			{
				this.CloseCallback();
				this.CloseCallback = null;
			}
			// The close hook runs before Release, so it is called while the window is not yet
			// released.
			this.Release();
		}

		private void ClickSkill(global::Controls.StateButton btn)
		{
			 // The button's Name must be a number, or int.Parse throws a FormatException.
			 int index = int.Parse(btn.Name);
            int skillsid = ((global::App.Partners3.PartnerPanel)this.DataContext).SelectedPartnerId;
            string text = "";
            global::System.Collections.Generic.List<global::Rewards.RewardEntry> list = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetSkillSlotsOf(skillsid);
            global::System.Collections.Generic.List<global::Rewards.RewardEntry> list2 = global::App.GameGlobals.GetInstance().GetLocalPlayerState().GetReserveSkillSlots(skillsid);
            // Indices 1 and 2 read the first two of the partner's skill slots, 3 reads the active
            // skill, and 4 to 6 read the first three reserve slots. A missing entry or any other
            // index leaves text empty.
            switch (index)
            {
            // Skill-slot entries use RangedItemData and BuildItemDescription; active and reserve
            // entries use plainItemRef and BuildSkillDescription.
            case 1:
                if (list.Count > 0)
                {
                    text = list[0].RangedItemData().name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(list[0].dropId, list[0].minCount);
                }
                break;
            case 2:
                if (list.Count > 1)
                {
                    text = list[1].RangedItemData().name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(list[1].dropId, list[1].minCount);
                }
                break;
            case 3:
            {
                global::Rewards.RewardEntry entry = global::App.GameGlobals.GetInstance().GetLocalPlayerState().FindActiveSkillSlot(skillsid);
                text = entry.plainItemRef.Value.name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildSkillDescription(entry.dropId, entry.minCount);
                break;
            }
            case 4:
                if (list2.Count > 0)
                {
                    text = list2[0].plainItemRef.Value.name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildSkillDescription(list2[0].dropId, list2[0].minCount);
                }
                break;
            case 5:
                if (list2.Count > 1)
                {
                    text = list2[1].plainItemRef.Value.name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildSkillDescription(list2[1].dropId, list2[1].minCount);
                }
                break;
            case 6:
                if (list2.Count > 2)
                {
                    text = list2[2].plainItemRef.Value.name + "\n\n" + global::App.GameGlobals.GetInstance().GetLocalPlayerState().BuildSkillDescription(list2[2].dropId, list2[2].minCount);
                }
                break;
            }
            // No tooltip appears when the index found no entry.
            if (!string.IsNullOrEmpty(text))
            {
                UnityEngine.Vector3 vector = global::Client.Utilities.GameHelpers.GetUiScaledPosition(btn.GameObject);
                // Offsets the tooltip from the button and negates y, so a scaled position of (100,
                // 200, 0) places it at (170, -230, 0).
                global::App.GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new global::App.Text.TextView(text), new UnityEngine.Vector3(vector.x + 70f, -vector.y - 30f, vector.z));
            }
		}

		protected override void OnDestroy()
		{
			 base.OnDestroy();
		}
	}

}
