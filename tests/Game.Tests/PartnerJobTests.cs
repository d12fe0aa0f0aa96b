using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Partner jobs (list and foster, formation, recruit...) driven on the booted program.</summary>
    [Collection("engine")]
    public class PartnerJobTests
    {
        // Not connected, NetManager keeps what it sends in its socket's outgoing queue.
        static age.SocketClient Socket()
        {
            return (age.SocketClient)typeof(App.Net.NetManager)
                .GetField("socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameBoot.Globals.GetNetManager());
        }

        static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1f / 30f); }

        static void Click(GameObject go) { UICamera.Notify(go, "OnClick", null); Frames(1); }

        static GameObject Find(Ui.BaseWindow window, string name) { return window.FindChildElement(name).GameObject; }

        // The tappable part of a markup Button: its "Btn" child, which NGUI's listener is on.
        static GameObject Button(Ui.BaseWindow window, string name) { return Find(window, name).transform.Find("Btn").gameObject; }

        static string Text(Ui.BaseWindow window, string name) { return Find(window, name).GetComponentsInChildren<UILabel>(true)[0].text; }

        // The sent requests of the given type, each as its body's bytes.
        static byte[][] Sent(agd.GameMessage.PacketTypeC2S type)
        {
            return Socket().OutgoingPackets.Where(p => p.xku == (int)type).Select(p => p.xlc()).ToArray();
        }

        static bool EndsWith(byte[] bytes, params byte[] tail) { return bytes.Length >= tail.Length && bytes[^tail.Length..].SequenceEqual(tail); }

        // What a login gives the partner windows: the player (job 1, level 10) and two carried partners (101, 102).
        static void LoggedIn()
        {
            Game.Player2.Player3 detail = new Game.Player2.Player3();
            detail.name = "hero"; detail.job = 1; detail.lv = 10; detail.uid = 10001; detail.exp = 500;
            App.Items8.ItemRecord info = new App.Items8.ItemRecord();
            info.SetDetail(detail);
            GameBoot.Receive(16, info);
            // The resources (S2C #25, a full snapshot): money 5000, diamonds 500; the level again.
            App.Messages.Scenes.SceneGraph resources = new App.Messages.Scenes.SceneGraph();
            resources.SetFlags(1);
            resources.Level = 10; resources.Experience = 500;
            foreach (int[] w in new[] { new[] { 1, 5000 }, new[] { 3, 500 } })
            {
                Game.Members.PartyMember wallet = new Game.Members.PartyMember();
                wallet.SetMemberId(w[0]); wallet.value = w[1];
                resources.AddFrame(wallet);
            }
            GameBoot.Receive(25, resources);
            GameBoot.Receive(81, Partners(1, 101, 102, -103));
            // The unlock list (S2C #102, full): partner, talent, foster, star up, formation.
            App.Paging2.PageRange unlocked = new App.Paging2.PageRange();
            unlocked.SetEnd(1);
            unlocked.SetPages(new System.Collections.Generic.List<int> { 6, 13, 16, 34, 36 });
            GameBoot.Receive(102, unlocked);
        }

        // Fostered stats (S2C #134; flags 1 the full list): each pair is a partner and its fostered strength.
        static Wire.Ledger.LedgerBatch Fostered(int flags, params int[][] partners)
        {
            Wire.Ledger.LedgerBatch batch = new Wire.Ledger.LedgerBatch();
            batch.SetFlags(flags);
            System.Collections.Generic.List<global::Protocol.Stats3.StatBlock2> items = new System.Collections.Generic.List<global::Protocol.Stats3.StatBlock2>();
            foreach (int[] p in partners)
            {
                global::Protocol.Stats3.StatBlock2 stats = new global::Protocol.Stats3.StatBlock2();
                stats.SetHealth(p[0]); stats.SetMana(p[1]);
                items.Add(stats);
            }
            batch.SetItems(items);
            return batch;
        }

        // The warehouse's places (S2C #101, RMB extension type 4).
        static void WarehousePlaces(int places)
        {
            Sales.Warehouses.WarehouseMessage rmb = new Sales.Warehouses.WarehouseMessage();
            Game.Modifiers.Modifier modifier = new Game.Modifiers.Modifier();
            modifier.type = 4; modifier.value = places;
            rmb.SetBins(new System.Collections.Generic.List<Game.Modifiers.Modifier> { modifier });
            GameBoot.Receive(101, rmb);
        }

        // Clicks OK in the open message box.
        static void ConfirmBox()
        {
            Ui.BaseWindow box = (Ui.BaseWindow)GameBoot.Open("Game.MessageBox.MessageBox2");
            Click(box.GameObject.GetComponentsInChildren<UIEventListener>().First(l => l.gameObject.activeInHierarchy).gameObject);
        }

        static string[] Rows(Ui.BaseWindow window, string list) { return Find(window, list).GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray(); }

        // The formation (S2C #82): the hero at main-row position 1, partner 101 at position 4.
        static App.Manifest.Manifest2 Formation()
        {
            App.Manifest.Manifest2 formation = new App.Manifest.Manifest2();
            System.Collections.Generic.List<App.Player.Vitals.Vitals2> entries = new System.Collections.Generic.List<App.Player.Vitals.Vitals2>();
            foreach (int[] e in new[] { new[] { 0, 1 }, new[] { 101, 4 } })
            {
                App.Player.Vitals.Vitals2 place = new App.Player.Vitals.Vitals2();
                place.SetHealth(e[0]); place.SetMana(e[1]); place.SetStamina(1);
                entries.Add(place);
            }
            formation.SetEntries(entries);
            return formation;
        }

        // The tappable object of a control: the first with NGUI's listener at or below it.
        static GameObject Tappable(GameObject go) { return go.GetComponentsInChildren<UIEventListener>(true)[0].gameObject; }

        // A list row of the named ItemsControl whose label shows this text.
        static GameObject Row(Ui.BaseWindow window, string list, string text)
        {
            GameObject row = Find(window, list).GetComponentsInChildren<UILabel>(true).First(l => l.text == text).gameObject;
            while (row.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>() == null) row = row.transform.parent.gameObject;
            return row;
        }

        // A partner list (S2C #81; channel 1 the full list): the ids are carried partners, a negative id one still to recruit.
        static App.Catalog2.Catalog3 Partners(int channel, params int[] ids)
        {
            App.Catalog2.Catalog3 partners = new App.Catalog2.Catalog3();
            partners.SetChannel(channel);
            foreach (int id in ids)
            {
                App.Player.Profile.PlayerProfile2 partner = new App.Player.Profile.PlayerProfile2();
                partner.partnerId = Math.Abs(id); partner.SetCurrency(id > 0 ? 1 : 0); partner.SetLevel(Math.Abs(id) - 100);
                partners.AddEntry(partner);
            }
            return partners;
        }

        // Player window as the dock opens it; its partner tab asks for combat info and opens on the reply (S2C #139).
        static Ui.BaseWindow OpenPartnerTab()
        {
            Socket().OutgoingPackets.Clear();
            GameBoot.Globals.GetGuiManager().OpenPlayer();
            Frames(3);
            Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.NoArgRequestV));
            App.Catalogs.Catalog3 combat = new App.Catalogs.Catalog3();
            combat.AddProduct(new App.Ranges2.Range2 { Start = 101, End = 1500 });
            combat.AddProduct(new App.Ranges2.Range2 { Start = 102, End = 900 });
            GameBoot.Receive(139, combat);
            Frames(2);
            Ui.BaseWindow tab = (Ui.BaseWindow)GameBoot.Open("App.Partners.Ui.PartnerTab");
            Assert.NotNull(tab);
            return tab;
        }

        // The partner's attributes (S2C #104, the reply to IdRequestA): ids are the four base stats, tags the 30 details.
        static void FighterInfo()
        {
            App.Queries.Query query = new App.Queries.Query();
            foreach (int v in new[] { 40, 30, 20, 60, 5, 5, 5, 5, 5, 5 }) query.AddId(v);
            for (int i = 0; i < 30; i++) query.AddTag(100 + i);
            query.SetMode(1500);
            GameBoot.Receive(104, query);
        }

        // Job "Partners: list, foster": the tab lists the hero and both partners with their power; a click on a
        // partner shows it, Foster sends PairRequestM, the foster result (S2C #134) shows the stat change with
        // Save/Cancel, and Save sends IdRequestL.
        [Fact]
        public void PartnerTabListsFostersAndSaves()
        {
            using (new GameBoot())
            {
                LoggedIn();
                Ui.BaseWindow tab = OpenPartnerTab();
                Assert.Equal("[e6c792]携带伙伴：2/10", Text(tab, "Count"));
                string[] rows = Find(tab, "Partners").GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
                Assert.Contains("[969696]青鸾", rows);
                Assert.Contains("[969696]玄武", rows);
                Assert.Contains("[e6c792]fightingcapacity : 1500", rows);

                Socket().OutgoingPackets.Clear();
                Click(Row(tab, "Partners", "[969696]青鸾"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.IdRequestA)), 0x08, 101));
                Assert.Equal("[969696]青鸾", Text(tab, "PartnerName"));
                FighterInfo();

                Click(Button(tab, "NormalFoster"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.PairRequestM)), 0x08, 101, 0x10, 1));
                Wire.Ledger.LedgerBatch result = new Wire.Ledger.LedgerBatch();
                result.SetFlags(1);
                global::Protocol.Stats3.StatBlock2 stats = new global::Protocol.Stats3.StatBlock2();
                stats.SetHealth(101); stats.SetMana(10); stats.SetCritical(3);
                result.SetItems(new System.Collections.Generic.List<global::Protocol.Stats3.StatBlock2> { stats });
                GameBoot.Receive(134, result);
                Frames(1);
                Assert.Equal("[e6c792]10/50", Text(tab, "Strength"));
                Assert.Equal("[28d800]3", Text(tab, "ChangeStrength"));
                Assert.True(Find(tab, "Save").activeInHierarchy);

                Click(Button(tab, "Save"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.IdRequestL)), 0x08, 101));
                Assert.False(Find(tab, "Save").activeInHierarchy);
            }
        }
    
        // Job "Battle formation": UIPlayer's Formation tab asks for combat info and opens TabFormation on the reply;
        // the saved formation (S2C #82) shows partner 101 at position 4; picking partner 102 in the list, then the
        // empty position 5, sends MembersRequest placing 102 there.
        [Fact]
        public void FormationTabShowsTheSavedFormationAndPlacesAPartner()
        {
            using (new GameBoot())
            {
                LoggedIn();
                GameBoot.Receive(82, Formation());
                OpenPartnerTab();
                Ui.BaseWindow player = (Ui.BaseWindow)GameBoot.Open("PlayerUi2.PlayerPanel");
                Socket().OutgoingPackets.Clear();
                Click(Tappable(Find(player, "Formation")));
                Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.NoArgRequestV));
                GameBoot.Receive(139, new App.Catalogs.Catalog3());
                Frames(2);
                Ui.BaseWindow tab = (Ui.BaseWindow)GameBoot.Open("Formations.FormationPanel");
                Assert.NotNull(tab);
                Assert.Null(GameBoot.Open("App.Partners.Ui.PartnerTab"));
                Assert.Equal("partner_101", Find(tab, "Slot3").GetComponentsInChildren<UISprite>(true).First(sp => sp.name != "Btn").spriteName);

                Socket().OutgoingPackets.Clear();
                Click(Row(tab, "Partners", "[969696]玄武"));
                Click(Tappable(Find(tab, "Slot4")));
                // One entry (field 2): partner 102 (its field 1) to position 5 (field 2) of the main row (type 1, field 3).
                byte[] sent = Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.MembersRequest));
                Assert.True(EndsWith(sent, 0x12, 0x06, 0x08, 102, 0x10, 5, 0x18, 1));
            }
        }
    
        // Job "Recruit partners": UIPartnerRecruit (as an NPC opens it) lists partner 103 to recruit, selected;
        // Recruit asks, its OK sends StateIdRequestO(103); the reply (S2C #81) makes 103 a carried partner: the recruit
        // window closes, the new-partner window opens and the partner tab lists it.
        [Fact]
        public void RecruitSendsTheRequestAndTheNewPartnerJoinsTheList()
        {
            using (new GameBoot())
            {
                LoggedIn();
                Ui.BaseWindow recruit = GameBoot.Globals.GetGuiManager().OpenPartnerRecruit();
                Frames(1);
                Assert.Equal("[969696]白泽", Text(recruit, "PartnerName"));
                Socket().OutgoingPackets.Clear();
                Click(Button(recruit, "Recruit"));
                ConfirmBox();
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.StateIdRequestO)), 0x10, 103));

                GameBoot.Receive(81, Partners(0, 103));
                Frames(1);
                Assert.Null(GameBoot.Open("App.Partner.Recruit.PartnerRecruitWindow"));
                Assert.NotNull(GameBoot.Open("Partners.PartnersWindow"));
                Ui.BaseWindow tab = OpenPartnerTab();
                Assert.Equal("[e6c792]携带伙伴：3/10", Text(tab, "Count"));
            }
        }
    
        // Job "Partner warehouse": the partner tab's warehouse button opens UIPartnerWarehouse with the carried
        // partners and the stored one; storing partner 101 sends BoolStateRequest(101, 1) and its reply (S2C #81)
        // moves it to the warehouse; buying places asks, sends StateOnlyRequestG, and the new places (S2C #101) show.
        [Fact]
        public void WarehouseStoresAPartnerAndBuysPlaces()
        {
            using (new GameBoot())
            {
                LoggedIn();
                WarehousePlaces(20);
                Ui.BaseWindow tab = OpenPartnerTab();
                Click(Button(tab, "EnterPartnerWarehouse"));
                Ui.BaseWindow warehouse = (Ui.BaseWindow)GameBoot.Open("App.Partner.Warehouse.PartnerWarehouseWindow");
                Assert.NotNull(warehouse);
                Assert.Null(GameBoot.Open("PlayerUi2.PlayerPanel"));
                Assert.Equal(new[] { "[969696]青鸾", "[969696]玄武" }.OrderBy(x => x), Rows(warehouse, "Mine").OrderBy(x => x));
                Assert.Equal(new[] { "[969696]白泽" }, Rows(warehouse, "Warehouse"));

                Socket().OutgoingPackets.Clear();
                Click(Row(warehouse, "Mine", "[969696]青鸾"));
                Click(Button(warehouse, "Active"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.BoolStateRequest)), 0x10, 101, 0x18, 1));
                App.Catalog2.Catalog3 stored = Partners(0, -101);
                GameBoot.Receive(81, stored);
                Frames(1);
                Assert.Equal(new[] { "[969696]玄武" }, Rows(warehouse, "Mine"));
                Assert.Contains("[969696]青鸾", Rows(warehouse, "Warehouse"));

                Click(Button(warehouse, "BugCapacity"));
                ConfirmBox();
                Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.StateOnlyRequestG));
                WarehousePlaces(21);
                Assert.Equal("[e6c792]仓库伙伴：2/21", Text(warehouse, "WarehouseCount"));
            }
        }
    
        // Job "Star up": UIPlayer's AddStar tab asks for combat info and opens TabAddStar on the reply, showing the first
        // carried partner; AddStar sends StateIdRequestE for it, and its new star (S2C #81) shows in its name.
        [Fact]
        public void AddStarSendsTheRequestAndShowsTheNewStar()
        {
            using (new GameBoot())
            {
                LoggedIn();
                OpenPartnerTab();
                Ui.BaseWindow player = (Ui.BaseWindow)GameBoot.Open("PlayerUi2.PlayerPanel");
                Click(Tappable(Find(player, "AddStar")));
                GameBoot.Receive(139, new App.Catalogs.Catalog3());
                Frames(2);
                Ui.BaseWindow tab = (Ui.BaseWindow)GameBoot.Open("App.AddStarTab.AddStarView");
                Assert.NotNull(tab);
                // Partner 102 (two stars) comes first; its third star asks 5 times its star experience.
                Assert.Equal("[969696]玄武+2", Text(tab, "LeftPartnerName"));
                Assert.Equal("[e6c792]0/[e6c792]5000", Text(tab, "ExpText"));

                Socket().OutgoingPackets.Clear();
                Click(Button(tab, "AddStar"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.StateIdRequestE)), 0x10, 102));
                App.Catalog2.Catalog3 starred = Partners(0, 102);
                starred.GetEntries()[0].SetLevel(3);
                GameBoot.Receive(81, starred);
                Frames(1);
                Assert.Equal("[969696]玄武+3", Text(tab, "LeftPartnerName"));
            }
        }
    
        // Job "Inheritance": the partner tab's inherit button asks for combat info and opens UIInheritance on the reply;
        // partner 101 on the left and 102 on the right, Inheritance sends PairRequestN(101, 102), and the new
        // fostered stats (S2C #134) show on both sides.
        [Fact]
        public void InheritancePassesTheLeftPartnersGrowthToTheRight()
        {
            using (new GameBoot())
            {
                LoggedIn();
                GameBoot.Receive(134, Fostered(1, new[] { 101, 20 }, new[] { 102, 5 }));
                Ui.BaseWindow tab = OpenPartnerTab();
                Socket().OutgoingPackets.Clear();
                Click(Button(tab, "OpenInherit"));
                Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.NoArgRequestV));
                GameBoot.Receive(139, new App.Catalogs.Catalog3());
                Frames(2);
                Ui.BaseWindow window = (Ui.BaseWindow)GameBoot.Open("Inheritance.InheritancePanel");
                Assert.NotNull(window);

                Click(Row(window, "Partners", "[969696]青鸾"));
                Click(Button(window, "Left"));
                Click(Row(window, "Partners", "[969696]玄武"));
                Click(Button(window, "Right"));
                Assert.Equal("[969696]青鸾+1", Text(window, "LeftName"));
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]20", Text(window, "LeftStrength"));
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]5", Text(window, "RightStrength"));
                Socket().OutgoingPackets.Clear();
                Click(Button(window, "Inheritance"));
                Assert.True(EndsWith(Assert.Single(Sent(agd.GameMessage.PacketTypeC2S.PairRequestN)), 0x08, 101, 0x10, 102));
                GameBoot.Receive(134, Fostered(0, new[] { 101, 0 }, new[] { 102, 20 }));
                Frames(30);
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]0", Text(window, "LeftStrength"));
                Assert.Equal("[e6c792]chuancheng-liliang:[28d800]20", Text(window, "RightStrength"));
            }
        }
    }
}
