using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section F (companions: mounts, battle beasts, talismans, gods, worship, souls, growth line).</summary>
    [Collection("engine")]
    public class CompanionJobTests
    {
        // The text of the window's active label at this path's end (windows share their root's name, so the window's own
        // objects are searched).
        private static string Text(string path, Ui.BaseWindow window)
        {
            foreach (UILabel label in window.GameObject.GetComponentsInChildren<UILabel>())
            {
                string at = "";
                for (Transform t = label.transform; t != window.GameObject.transform; t = t.parent) at = "/" + t.name + at;
                if (at.EndsWith("/" + path)) return label.text;
            }
            throw new System.InvalidOperationException("no label " + path + " in " + window.GetType().Name);
        }

        private static Ui.BaseWindow OpenFromDock(GameBoot boot, string button, string window)
        {
            boot.Login("hero");
            GameBoot.OpenDock();
            boot.Click("Dock/" + button + "/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            Ui.BaseWindow opened = GameBoot.Open(window);
            Assert.NotNull(opened);
            return opened;
        }

        // Job "Mounts: ride": the dock's Mount button opens UIMount, whose Fantastic tab lists the mounts of the table; the
        // first is ridden (C2S StateIdRequestI), and the server's S2C #87 unlocks it, ticks it and mounts the character.
        [Fact]
        public void MountWindowRidesTheChosenMount()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow mount = OpenFromDock(boot, "Mount", "MountUi.MountPanel");
                boot.Click("FantasticTab/ToggleBtn", mount);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Mounts/Items/StackPanel/MountName", mount, false) != null, 5), "no mount listed");
                Assert.EndsWith("Horse", Text("Mounts/Items/StackPanel/MountName", mount));
                boot.ClearSent();
                boot.Click("Ride/Btn", mount);
                Assert.Equal("StateIdRequestI stateId=0 id=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().MainPlayer.GetVehicleObject() != null, 30), "the character did not mount");
                Assert.Equal("gouxuan", GameBoot.Find("Choice3", mount).GetComponent<UISprite>().spriteName);
                // The Horse's row ticks it (chooseIcon "gou").
                Transform horse = mount.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "MountName" && l.text.EndsWith("Horse")).transform.parent;
                Assert.Equal("gou", horse.Find("Ridden").GetComponent<UISprite>().spriteName);
                Assert.EndsWith("Horse", Text("UnlockText", mount));
            }
        }

        // Job "Mounts: groom": the common choice grooms (C2S StateIdOptionalRequest mode 1); the server's S2C #86 raises
        // the mount level, which the window shows, and its skill point can then be spent (C2S StateIdRequestK).
        [Fact]
        public void MountGroomingRaisesTheLevelAndGivesASkillPoint()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow mount = OpenFromDock(boot, "Mount", "MountUi.MountPanel");
                Assert.EndsWith(":[28d800]0", Text("MountInfo", mount));
                // Grooming all (Box3) is offered from VIP 4 only: the VIP-0 hero's window hides it from the start.
                GameBoot.Frames(1);
                Assert.Null(GameBoot.Find("Box3", mount, false));
                boot.Click("Box1/Btn", mount);
                Assert.Equal("gouxuan", GameBoot.Find("Choice1", mount).GetComponent<UISprite>().spriteName);
                boot.ClearSent();
                boot.Click("Common/Btn", mount);
                Assert.Equal("StateIdOptionalRequest stateId=0 id=1 subId=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text("MountInfo", mount).EndsWith(":[28d800]1"), 10), "the level stayed " + Text("MountInfo", mount));
                boot.ClearSent();
                boot.Click("AddPoint/Btn", mount);
                Assert.Single(boot.Sent(), s => s.StartsWith("StateIdRequestK"));
                Assert.True(GameBoot.RunUntil(() => Text("CurSkillLevel", mount).StartsWith("1/"), 10), "no point was added: " + Text("CurSkillLevel", mount));
            }
        }
    

        // Rules of the mount jobs: a repeated S2C #86 updates the skill slots in place (one per skill); #87 with mount 0
        // dismounts the character; grooming stops at the character's level with a notice and sends nothing.
        [Fact]
        public void MountInfoRideAndGroomingRules()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(86, "{level: 2, expiry: 5, values: [1, 0]}");
                boot.Receive(86, "{level: 2, expiry: 6, values: [2, 1]}");
                Gameplay.PlayerState state = GameBoot.Globals.GetLocalPlayerState();
                Assert.Equal(2, state.Collection.CollectionItems.Count);
                Assert.Equal(2, state.FindCollectionEntry(1).UseCount);

                boot.Receive(87, "{limit: 2, flags: 0}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().MainPlayer.GetVehicleObject() != null, 30), "not mounted");
                boot.Receive(87, "{limit: 0, flags: 0}");
                Assert.Equal(0, state.Mounts.MountSlots);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetActorManager().MainPlayer.GetVehicleObject() == null, 30), "still mounted");

                boot.Receive(86, "{level: 12, expiry: 0, values: [0, 0]}");
                GameBoot.OpenDock();
                boot.Click("Dock/Mount/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow mount = GameBoot.Open("MountUi.MountPanel");
                boot.ClearSent();
                boot.Click("Common/Btn", mount);
                Assert.Empty(boot.Sent());
                Assert.EndsWith("zuoqi-leveltishi", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
            }
        }

        // The login's companion state, as the server sends it after the character (the world's login does not): the
        // faith wallet (12) with the others of S2C #25, and the owned battle beasts 1 and 2, 1 deployed (S2C #80).
        private static void ReceiveBeasts(GameBoot boot)
        {
            boot.Receive(25, "{flags: 1, level: 12, experience: 0, frames: [{memberId: 1, value: 5000}, {memberId: 3, value: 120}, {memberId: 12, value: 300}]}");
            boot.Receive(80, "{end: 1, start: 1, tracks: [{heroId: 1, level: 0, faith: 20}, {heroId: 2, level: 1, faith: 0}]}");
        }

        // Job "Battle beasts": the dock's Animal button opens UIAnimal with the owned beasts and the locked one (its unlock
        // level, 30); faith-up (C2S TripleRequest) is answered by S2C #80 (AnimalChange), which the progress shows.
        [Fact]
        public void AnimalWindowRaisesTheBeastsFaith()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveBeasts(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Animal/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow animal = GameBoot.Open("Animal.Dialog.AnimalDialog");
                Assert.NotNull(animal);
                Assert.Equal(new[] { "Qilin", "Phoenix", "Turtle", "30" }, System.Array.ConvertAll(GameBoot.Find("Animals", animal).GetComponentsInChildren<UILabel>(), l => l.text).Where(t => !t.Contains("shenshou")).Select(t => t.Substring(8)).Distinct().ToArray());
                Assert.Equal("20/50", Text("CurFaithPersent", animal));
                boot.ClearSent();
                boot.Click("FaithUp/FaithUp/Btn", animal);
                Assert.Equal("TripleRequest first=0 second=1 third=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text("CurFaithPersent", animal) == "40/50", 10), "the faith stayed " + Text("CurFaithPersent", animal));
            }
        }

        // A character with no battle beast yet (S2C #80: the full list, empty, none deployed): the dock's Animal button
        // still opens UIAnimal, with the faith wallet.
        [Fact]
        public void AnimalWindowOpensWithNoBeasts()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(80, "{end: 1, start: 0, tracks: []}");
                GameBoot.OpenDock();
                boot.Click("Dock/Animal/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow animal = GameBoot.Open("Animal.Dialog.AnimalDialog");
                Assert.NotNull(animal);
                Assert.Equal("300", Text("Faith", animal));
            }
        }

        // Job "Battle beasts: deploy, withdraw": the deployed beast's Cancel withdraws it (C2S PairRequestNoState 0); S2C #80
        // (AnimalChange) shows Choose again, which deploys it (C2S PairRequestNoState 1) and shows Cancel.
        [Fact]
        public void AnimalWindowWithdrawsAndDeploysTheBeast()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveBeasts(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Animal/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow animal = GameBoot.Open("Animal.Dialog.AnimalDialog");
                Assert.Null(GameBoot.Find("Choose/Btn", animal, false));
                boot.ClearSent();
                boot.Click("Cancel/Btn", animal);
                Assert.Equal("PairRequestNoState first=0 second=0", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Choose/Btn", animal, false) != null, 10), "Choose did not show");
                Assert.Equal(0, GameBoot.Globals.GetLocalPlayerState().CurrentDailyId);
                boot.ClearSent();
                boot.Click("Choose/Btn", animal);
                Assert.Equal("PairRequestNoState first=0 second=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Cancel/Btn", animal, false) != null, 10), "Cancel did not show");
            }
        }

        // The talismans as the login sends them (S2C #128, sequence 1: the full list): one found (power 1) at the first
        // site (priority 1), one kept in the bag (power 2, worn by no role: exp -1), and the shard counts (8 purple: weight, 5 gold: threshold).
        private static void ReceiveTalismans(GameBoot boot)
        {
            boot.Receive(128, "{sequence: 1, priority: 1, quantity: 0, weight: 8, threshold: 5, expiry: 0, "
                + "entries: [{index: 10, talismanId: 1, lv: 1, exp: 0, power: 1}, {index: 20, talismanId: 3, lv: 2, exp: -1, power: 2}]}");
        }

        // Job "Talismans: find": the dock's Talisman button opens UITalisman with its find tab: the sites of the table and
        // the found talisman; a dig (C2S BoolChoiceAccept) is answered by S2C #128, whose new find the grid shows.
        [Fact]
        public void TalismanFindTabDigsATalisman()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveTalismans(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.NotNull(GameBoot.Open("Ui.Talisman.TalismanPanel"));
                boot.ClearSent();
                Ui.BaseWindow find = GameBoot.Open("App.Talismans.TalismanFindTab");
                Assert.EndsWith("Hillside", Text("TombName1", find));
                Assert.EndsWith("Jade Seal", Text("Items/Items/StackPanel/Text", find));
                boot.Click("Find/Btn", find);
                Assert.Equal("BoolChoiceAccept", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => find.GameObject.GetComponentsInChildren<UILabel>().Any(l => l.text.EndsWith("Bronze Mirror")), 10), "the find is not shown");
            }
        }

        // Job "Talismans: equip": UITalisman's Bag tab lists the kept talisman; chosen and put on (C2S BoolFlagRequest: the
        // character, its index, on), S2C #128 moves it to the character's slots.
        [Fact]
        public void TalismanBagTabEquipsATalisman()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveTalismans(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Bag/ToggleBtn", GameBoot.Open("Ui.Talisman.TalismanPanel"));
                Ui.BaseWindow bag = GameBoot.Open("TalismanBagViews.TalismanBagTab");
                Assert.NotNull(bag);
                // The bag's row of the kept talisman (level 2; the 31 empty rows show no level).
                UICamera.Notify(bag.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "Lv" && l.text == "2").transform.parent.gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("NameText", bag, false) != null, 5), "no details shown");
                Assert.EndsWith("Golden Bell", Text("NameText", bag));
                boot.ClearSent();
                boot.Click("UpDown/Btn", bag);
                Assert.Equal("BoolFlagRequest id=0 value=20 flag=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text("Body/Items/StackPanel/Text", bag).EndsWith("Golden Bell"), 10), "the talisman is not worn");
            }
        }

        // Jobs "Talismans: upgrade, split": the chosen bag talisman levels up (C2S IdRequestE; S2C #128 shows level 3), then
        // is broken down: a gold one asks first, and OK sends C2S IdRequestD; S2C #128 takes it out of the bag.
        [Fact]
        public void TalismanBagTabUpgradesThenSplitsATalisman()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveTalismans(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Bag/ToggleBtn", GameBoot.Open("Ui.Talisman.TalismanPanel"));
                Ui.BaseWindow bag = GameBoot.Open("TalismanBagViews.TalismanBagTab");
                UICamera.Notify(bag.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "Lv" && l.text == "2").transform.parent.gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("ExpDes", bag, false) != null, 5), "no details shown");
                Assert.StartsWith("[28d800]LV2 ", Text("ExpDes", bag));
                boot.ClearSent();
                boot.Click("Upgrade/Btn", bag);
                Assert.Equal("IdRequestE id=20", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Text("ExpDes", bag).StartsWith("[28d800]LV3 "), 10), "the level stayed: " + Text("ExpDes", bag));
                boot.Click("Split/Btn", bag);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.EndsWith("fabao-fenjiequeren", box.GameObject.GetComponentInChildren<UILabel>().text);
                boot.ClearSent();
                UICamera.Notify(box.GameObject.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
                Assert.Equal("IdRequestD id=20", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => !bag.GameObject.GetComponentsInChildren<UILabel>().Any(l => l.name == "Lv" && l.text != ""), 10), "the bag still holds it");
            }
        }

        // The bag's second talisman chosen, an S2C #128 that takes both out of the bag leaves it empty: the details close.
        [Fact]
        public void TalismanBagEmptiedWithTheSecondChosenClosesTheDetails()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(128, "{sequence: 1, priority: 1, weight: 8, threshold: 5, entries: [{index: 20, talismanId: 3, lv: 2, exp: -1, power: 2}, {index: 30, talismanId: 2, lv: 1, exp: -1, power: 2}]}");
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Bag/ToggleBtn", GameBoot.Open("Ui.Talisman.TalismanPanel"));
                Ui.BaseWindow bag = GameBoot.Open("TalismanBagViews.TalismanBagTab");
                UICamera.Notify(bag.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "Lv" && l.text == "1").transform.parent.gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("NameText", bag, false) != null, 5), "no details shown");
                boot.Receive(128, "{sequence: 0, priority: 2, weight: 10, codes: [20, 30]}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("NameText", bag, false) == null, 10), "the details stayed");
            }
        }

        // Job "Talismans: buy": UITalisman's Buy tab lists the talismans sold for shards; buying the chosen one asks, and OK
        // sends C2S IdRequestF; S2C #128 puts the bought one in the bag, which the Bag tab then lists.
        [Fact]
        public void TalismanBuyTabBuysATalismanForShards()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveTalismans(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow talisman = GameBoot.Open("Ui.Talisman.TalismanPanel");
                boot.Click("Buy/ToggleBtn", talisman);
                Ui.BaseWindow buy = GameBoot.Open("TalismanBuyViews.TalismanBuyTab");
                Assert.NotNull(buy);
                UICamera.Notify(buy.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "Name" && l.text.EndsWith("Bronze Mirror")).transform.parent.gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => Text("TalismanName", buy).EndsWith("Bronze Mirror"), 5), "not chosen");
                boot.Click("Buy/Btn", buy);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.EndsWith("fabao-duihuanqueren", box.GameObject.GetComponentInChildren<UILabel>().text);
                boot.ClearSent();
                UICamera.Notify(box.GameObject.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
                Assert.Equal("IdRequestF id=2", Assert.Single(boot.Sent()));
                boot.Click("Bag/ToggleBtn", talisman);
                Ui.BaseWindow bag = GameBoot.Open("TalismanBagViews.TalismanBagTab");
                Assert.True(GameBoot.RunUntil(() => bag.GameObject.GetComponentsInChildren<UILabel>().Count(l => l.name == "Lv" && l.text != "") == 2, 10), "the bought talisman is not in the bag");
            }
        }

        // Rules of the talisman buy tab: a talisman whose shards the character lacks (5 gold, none held) is refused with
        // the FailTip text -1889, and nothing is sent.
        [Fact]
        public void TalismanBuyIsRefusedWithoutTheShards()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(128, "{sequence: 1, priority: 1, weight: 0, threshold: 0, entries: [{index: 10, talismanId: 1, lv: 1, exp: 0, power: 1}]}");
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Buy/ToggleBtn", GameBoot.Open("Ui.Talisman.TalismanPanel"));
                Ui.BaseWindow buy = GameBoot.Open("TalismanBuyViews.TalismanBuyTab");
                boot.ClearSent();
                boot.Click("Buy/Btn", buy);
                Assert.Equal("Not enough shards", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
            }
        }

        // The label texts of the objects with this name in the window, in the window's order.
        private static string[] Texts(string name, Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();
        }

        // Job "Gods: invite": the dock's SearchGod button opens UISearchGod with the gods of the table, the first (its
        // invitation's iron ore held: 8 of 5) invitable, and its details; InviteGod sends C2S StateIdRequestA, and the
        // server's S2C #131 (the owned gods) and #132 (the turns) show it owned, its skill on the first turn.
        [Fact]
        public void SearchGodInvitesAGod()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow god = OpenFromDock(boot, "SearchGod", "App.GodUi.GodDetailWindow");
                Assert.Equal(new[] { "[e6c792]xunxian-keyiyaoqing", "[e6c792]xunxian-haiweiyaoqing" }, Texts("CharacterProLv", god));
                Assert.Equal("[28d800]Thunder God", Text("BasePage/CharacterName", god));
                Assert.Equal("[ff8400]30(attr-jin)", Text("EleAttrValue", god));
                Assert.Equal("[28d800]8/5", Text("NeedPen", god));
                boot.ClearSent();
                boot.Click("InviteGod/Btn", god);
                Assert.Equal("StateIdRequestA stateId=0 id=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Texts("CharacterProLv", god)[0] == "[e6c792]xunxian-xianjidengji1", 10), "not owned: " + Texts("CharacterProLv", god)[0]);
                Assert.Equal(1, GameBoot.Globals.SearchGod.SkillRounds[0].TeamId);
            }
        }

        // Jobs "Gods: skills, turn order" (account devotee, whose login lists two gods, S2C #131: Thunder God and Moon Goddess
        // at skill level 1, and their turns, S2C #132: 1 then 2, three empty): on the Skill tab the owned gods' turns show (two open, three locked) with the first
        // god's skill; UpgradeSkill sends C2S StateIdRequestD (the potential it costs is held) and #131 shows skill level 2;
        // Moon Goddess's card dragged onto the first turn (where NGUI sends the drag and the drop) sends C2S
        // StatePairRequestD (the god, the turn) and #132 puts her there.
        [Fact]
        public void SearchGodUpgradesASkillAndSetsTheTurnOrder()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("devotee");
                GameBoot.OpenDock();
                boot.Click("Dock/SearchGod/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow god = GameBoot.Open("App.GodUi.GodDetailWindow");
                boot.Click("SkillTab/ToggleBtn", god);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("SkillName", god, false) != null, 10), "the Skill tab did not show");
                Assert.Equal("[ff8400]重斩", Text("SkillName", god));
                Assert.Equal(2, Texts("CharacterSkillLv", god).Skip(2).Count(t => t.EndsWith("1")));
                Assert.Equal(3, Texts("CharacterSkillLv", god).Count(t => t.EndsWith("xunxian-weijiesuo")));
                boot.ClearSent();
                boot.Click("UpgradeSkill/Btn", god);
                Assert.Equal("StateIdRequestD stateId=0 id=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Texts("CharacterProLv", god)[0] == "[e6c792]xunxian-xianjidengji2", 10), "the skill level stayed " + Texts("CharacterProLv", god)[0]);

                GameObject moon = GameBoot.Find("SkillGods/Items", god).transform.GetChild(1).gameObject;
                GameObject turn1 = GameBoot.Find("Round1", god);
                boot.ClearSent();
                UICamera.Notify(moon, "OnDragStart", null);
                UICamera.Notify(turn1, "OnDragOver", moon);
                UICamera.Notify(turn1, "OnDrop", moon);
                UICamera.Notify(moon, "OnDragEnd", null);
                Assert.Equal("StatePairRequestD stateId=0 first=2 second=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.SearchGod.SkillRounds[0].TeamId == 2, 10), "the turns stayed");
                Assert.Equal("god_2", GameBoot.Find("Round1/StackPanel/Icon", god).GetComponent<UISprite>().spriteName);
            }
        }

        // An owned god's level price (ImmortalLvConfig rmb 20 at level 1) takes 2 off per god token (item 140014) up to half
        // the price in tokens: 15 held, 10 are used and the RMB price is 0.
        [Fact]
        public void SearchGodPriceUsesTheGodTokensUpToTheirCap()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("devotee");
                boot.Receive(25, "{level: 30, nodes: [{itemId: 140014, count: 15}]}");
                GameBoot.OpenDock();
                boot.Click("Dock/SearchGod/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow god = GameBoot.Open("App.GodUi.GodDetailWindow");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Owned/Yuanbao", god, false) != null, 10), "no price shown");
                Assert.Equal("[28d800]10", Text("Owned/Xianyuan", god));
                Assert.Equal("[28d800]0", Text("Owned/Yuanbao", god));
            }
        }

        // The turns (S2C #132) from a newer server, with a field 3 (a varint, 20) after its own two, are read as before:
        // the field is skipped and the Skill tab shows the one god owned on the first turn.
        [Fact]
        public void SearchGodReadsTurnsWithAFieldItDoesNotKnow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(131, "{children: [{stage: 1, lv: 1, star: 1}]}");
                global::Messages.Counters2.Counters3 turns = new global::Messages.Counters2.Counters3();
                turns.SetTotal(5);
                turns.SetValues(new System.Collections.Generic.List<int> { 1, 0, 0, 0, 0 });
                boot.Receive(132, new ShopJobTests.NewerMessage(turns.ToByteArray(), 3 << 3, 20));
                GameBoot.OpenDock();
                boot.Click("Dock/SearchGod/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow god = GameBoot.Open("App.GodUi.GodDetailWindow");
                boot.Click("SkillTab/ToggleBtn", god);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Round1", god, false) != null, 10), "the Skill tab did not show");
                Assert.Equal(1, GameBoot.Globals.SearchGod.SkillRounds[0].TeamId);
                Assert.Equal("god_1", GameBoot.Find("Round1/StackPanel/Icon", god).GetComponent<UISprite>().spriteName);
            }
        }

        // Rules of the god panel: with one god owned (S2C #131, #132) only the first turn is open: its card dropped on a locked
        // turn sends nothing; a skill upgrade without the potential it costs (none held: S2C #25) asks first
        // ("ziyuanbuzu-xingyundazhuanpan", offering the offerings window) and sends nothing.
        [Fact]
        public void SearchGodRefusesALockedTurnAndAsksWithoutThePotential()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(131, "{children: [{stage: 1, lv: 1, star: 1}]}");
                boot.Receive(132, "{total: 5, values: [1, 0, 0, 0, 0]}");
                boot.Receive(25, "{level: 12, frames: [{memberId: 5, value: 0}]}");
                GameBoot.OpenDock();
                boot.Click("Dock/SearchGod/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow god = GameBoot.Open("App.GodUi.GodDetailWindow");
                boot.Click("SkillTab/ToggleBtn", god);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Round3", god, false) != null, 10), "the Skill tab did not show");
                GameObject thunder = GameBoot.Find("SkillGods/Items", god).transform.GetChild(0).gameObject;
                GameObject turn3 = GameBoot.Find("Round3", god);
                boot.ClearSent();
                UICamera.Notify(thunder, "OnDragStart", null);
                UICamera.Notify(turn3, "OnDragOver", thunder);
                UICamera.Notify(turn3, "OnDrop", thunder);
                UICamera.Notify(thunder, "OnDragEnd", null);
                boot.Click("UpgradeSkill/Btn", god);
                Assert.EndsWith("ziyuanbuzu-xingyundazhuanpan", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
            }
        }

        // The soul state a login sends (S2C #163: no soul slot taken, one open, or the slots given; #166: no interaction yet;
        // #119: no refine made today of ten), then
        // the HUD's ConsumerTips button, which opens UISoul on its refine tab.
        private static Ui.BaseWindow OpenSoul(GameBoot boot, string slots = "{height: 1, depth: 0, items: []}")
        {
            boot.Login("hero");
            boot.Receive(163, slots);
            boot.Receive(166, "{timestamp: 1, entries: []}");
            boot.Receive(119, "{height: 0, items: [{id: 6004, number: 0, threshold: 10}]}");
            boot.Click("Side/ConsumerTips/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            Assert.NotNull(GameBoot.Open("SoulPages.SoulPage"));
            return GameBoot.Open("RefiningSoulTab.RefiningSoulTab2");
        }

        // Job "Souls: refine": UISoul's refine tab shows the slots (one open, three locked) and the cards; Deal, with fewer
        // cards than the deal holds, asks first; OK sends C2S PairRequestL 6004 (S2C #119 and #161 deal the cards face
        // down); a card's click turns it (C2S IdRequestW, its number + 1) and the won card (#161) shows its soul and worth.
        [Fact]
        public void SoulRefineDealsAndTurnsACard()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow refine = OpenSoul(boot);
                Assert.NotNull(refine);
                Assert.Equal(4, Texts("SoulLv", refine).Length);
                boot.ClearSent();
                boot.Click("Deal/Btn", refine);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Equal("[e6c792]3", box.GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal("PairRequestL stateId=0 first=6004 second=-1", Assert.Single(boot.Sent()));
                GameBoot.Frames(10);
                boot.ClearSent();
                boot.Click("Cards/0/StackPanel/Button/Btn", refine);
                Assert.Equal("IdRequestW id=1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Cards/0", refine).GetComponentsInChildren<UISprite>().Any(sp => sp.spriteName == "soul_purple"), 60), "the card did not turn");
                Assert.Equal("20", GameBoot.Find("Cards/0", refine).GetComponentInChildren<UILabel>().text);
            }
        }

        // The cards held when UISoul opens (S2C #161 total 1: one face down, then the blue soul card turned, worth 10 blue
        // souls, RefineSoulCardConfig 1): the refine tab counts the last card's souls too.
        [Fact]
        public void SoulRefineCountsTheBlueSoulsOfTheLastCardHeld()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(161, "{total: 1, lines: [{x: 2, y: 1}, {x: 1, y: 0}]}");
                boot.Receive(163, "{height: 1, depth: 0, items: []}");
                boot.Click("Side/ConsumerTips/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow refine = GameBoot.Open("RefiningSoulTab.RefiningSoulTab2");
                Assert.NotNull(refine);
                Assert.Equal("[28d800]10", Texts("LanHun", refine).Single());
            }
        }

        // A soul tab of UISoul (its radio button), once open.
        private static Ui.BaseWindow SoulTab(GameBoot boot, string tab, string window)
        {
            boot.Click(tab + "/ToggleBtn", GameBoot.Open("SoulPages.SoulPage"));
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(window) != null, 10), window + " did not open");
            GameBoot.Frames(2);
            return GameBoot.Open(window);
        }

        // Job "Souls: capture": the capture tab lists the souls that may be captured and the foes (S2C #162); the chosen one's
        // capture (C2S TripleStateRequest 6003) brings its battle (S2C #165), which closes the soul window and runs.
        [Fact]
        public void SoulCaptureStartsItsBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                OpenSoul(boot);
                boot.Receive(162, "{flags: 1, firstSlots: [{uid: 31001, name: Feng, lv: 10, experience: 1, gold: 1, health: 0, mana: 900, stamina: 0},"
                    + " {uid: 31002, name: Yu, lv: 8, experience: 2, gold: 0, health: 1, mana: 700, stamina: 0}], secondSlots: [{uid: 31003, name: Lei, lv: 14, experience: 1, gold: 0, health: 2, mana: 1500, stamina: 1}]}");
                Ui.BaseWindow capture = SoulTab(boot, "Enslaved", "SoulBindingUi.ArrestTab");
                Assert.Subset(new System.Collections.Generic.HashSet<string>(Texts("SoulName", capture)), new System.Collections.Generic.HashSet<string> { "[f000ff]Feng", "[f000ff]Yu", "[f000ff]Lei" });
                UICamera.Notify(capture.GameObject.GetComponentsInChildren<UILabel>().First(l => l.name == "SoulName" && l.text.EndsWith("Feng")).transform.parent.gameObject, "OnClick", null);
                GameBoot.Frames(1);
                boot.ClearSent();
                boot.Click("Arrest/Btn", capture);
                Assert.Equal("TripleStateRequest stateId=0 first=6003 second=31001 third=-1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the soul battle did not start");
                Assert.Null(GameBoot.Open("SoulPages.SoulPage"));
            }
        }

        // Rules of the capture: with as many souls held as the slots allow (one held, no slot bought: S2C #163), a capture is
        // refused with the FailTip text -2032 and nothing is sent.
        [Fact]
        public void SoulCaptureIsRefusedWithTheSlotsFull()
        {
            using (GameBoot boot = new GameBoot())
            {
                OpenSoul(boot, "{height: 1, depth: 0, items: [{uid: 30005, name: Yue, lv: 9, strength: 0, agility: 0, wisdom: 0, vitality: 1, luck: 1}]}");
                boot.Receive(162, "{flags: 1, firstSlots: [{uid: 30001, name: Ling, lv: 10, experience: 1, gold: 1, health: 0, mana: 900, stamina: 0}], secondSlots: []}");
                Ui.BaseWindow capture = SoulTab(boot, "Enslaved", "SoulBindingUi.ArrestTab");
                UICamera.Notify(GameBoot.Find("Arrests/Items", capture).transform.GetChild(0).gameObject, "OnClick", null);
                GameBoot.Frames(1);
                boot.ClearSent();
                boot.Click("Arrest/Btn", capture);
                Assert.Equal("The soul slots are full", GameBoot.Open("Game.MessageBox.MessageBox2").GameObject.GetComponentInChildren<UILabel>().text);
                Assert.Empty(boot.Sent());
            }
        }

        // Job "Souls: interact": with a servant held (S2C #163, the hero a master: depth -1), the interaction tab lists it,
        // chosen; the whip (C2S IdRequestT) brings the interaction's record (S2C #166), which the log shows.
        [Fact]
        public void SoulInteractionWhipsTheServant()
        {
            using (GameBoot boot = new GameBoot())
            {
                OpenSoul(boot, "{height: 1, depth: -1, items: [{uid: 30001, name: Ling, lv: 10, strength: 0, agility: 0, wisdom: 0, vitality: 1, luck: 1}]}");
                Ui.BaseWindow interaction = SoulTab(boot, "Interaction", "SoulBinding.InteractionTab");
                Assert.EndsWith("Ling", Text("Servants/Items/StackPanel/SoulName", interaction));
                boot.ClearSent();
                boot.Click("Lash/Btn", interaction);
                Assert.Equal("IdRequestT id=30001", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => (Text("Log", interaction) ?? "").Contains("refinesoul-1"), 10), "the log did not show the whip: " + Text("Log", interaction));
            }
        }

        // Job "Souls: rescue": the rescue tab asks for the friends held as servants (C2S NoArgRequestAI; S2C #164 lists them);
        // a friend's rescue (C2S TripleStateRequest 6005) brings its battle (S2C #165), which closes the soul window.
        [Fact]
        public void SoulRescueStartsItsBattle()
        {
            using (GameBoot boot = new GameBoot())
            {
                OpenSoul(boot);
                boot.ClearSent();
                Ui.BaseWindow rescue = SoulTab(boot, "Salvation", "SalvationSoulUi.TabSalvationSoul");
                Assert.Equal("NoArgRequestAI", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Texts("SoulName", rescue).Length == 2, 10), "no friends listed");
                Assert.Equal(new[] { "[ffd801]Lin", "[ffd801]Mei" }, Texts("SoulName", rescue));
                boot.ClearSent();
                boot.Click("Friends/Items/StackPanel/Salva/Btn", rescue);
                Assert.Equal("TripleStateRequest stateId=0 first=6005 second=20001 third=-1", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 300), "the rescue's battle did not start");
                Assert.Null(GameBoot.Open("SoulPages.SoulPage"));
            }
        }

        // Job "Growth line": with the growth line unlocked (function 20 in S2C #102) and three milestones claimed (S2C #119,
        // activity 6001), the head portrait opens UIGrowingLine with the page's ten milestones, the fourth (level 8) offered
        // and claimed (C2S PairRequestL 6001, 4); the server's #119 opens the reward box with the gain from level 7 to 8
        // (LevelConfig, the job's growth in ProfessionConfig and PlayerConfig) and the reward.
        [Fact]
        public void GrowingLineClaimsAMilestoneAndShowsItsReward()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(102, "{end: 1, pages: [1, 2, 3, 6, 7, 10, 13, 16, 20, 34, 36]}");
                boot.Receive(119, "{height: 0, items: [{id: 6001, number: 3, threshold: 0}]}");
                boot.Click("Side/ClickHead/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow line = GameBoot.Open("GrowingLines.GrowingLineView");
                Assert.NotNull(line);
                Assert.EndsWith("2 - 20[e6c792]Level", Text("LvText", line));
                Assert.Equal(10, line.GameObject.GetComponentsInChildren<UILabel>().Count(l => l.name == "Lv"));
                Assert.Equal("[ff8400]8[e6c792]Level", line.GameObject.GetComponentsInChildren<UILabel>().Where(l => l.name == "Lv").ElementAt(3).text);
                boot.ClearSent();
                boot.Click("GetReward/Btn", line);
                Assert.Equal("PairRequestL stateId=0 first=6001 second=4", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("RewardPopups.RewardBoxPanel") != null, 30), "no reward box");
                string reward = GameBoot.Text("RewardText", GameBoot.Open("RewardPopups.RewardBoxPanel"));
                foreach (string gain in new[] { "EXTATTR_HP +60", "EXTATTR_SPEED +10", "EXTATTR_PATK +16", "EXTATTR_PDEF +11", "EXTATTR_MATK +12", "EXTATTR_MDEF +13", "money +200" })
                    Assert.Contains(gain, reward);
            }
        }

        // A resource change (S2C #25: 3 iron ore left) while the unowned Thunder God is selected refreshes its invite
        // cost (NeedPen "3/5") and leaves its card to invite, not shown as owned.
        [Fact]
        public void SearchGodResourceChangeKeepsTheUnownedGodsInviteCost()
        {
            using (GameBoot boot = new GameBoot())
            {
                Ui.BaseWindow god = OpenFromDock(boot, "SearchGod", "App.GodUi.GodDetailWindow");
                boot.Receive(25, "{level: 12, nodes: [{itemId: 10001, count: 3}]}");
                GameBoot.Frames(5);
                Assert.Equal("[e6c792]xunxian-keyiyaoqing", Texts("CharacterProLv", god)[0]);
                Assert.EndsWith("3/5", Text("NeedPen", god));
            }
        }

        // A dig, then the Bag tab at once: the dig's answer (S2C #128, a change) comes with the bag open and nothing chosen
        // in it; the find is kept, and the Find tab shows it.
        [Fact]
        public void TalismanDugWhileTheBagOpensWithNothingChosenIsShown()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                ReceiveTalismans(boot);
                GameBoot.OpenDock();
                boot.Click("Dock/Talisman/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow talisman = GameBoot.Open("Ui.Talisman.TalismanPanel");
                boot.ClearSent();
                boot.Click("Find/Btn", GameBoot.Open("App.Talismans.TalismanFindTab"));
                boot.Click("Bag/ToggleBtn", talisman);
                Assert.NotNull(GameBoot.Open("TalismanBagViews.TalismanBagTab"));
                Assert.Equal("BoolChoiceAccept", Assert.Single(boot.Sent()));
                GameBoot.Frames(10);
                boot.Click("Find/ToggleBtn", talisman);
                Ui.BaseWindow find = GameBoot.Open("App.Talismans.TalismanFindTab");
                Assert.True(GameBoot.RunUntil(() => find.GameObject.GetComponentsInChildren<UILabel>().Any(l => l.text.EndsWith("Bronze Mirror")), 10), "the find is not shown");
            }
        }
    }
}
