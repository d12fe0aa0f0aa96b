using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Partner jobs (list and foster, formation, recruit, warehouse, star up, inheritance) driven on the booted program
    /// from the login against the server stand-in: its partners script answers the requests
    /// (stubs/Server/scripts/partners.yaml); the packets a login sends of partners are pushed after it.
    /// </summary>
    [Collection("engine")]
    public class PartnerJobTests
    {
        // The login as a user does it (account hero: Yun, job 1, level 12; veteran: the same at level 30), which also tells
        // of partners (world.yaml, partners.yaml): the partner list (#81: 101 and 102 carried, 103 to recruit), the saved
        // formation (#82: the hero at 1, 101 at 4), the unlocks (#102: partner, talent, foster, star up, formation among
        // them) and the warehouse's places (#101, type 4: 20, the base).
        static GameBoot LoggedIn(string account = "hero")
        {
            GameBoot boot = new GameBoot();
            boot.Login(account);
            return boot;
        }

        // The tappable part of a markup Button (its "Btn" child, which NGUI's listener is on) or of another control.
        static void Tap(GameObject go)
        {
            UICamera.Notify(go.GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static void Tap(Ui.BaseWindow window, string name) { Tap(GameBoot.Find(name, window)); }

        // A label's text ("" while it has none to show).
        static string Text(Ui.BaseWindow window, string name)
        {
            UILabel[] labels = GameBoot.Find(name, window).GetComponentsInChildren<UILabel>(true);
            return labels.Length == 0 ? "" : labels[0].text;
        }

        static string[] Rows(Ui.BaseWindow window, string list) { return GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray(); }

        // A list row of the named ItemsControl whose label shows this text: a tap on it selects it.
        static void TapRow(Ui.BaseWindow window, string list, string text)
        {
            GameObject row = GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).First(l => l.text == text).gameObject;
            while (row.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>() == null) row = row.transform.parent.gameObject;
            UICamera.Notify(row, "OnClick", null);
            GameBoot.Frames(1);
        }

        // OK in the open message box.
        static void ConfirmBox()
        {
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            UICamera.Notify(box.GameObject.GetComponentsInChildren<UIEventListener>().First(l => l.gameObject.activeInHierarchy).gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        // Waits for the window of the named class the server's reply opens.
        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // The HUD's dock button "Player" opens UIPlayer (or its call, OpenPlayer, when no HUD stands); its partner tab
        // asks for combat info and opens on the reply (S2C #139).
        static Ui.BaseWindow OpenPartnerTab(GameBoot boot, bool dock = true)
        {
            boot.ClearSent();
            if (dock) { GameBoot.OpenDock(); global::Player.PlayerInput.Click("Dock/Player/StackPanel/Button/Btn"); }
            else GameBoot.Globals.GetGuiManager().OpenPlayer();
            Ui.BaseWindow tab = Opened("App.Partners.Ui.PartnerTab");
            Assert.Contains("NoArgRequestV", boot.Sent());
            return tab;
        }

        // Job "Partners: list, foster": the tab lists the hero and both carried partners with their power; a tap on a
        // partner shows it and asks its attributes; Foster sends PairRequestM, the foster result (S2C #134) shows the
        // stat change with Save/Cancel, and Save sends IdRequestL.
        [Fact]
        public void PartnerTabListsFostersAndSaves()
        {
            using (GameBoot boot = LoggedIn())
            {
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                Assert.Equal("[e6c792]携带伙伴：2/10", Text(tab, "Count"));
                Assert.Contains("[969696]青鸾", Rows(tab, "Partners"));
                Assert.Contains("[969696]玄武", Rows(tab, "Partners"));
                Assert.Contains("[e6c792]fightingcapacity : 1500", Rows(tab, "Partners"));

                boot.ClearSent();
                TapRow(tab, "Partners", "[969696]青鸾");
                Assert.Contains("IdRequestA id=101", boot.Sent());
                Assert.Equal("[969696]青鸾", Text(tab, "PartnerName"));

                boot.ClearSent();
                Tap(tab, "NormalFoster");
                Assert.Equal("PairRequestM first=101 second=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Save", tab, false) != null, 60), "Save did not show");
                Assert.Equal("[e6c792]10/60", Text(tab, "Strength"));
                Assert.Equal("[28d800]3", Text(tab, "ChangeStrength"));

                boot.ClearSent();
                Tap(tab, "Save");
                Assert.Equal("IdRequestL id=101", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "Strength") == "[e6c792]13/60", 60));
                Assert.Null(GameBoot.Find("Save", tab, false));
            }
        }

        // Job "Battle formation": UIPlayer's Formation tab asks for combat info and opens TabFormation on the reply;
        // the saved formation (S2C #82) shows partner 101 at position 4; picking partner 102 in the list, then the
        // empty position 5, sends MembersRequest placing 102 there, and the new formation shows it.
        [Fact]
        public void FormationTabShowsTheSavedFormationAndPlacesAPartner()
        {
            using (GameBoot boot = LoggedIn())
            {
                OpenPartnerTab(boot);
                Ui.BaseWindow player = GameBoot.Open("PlayerUi2.PlayerPanel");
                Tap(player, "Formation");
                Ui.BaseWindow tab = Opened("Formations.FormationPanel");
                Assert.Null(GameBoot.Open("App.Partners.Ui.PartnerTab"));
                Func<string, string> icon = slot => GameBoot.Find(slot, tab).GetComponentsInChildren<UISprite>(true).First(s => s.name != "Btn").spriteName;
                Assert.Equal("partner_101", icon("Slot3"));

                boot.ClearSent();
                TapRow(tab, "Partners", "[969696]玄武");
                Tap(tab, "Slot4");
                // One entry (the server logs its bytes): partner 102 to position 5 of the main row.
                Assert.Equal("MembersRequest stateId=0 members=[<6 bytes>]", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => icon("Slot4") == "partner_102", 60), "partner 102 was not placed");
            }
        }

        // Job "Recruit partners": a tap on town 1001's recruiting NPC (NPCTalkConfig 1106, slot 6 at 12,0) opens UINpcTalk, whose
        // function button opens UIPartnerRecruit, listing partner 103 to recruit, selected; Refresh
        // sends StateIdRequestN(103); Recruit asks, its OK sends StateIdRequestO(103); the reply (S2C #81) makes 103 a carried partner: the recruit
        // window closes, the new-partner window opens and the partner tab lists it.
        [Fact]
        public void RecruitSendsTheRequestAndTheNewPartnerJoinsTheList()
        {
            using (GameBoot boot = LoggedIn())
            {
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(new Vector3(12, 0, 0));
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                Ui.BaseWindow talk = Opened("NpcTalk.NpcTalkPanel");
                Assert.EndsWith("Recruiter", Text(talk, "NpcName"));
                Tap(talk, "Function");
                Ui.BaseWindow recruit = Opened("App.Partner.Recruit.PartnerRecruitWindow");
                GameBoot.Frames(1);
                Assert.Equal("[969696]白泽", Text(recruit, "PartnerName"));
                // A free refresh (its price is 0) goes at once.
                boot.ClearSent();
                Tap(recruit, "Refresh");
                Assert.Single(boot.Sent(), s => s.StartsWith("StateIdRequestN") && s.Contains("id=103"));
                boot.ClearSent();
                Tap(recruit, "Recruit");
                ConfirmBox();
                Assert.Single(boot.Sent(), s => s.StartsWith("StateIdRequestO") && s.Contains("id=103"));
                Ui.BaseWindow joined = Opened("Partners.PartnersWindow");
                Assert.Null(GameBoot.Open("App.Partner.Recruit.PartnerRecruitWindow"));
                Tap(joined, "Close");
                Ui.BaseWindow tab = OpenPartnerTab(boot, false);
                Assert.Equal("[e6c792]携带伙伴：3/10", Text(tab, "Count"));
            }
        }

        // Job "Partner warehouse": the partner tab's warehouse button opens UIPartnerWarehouse with the carried
        // partners and none stored (103 is still to recruit); storing partner 101 sends BoolStateRequest(101, 1) and its
        // reply (S2C #81, energy 1) moves it to the warehouse, where its button takes it out (value 0); buying places
        // asks, sends StateOnlyRequestG, and the new places (S2C #101) show.
        [Fact]
        public void WarehouseStoresAPartnerAndBuysPlaces()
        {
            using (GameBoot boot = LoggedIn())
            {
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                Tap(tab, "EnterPartnerWarehouse");
                Ui.BaseWindow warehouse = Opened("App.Partner.Warehouse.PartnerWarehouseWindow");
                Assert.Null(GameBoot.Open("PlayerUi2.PlayerPanel"));
                Assert.Equal(new[] { "[969696]玄武", "[969696]青鸾" }, Rows(warehouse, "Mine").OrderBy(x => x));
                Assert.Empty(Rows(warehouse, "Warehouse"));
                Assert.Equal("[e6c792]仓库伙伴：0/20", Text(warehouse, "WarehouseCount"));

                boot.ClearSent();
                TapRow(warehouse, "Mine", "[969696]青鸾");
                Tap(warehouse, "Active");
                Assert.Single(boot.Sent(), s => s.StartsWith("BoolStateRequest") && s.Contains("id=101") && s.Contains("value=1"));
                Assert.True(GameBoot.RunUntil(() => Rows(warehouse, "Mine").Length == 1, 60), "101 did not leave the carried list");
                Assert.Equal(new[] { "[969696]青鸾" }, Rows(warehouse, "Warehouse"));

                TapRow(warehouse, "Warehouse", "[969696]青鸾");
                Assert.EndsWith("btn-quchu", Text(warehouse, "Active"));
                boot.ClearSent();
                Tap(warehouse, "Active");
                Assert.Single(boot.Sent(), s => s.StartsWith("BoolStateRequest") && s.Contains("id=101") && s.Contains("value=0"));
                Assert.True(GameBoot.RunUntil(() => Rows(warehouse, "Mine").Length == 2, 60), "101 did not come back");

                boot.ClearSent();
                Tap(warehouse, "BugCapacity");
                ConfirmBox();
                Assert.Single(boot.Sent(), s => s.StartsWith("StateOnlyRequestG"));
                Assert.True(GameBoot.RunUntil(() => Text(warehouse, "WarehouseCount") == "[e6c792]仓库伙伴：0/25", 60), Text(warehouse, "WarehouseCount"));
            }
        }

        // Job "Star up": UIPlayer's AddStar tab asks for combat info and opens TabAddStar on the reply, showing the first
        // carried partner (101, one star); AddStar sends StateIdRequestE for it, and its new star (S2C #81) shows.
        [Fact]
        public void AddStarSendsTheRequestAndShowsTheNewStar()
        {
            using (GameBoot boot = LoggedIn())
            {
                OpenPartnerTab(boot);
                Tap(GameBoot.Open("PlayerUi2.PlayerPanel"), "AddStar");
                Ui.BaseWindow tab = Opened("App.AddStarTab.AddStarView");
                Assert.Equal("[969696]青鸾+1", Text(tab, "LeftPartnerName"));
                // Its second star asks 4 times its star experience.
                Assert.Equal("[e6c792]0/[e6c792]4000", Text(tab, "ExpText"));

                boot.ClearSent();
                Tap(tab, "ClickAddStar");
                Assert.Single(boot.Sent(), s => s.StartsWith("StateIdRequestE") && s.Contains("id=101"));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "LeftPartnerName") == "[969696]青鸾+2", 60), Text(tab, "LeftPartnerName"));
            }
        }

        // Job "Inheritance": the partner tab's inherit button asks for combat info and opens UIInheritance on the reply;
        // with partner 101 (fostered strength 20) on the left and 102 (5) on the right, Inheritance sends
        // PairRequestN(101, 102), and the new fostered stats (S2C #134) show on both sides.
        [Fact]
        public void InheritancePassesTheLeftPartnersGrowthToTheRight()
        {
            using (GameBoot boot = LoggedIn())
            {
                boot.Receive(134, "{flags: 1, items: [{health: 101, mana: 20}, {health: 102, mana: 5}]}");
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                Tap(tab, "OpenInherit");
                Ui.BaseWindow window = Opened("Inheritance.InheritancePanel");

                TapRow(window, "Partners", "[969696]青鸾");
                Tap(window, "Left");
                TapRow(window, "Partners", "[969696]玄武");
                Tap(window, "Right");
                Assert.Equal("[969696]青鸾+1", Text(window, "LeftName"));
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]20", Text(window, "LeftStrength"));
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]5", Text(window, "RightStrength"));

                boot.ClearSent();
                Tap(window, "Inheritance");
                Assert.Equal("PairRequestN first=101 second=102", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text(window, "RightStrength") == "[e6c792]chuancheng-liliang:[28d800]13", 60), Text(window, "RightStrength"));
                Assert.True(GameBoot.RunUntil(() => Text(window, "LeftStrength") == "[e6c792]chuancheng-liliang:[28d800]0", 60), Text(window, "LeftStrength"));
            }
        }

        // Inheritance with one side filled: a partner who joins meanwhile (S2C #81, an update: 103 carried) is listed at
        // once, and the filled side stays as it was.
        [Fact]
        public void InheritanceWithOneSideFilledListsAPartnerWhoJoins()
        {
            using (GameBoot boot = LoggedIn())
            {
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                Tap(tab, "OpenInherit");
                Ui.BaseWindow window = Opened("Inheritance.InheritancePanel");
                TapRow(window, "Partners", "[969696]青鸾");
                Tap(window, "Left");
                Assert.DoesNotContain("[969696]白泽", Rows(window, "Partners"));

                boot.Receive(81, "{channel: 0, entries: [{partnerId: 103, level: 3, currency: 1}]}");
                GameBoot.Frames(2);
                Assert.Contains("[969696]白泽", Rows(window, "Partners"));
                Assert.True(GameBoot.RunUntil(() => Text(window, "LeftName") == "[969696]青鸾+1", 60), Text(window, "LeftName"));
            }
        }
    
        // The partner tab's rules: the premium foster is offered from the VIP level that unlocks it (VIPConfig stat16: VIP 1,
        // S2C #10's 200), where it sends PairRequestM with mode 2; a release asks first, and its OK sends PartnerDisband,
        // whose reply (the list without the partner) leaves one carried partner.
        [Fact]
        public void PremiumFosterNeedsTheVipLevelAndAReleaseAsksFirst()
        {
            using (GameBoot boot = LoggedIn())
            {
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                Assert.Null(GameBoot.Find("VipFoster", tab, false));
                Assert.NotNull(GameBoot.Find("NormalFoster", tab, false));
                Tap(GameBoot.Open("PlayerUi2.PlayerPanel"), "Close");
                boot.Receive(10, "{value2: 200}");
                tab = OpenPartnerTab(boot);
                TapRow(tab, "Partners", "[969696]青鸾");
                boot.ClearSent();
                Tap(tab, "VipFoster");
                Assert.Equal("PairRequestM first=101 second=2", Assert.Single(boot.Sent()));
                Tap(tab, "Cancel");

                boot.ClearSent();
                Tap(tab, "DissolvePartner");
                Assert.Empty(boot.Sent());
                ConfirmBox();
                Assert.Single(boot.Sent(), s => s.StartsWith("PartnerDisband") && s.Contains("id=101"));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "Count") == "[e6c792]携带伙伴：1/10", 60), Text(tab, "Count"));
            }
        }

        // The warehouse's buying rule: at the most places (MaxWarehouseCapacity) the buy button is gone, whether the
        // places come while the window is open or before it opens (the view model hides it in its constructor).
        [Fact]
        public void AFullWarehouseOffersNoMorePlaces()
        {
            using (GameBoot boot = LoggedIn())
            {
                Ui.BaseWindow warehouse = GameBoot.Globals.GetGuiManager().OpenPartnerWarehouse();
                GameBoot.Frames(1);
                Assert.NotNull(GameBoot.Find("BugCapacity", warehouse, false));
                boot.Receive(101, "{capacity: 0, bins: [{type: 4, value: " + GameConstants.GameConstants2.MaxWarehouseCapacity + "}]}");
                Assert.Null(GameBoot.Find("BugCapacity", warehouse, false));
                Assert.Equal("[e6c792]仓库伙伴：0/100", Text(warehouse, "WarehouseCount"));
                Tap(warehouse, "Close");
                warehouse = GameBoot.Globals.GetGuiManager().OpenPartnerWarehouse();
                GameBoot.Frames(1);
                Assert.Null(GameBoot.Find("BugCapacity", warehouse, false));
            }
        }
    
        // Job "Talents": at level 30 (account veteran: six points) the partner tab prices the foster from that level's row,
        // and UIPlayer's Talent tab shows the attack school's first talent; AddPoint sends StateIdRequestL for it and the
        // talent info (S2C #96) leaves five points; BuyPoint asks the first point's price, its OK sends NoArgRequestAG and
        // the points bought (S2C #101, type 6) make six; Reset asks its price (the first reset's), its OK sends
        // StateOnlyRequestF, and the talent info after it (no talents, one reset paid) gives the seven points back and
        // prices the next reset from the second row.
        [Fact]
        public void TalentPointIsAddedBoughtAndTheResetPricesTheNextOne()
        {
            using (GameBoot boot = LoggedIn("veteran"))
            {
                Assert.Equal("[e6c792]6000", Text(OpenPartnerTab(boot), "Money"));
                Tap(GameBoot.Open("PlayerUi2.PlayerPanel"), "Talent");
                Ui.BaseWindow tab = Opened("App.Talents2.TalentTabPage");
                Assert.Equal("[ff8400]破军", Text(tab, "ShowTalentName"));
                Assert.Equal("[ff8400]6", Text(tab, "RemainedPoint"));
                Assert.Equal("[28d800]20", Text(tab, "WashPointPost"));

                boot.ClearSent();
                Tap(tab, "AddPoint");
                Assert.Single(boot.Sent(), s => s.StartsWith("StateIdRequestL") && s.Contains("id=1001"));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "RemainedPoint") == "[ff8400]5", 60), Text(tab, "RemainedPoint"));

                boot.ClearSent();
                Tap(tab, "BuyPoint");
                Assert.Equal("[e6c792]30", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
                ConfirmBox();
                Assert.Single(boot.Sent(), s => s.StartsWith("NoArgRequestAG"));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "RemainedPoint") == "[ff8400]6", 60), Text(tab, "RemainedPoint"));

                boot.ClearSent();
                Tap(tab, "WashPoint");
                ConfirmBox();
                Assert.Single(boot.Sent(), s => s.StartsWith("StateOnlyRequestF"));
                Assert.True(GameBoot.RunUntil(() => Text(tab, "RemainedPoint") == "[ff8400]7", 60), Text(tab, "RemainedPoint"));
                Assert.Equal("[28d800]50", Text(tab, "WashPointPost"));
            }
        }
    
        // The foster view's growth bonus comes from the talents of the player's class (ActorInfo.ClassId, the job of the
        // player info, S2C #16) that have points (the talent info, S2C #96): with the HP-growth talent 1007 at level 1,
        // a partner's HP growth shows " +10".
        [Fact]
        public void PartnerGrowthAddsTheClassTalentsEffect()
        {
            using (GameBoot boot = LoggedIn())
            {
                boot.Receive(96, "{invoiceId: 0, customerId: 1, charges: [{rank: 1007, lv: 1}]}");
                Ui.BaseWindow tab = OpenPartnerTab(boot);
                TapRow(tab, "Partners", "[969696]青鸾");
                Assert.True(GameBoot.RunUntil(() => Text(tab, "PartnerValue").Contains(" +10"), 60), Text(tab, "PartnerValue"));
            }
        }

        // The common school's card talents (1008 teaches the card 15011, 1009 the card 15012; both cards are in the hero's
        // skill list, S2C #35): 1008 learned (S2C #96) shows Learned, and 1009, not learned, selected after it hides it.
        [Fact]
        public void TalentCardNotLearnedHidesTheLearnedMarkOfTheOneBefore()
        {
            using (GameBoot boot = LoggedIn())
            {
                boot.Receive(96, "{invoiceId: 0, customerId: 1, charges: [{rank: 1008, lv: 1}]}");
                OpenPartnerTab(boot);
                Tap(GameBoot.Open("PlayerUi2.PlayerPanel"), "Talent");
                Ui.BaseWindow tab = Opened("App.Talents2.TalentTabPage");
                Tap(tab, "Common");
                Tap(tab, "CommonRadioButton40");
                Assert.Equal("[ff8400]重斩", Text(tab, "ShowTalentName"));
                Assert.NotNull(GameBoot.Find("Learned", tab, false));
                Tap(tab, "CommonRadioButton41");
                Assert.Equal("[ff8400]旋风斩", Text(tab, "ShowTalentName"));
                Assert.Null(GameBoot.Find("Learned", tab, false));
            }
        }
    }
}
