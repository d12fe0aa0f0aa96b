using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Guild ("Army") jobs driven on the booted program from the login against the server stand-in, whose guild script
    /// answers the requests (stubs/Server/scripts/guild.yaml).
    /// </summary>
    [Collection("engine")]
    public class GuildJobTests
    {
        static void Tap(Ui.BaseWindow window, string name) { Tap(GameBoot.Find(name, window)); }

        static void Tap(GameObject go)
        {
            UICamera.Notify(go.GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static string[] Rows(Ui.BaseWindow window, string list) { return GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray(); }

        // A label's text without NGUI's colour codes ("[e6c792]").
        static string Plain(string text) { return System.Text.RegularExpressions.Regex.Replace(text, @"\[[0-9a-fA-F]{6}\]", ""); }

        static bool Enabled(Ui.BaseWindow window, string name) { return GameBoot.Find(name, window).GetComponentsInChildren<UIButton>(true)[0].isEnabled; }

        static string Text(Ui.BaseWindow window, string name) { return GameBoot.Find(name, window).GetComponentsInChildren<UILabel>(true).Select(l => l.text).FirstOrDefault() ?? ""; }

        // A list row of the named ItemsControl whose label shows this text: a tap on it selects it.
        static void TapRow(Ui.BaseWindow window, string list, string text)
        {
            GameObject row = GameBoot.Find(list, window).GetComponentsInChildren<UILabel>(true).First(l => l.text.EndsWith(text)).gameObject;
            while (row.GetComponent<x.NGUI.MonoBehavior.UIItemsControlItem>() == null) row = row.transform.parent.gameObject;
            UICamera.Notify(row, "OnClick", null);
            GameBoot.Frames(1);
        }

        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // OK in the open message box.
        static void ConfirmBox()
        {
            Ui.BaseWindow box = Opened("Game.MessageBox.MessageBox2");
            UICamera.Notify(box.GameObject.GetComponentsInChildren<UIEventListener>().First(l => l.gameObject.activeInHierarchy).gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        // The dock's "Army": out of an army the window opens at once on the army list; in one it asks first (NoArgRequestG)
        // and opens on the reply.
        static Ui.BaseWindow OpenArmy(GameBoot boot)
        {
            boot.ClearSent();
            GameBoot.OpenDock();
            global::Player.PlayerInput.Click("Dock/Army/StackPanel/Button/Btn");
            return Opened("ArmyPanels.ArmyPage");
        }

        // The hero creates 飞鹰 (army 9, its leader) in the create tab: the window turns to the hero's army.
        static Ui.BaseWindow Create(GameBoot boot, Ui.BaseWindow army)
        {
            Tap(army, "MyArmy");
            Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
            boot.ClearSent();
            boot.Type("NewArmyName", "飞鹰", create);
            Tap(create, "Create");
            Ui.BaseWindow mine = Opened("MyArmyView.MyArmyView2");
            Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length > 0 && Text(mine, "BaseArmyName") != "", 120));
            return mine;
        }

        [Fact]
        public void BrowseInspectAndApply()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                OpenArmy(boot);
                Ui.BaseWindow list = Opened("App.Army.List.ArmyListTab");
                Assert.Contains("ArmyInfoRequest questTag=0 type=ARMY_LIST id=1", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(list, "Armies").Length == 15, 120));
                Assert.Equal(new[] { "1", "龙骑", "3", "阿龙", "40/40", "2", "青云", "2", "小青", "12/30", "3", "白虎", "1", "老白", "5/20" },
                    Rows(list, "Armies").Select(Plain).ToArray());

                TapRow(list, "Armies", "青云");
                boot.ClearSent();
                Tap(list, "ListCheck");
                Ui.BaseWindow other = Opened("App.OtherArmy.OtherArmyPanel");
                Assert.Equal(new[] { "ArmyInfoRequest questTag=2 type=ARMY_BASE id=-1", "ArmyInfoRequest questTag=2 type=ARMY_MEMBER id=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(other, "OtherMembers").Length == 8, 120));
                Assert.Equal("青云", Plain(Text(other, "OtherArmyName")));
                Assert.EndsWith("12/30", Plain(Text(other, "OtherMember")));
                Assert.Equal(new[] { "小青", "30", "阿木", "20" }, Rows(other, "OtherMembers").Select(Plain).Where((t, i) => i % 4 < 2).ToArray());

                boot.ClearSent();
                Tap(other, "OtherApply");
                Assert.Equal(new[] { "IdRequestM id=2" }, boot.Sent());
                Assert.False(Enabled(other, "OtherApply"));
            }
        }

        [Fact]
        public void CreateAnArmy()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Tap(army, "MyArmy");
                Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
                Assert.Equal("moneyx2000\n\nrmbx100", Plain(Text(create, "CreateCost")));
                boot.ClearSent();
                boot.Type("NewArmyName", "飞鹰", create);
                Tap(create, "Create");
                Ui.BaseWindow mine = Opened("MyArmyView.MyArmyView2");
                Assert.Equal(new[] { "StringRequestC text=飞鹰", "ArmyInfoRequest questTag=9 type=ARMY_BASE id=-1", "ArmyInfoRequest questTag=9 type=ARMY_MEMBER id=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length == 8, 120));
                Assert.Null(GameBoot.Open("App.Army.Create.ArmyCreateTab"));
                Assert.Equal("飞鹰", Plain(Text(mine, "BaseArmyName")));
                Assert.Equal("juntuan-wodejuntuan", Plain(Text(army, "ArmyText")));
                Assert.Equal(new[] { "Yun", "阿石" }, Rows(mine, "MyMembers").Select(Plain).Where((t, i) => i % 4 == 0).ToArray());
            }
        }

        // A name holding a space or a symbol, or a word of the filter (SensitiveWordConfig), gets the naming prompt and
        // nothing is sent; an empty name passes both checks and is sent, and the server refuses it (an error of
        // StringRequestC): the form stays and the hero is in no army.
        [Fact]
        public void ArmyNamesRefused()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Tap(army, "MyArmy");
                Ui.BaseWindow create = Opened("App.Army.Create.ArmyCreateTab");
                foreach (string name in new[] { "飞 鹰", "飞鹰#", "gm团" })
                {
                    boot.ClearSent();
                    boot.Type("NewArmyName", name, create);
                    Tap(create, "Create");
                    Ui.BaseWindow box = Opened("Game.MessageBox.MessageBox2");
                    Assert.Empty(boot.Sent());
                    ConfirmBox();
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 60));
                }
                boot.ClearSent();
                boot.Type("NewArmyName", "", create);
                Tap(create, "Create");
                Assert.Equal(new[] { "StringRequestC text=" }, boot.Sent());
                Assert.Contains(boot.Server.Log, l => l == "send #1 App.Dimensions.Dimensions3");
                GameBoot.Frames(10);
                Assert.NotNull(GameBoot.Open("App.Army.Create.ArmyCreateTab"));
                Assert.Null(GameBoot.Open("MyArmyView.MyArmyView2"));
                Assert.False(GameBoot.Globals.GetLocalPlayerState().Army.HasCapacityUsed());
            }
        }

        // The first-ranked army takes no applications: Apply is off in the list and in its inspection; on for another.
        [Fact]
        public void FirstRankedArmyTakesNoApplications()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                OpenArmy(boot);
                Ui.BaseWindow list = Opened("App.Army.List.ArmyListTab");
                Assert.True(GameBoot.RunUntil(() => Rows(list, "Armies").Length == 15, 120));
                Assert.False(Enabled(list, "ListApply"));
                Tap(list, "ListCheck");
                Ui.BaseWindow other = Opened("App.OtherArmy.OtherArmyPanel");
                Assert.True(GameBoot.RunUntil(() => Plain(Text(other, "OtherArmyName")) == "龙骑", 120));
                Assert.False(Enabled(other, "OtherApply"));
                Tap(other, "OtherReturn");
                TapRow(list, "Armies", "白虎");
                Assert.True(Enabled(list, "ListApply"));
                boot.ClearSent();
                Tap(list, "ListApply");
                Assert.Equal(new[] { "IdRequestM id=3" }, boot.Sent());
            }
        }

        [Fact]
        public void RunMyArmy()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow mine = Create(boot, OpenArmy(boot));
                // Promote 阿石, then kick him (after a confirm).
                TapRow(mine, "MyMembers", "阿石");
                boot.ClearSent();
                Tap(mine, "Up");
                Assert.Equal(new[] { "PairRequestP first=20003 second=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Select(Plain).Contains("juntuan-rongyuzhanglao"), 120));
                boot.ClearSent();
                Tap(mine, "Remove");
                ConfirmBox();
                Assert.Equal(new[] { "IdRequestN id=20003" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length == 4, 120));
                // The leader hands the lead over at once.
                boot.ClearSent();
                Tap(mine, "Change");
                Assert.Equal(new[] { "NoArgRequestF" }, boot.Sent());
            }
        }

        [Fact]
        public void ArmyNotice()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow mine = Create(boot, OpenArmy(boot));
                Assert.Equal("欢迎", Plain(Text(mine, "BaseDes")));
                Tap(mine, "ArmySet");
                Ui.BaseWindow set = Opened("App.ArmyUi.ArmySetPanel");
                boot.Type("SetNotice", "周六攻城", set);
                boot.ClearSent();
                Tap(set, "SetSave");
                Assert.Equal("TwoStringRequest receiver= title=新军团 content=周六攻城", boot.Sent()[0]);
                // Back on the army's tab, which asks for the record again; the saved record's reply (#208) told the notice.
                Opened("MyArmyView.MyArmyView2");
                Assert.Null(GameBoot.Open("App.ArmyUi.ArmySetPanel"));
                List<string> log = boot.Server.Log.ToList();
                Assert.Equal("send #208 App.Profiles2.PlayerProfile2", log[log.FindLastIndex(l => l.StartsWith("recv TwoStringRequest")) + 1]);
            }
        }

        [Fact]
        public void AnswerApplicants()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Create(boot, army);
                boot.ClearSent();
                Tap(army, "ArmyApply");
                Ui.BaseWindow apply = Opened("App.Army.Apply.ArmyApplyTab");
                Assert.Contains("ArmyInfoRequest questTag=9 type=ARMY_APPLICATION id=1", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(apply, "Applicants").Length == 8, 120));
                Assert.Equal(new[] { "阿风", "15", "剑客", "3000", "小雨", "11", "术士", "1800" }, Rows(apply, "Applicants").Select(Plain).ToArray());
                boot.ClearSent();
                Tap(apply, "Agree");
                Assert.Equal(new[] { "PairRequestQ first=30001 second=1" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(apply, "Applicants").Length == 4, 120));
                Assert.Equal("小雨", Plain(Rows(apply, "Applicants")[0]));
                boot.ClearSent();
                Tap(apply, "Ignore");
                Assert.Equal(new[] { "PairRequestQ first=30002 second=0" }, boot.Sent());
            }
        }

        // A page that is not the last (#213 secondary 1 of tertiary 2) ends with the placeholder row; tapped, it asks for the
        // next page (id 2), and Ignore sends nothing: not the uid 0 of ignore-all (PairRequestQ 0 0).
        [Fact]
        public void ThePlaceholderRowIsNoApplicant()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Create(boot, army);
                Tap(army, "ArmyApply");
                Ui.BaseWindow apply = Opened("App.Army.Apply.ArmyApplyTab");
                Assert.True(GameBoot.RunUntil(() => Rows(apply, "Applicants").Length == 8, 120));
                boot.Receive(213, "{primary: 0, secondary: 1, tertiary: 2, items: [{uid: 30001, name: 阿风, lv: 15, rank: 1, score: 3000, guildName: \"\"},"
                    + " {uid: 30002, name: 小雨, lv: 11, rank: 2, score: 1800, guildName: \"\"}, {uid: 0, name: \"\", lv: 0, rank: 1, score: 0, guildName: \"\"}]}");
                boot.ClearSent();
                TapRow(apply, "Applicants", "juntuan-dianjixianshixiayiye");
                Assert.Equal(new[] { "ArmyInfoRequest questTag=9 type=ARMY_APPLICATION id=2" }, boot.Sent());
                boot.ClearSent();
                Tap(apply, "Ignore");
                Assert.Empty(boot.Sent());
            }
        }

        // The leader may not leave while others remain (a notice, nothing sent); alone, he leaves after a confirm, and the
        // dock's "Army" then opens the army list.
        [Fact]
        public void LeaveMyArmy()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Ui.BaseWindow mine = Create(boot, army);
                boot.ClearSent();
                Tap(army, "ExitArmy");
                ConfirmBox();
                Assert.Empty(boot.Sent());
                TapRow(mine, "MyMembers", "阿石");
                Tap(mine, "Remove");
                ConfirmBox();
                Assert.True(GameBoot.RunUntil(() => Rows(mine, "MyMembers").Length == 4, 120));
                boot.ClearSent();
                Tap(army, "ExitArmy");
                ConfirmBox();
                Assert.Equal(new[] { "NoArgRequestH" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ArmyPanels.ArmyPage") == null && !GameBoot.Globals.GetLocalPlayerState().Army.HasCapacityUsed(), 120));
                OpenArmy(boot);
                Opened("App.Army.List.ArmyListTab");
            }
        }

        // The tech tab lists the army and its techs (ArmyTechConfig) with the army's exp (#208) and the day's donations
        // (#216); an ingot donation raises the army's exp.
        [Fact]
        public void ArmyTech()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Create(boot, army);
                boot.ClearSent();
                Tap(army, "ArmyTech");
                Ui.BaseWindow tech = Opened("App.ArmyTech.ArmyTechPanel");
                Assert.Contains("NoArgRequestG", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Plain(Text(tech, "TechText")).Contains("2/10"), 120));
                string[] rows = Rows(tech, "Techs").Select(Plain).ToArray();
                Assert.Equal(new[] { "军团", "攻击", "防御" }, rows.Where(r => r == "军团" || r == "攻击" || r == "防御").ToArray());
                Assert.Contains("0/1000", rows);
                boot.ClearSent();
                Tap(GameBoot.Find("Techs", tech).GetComponentsInChildren<Transform>(true).First(t => t.name == "RMB").gameObject);
                Assert.Equal(new[] { "TripleRequestF first=1 second=1 third=100" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(tech, "Techs").Select(Plain).Contains("100/1000"), 120));
            }
        }

        // A member's dock "Army" asks first (NoArgRequestG: the list and the tech levels); the shop lists ArmyShopConfig's
        // goods, and sells those up to the army's shop level (tech unit 5: 2, as a #216 tells it here).
        [Fact]
        public void ArmyShop()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Create(boot, army);
                Tap(army, "Close");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ArmyPanels.ArmyPage") == null, 60));
                army = OpenArmy(boot);
                Assert.Equal("NoArgRequestG", boot.Sent()[0]);
                Opened("MyArmyView.MyArmyView2");
                boot.Receive(216, "{revision: 0, discount: 2, total: 100000, lines: [{serverId: 2, lv: 3, exp: 0}, {serverId: 5, lv: 2, exp: 0}]}");
                boot.ClearSent();
                Tap(army, "ArmyShop");
                Ui.BaseWindow shop = Opened("ArmyShopView.ArmyShopView2");
                Assert.Contains("ArmyInfoRequest questTag=9 type=ARMY_BASE id=1", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(shop, "ShopGoods").Select(Plain).Contains("体质附魔卷"), 120));
                Assert.Equal(new[] { "体质附魔卷", "力量附魔卷", "铁矿石", "精铁" }, Rows(shop, "ShopGoods").Select(Plain).Where(t => t.Length > 0 && !t.Contains(" ") && !char.IsDigit(t[0])).ToArray());
                // The army's record comes again (#208): the goods are rebuilt, each still once.
                boot.Receive(208, "{playerId: 9, name: 飞鹰, level: 1, exp: 0, money: 0, tier: 2, rank: 4, title: \"\", description: 新军团, notice: 欢迎, flags: 0}");
                Assert.Equal(new[] { "体质附魔卷", "力量附魔卷", "铁矿石", "精铁" }, Rows(shop, "ShopGoods").Select(Plain).Where(t => t.Length > 0 && !t.Contains(" ") && !char.IsDigit(t[0])).ToArray());
                TapRow(shop, "ShopGoods", "体质附魔卷");
                Assert.False(Enabled(shop, "Buy"));
                TapRow(shop, "ShopGoods", "力量附魔卷");
                Assert.True(Enabled(shop, "Buy"));
                Assert.Equal("力量附魔卷", Plain(Text(shop, "GoodsName")));
                boot.ClearSent();
                Tap(shop, "Buy");
                Assert.Equal(new[] { "IdRequestP id=149001" }, boot.Sent());
                Assert.Equal("send #25 App.Messages.Scenes.SceneGraph", boot.Server.Log.Last(l => l.StartsWith("send")));
            }
        }

        // The leader gives a reward of the army's (#217) to a member: the amount in RewardAny (its field keeps the digits
        // of what is typed), then the rewards left.
        [Fact]
        public void GiveArmyReward()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow army = OpenArmy(boot);
                Create(boot, army);
                boot.ClearSent();
                Tap(army, "ArmyReward");
                Ui.BaseWindow reward = Opened("App.ArmyReward.ArmyRewardPanel");
                Assert.Contains("ArmyInfoRequest questTag=9 type=ARMY_REWARD id=1", boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(reward, "RewardMembers").Length == 2 && Rows(reward, "RewardGoods").Length == 4, 120));
                Assert.Equal(new[] { "铁矿石X5", "小宝箱X2" }, Rows(reward, "RewardGoods").Select(Plain).Where((t, i) => i % 2 == 0).ToArray());
                Assert.False(Enabled(reward, "Give"));
                TapRow(reward, "RewardGoods", "X5");
                TapRow(reward, "RewardMembers", "阿石");
                Assert.True(Enabled(reward, "Give"));
                Tap(reward, "Give");
                Ui.BaseWindow amount = Opened("App.RewardDialog.RewardAnyView");
                boot.Type("RewardAmount", "2 pcs", amount);
                boot.ClearSent();
                Tap(amount, "RewardOk");
                Assert.Equal(new[] { "TripleRequestG first=20003 second=10001 third=2" }, boot.Sent());
                Assert.True(GameBoot.RunUntil(() => Rows(reward, "RewardGoods").Select(Plain).Contains("铁矿石X3"), 120));
            }
        }
    }
}