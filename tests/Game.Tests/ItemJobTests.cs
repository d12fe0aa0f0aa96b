using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Area "items": the bag, equipment (put on/take off, enhance), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ItemJobTests
    {
        // The hero logged in (world.yaml: the main HUD open), then the rest of the state a login sends for this area: the
        // equipment list (#39), wallets, bag and level (#25), what each character wears
        // (#40), the bag's places (#101: VIPConfig's base), the functions open (#102: enhance, skill, partner, enchant), the enhance
        // levels of the nine slots (#41), the skills with their levels (#35: owner 0, the player), none chosen yet (#38).
        static void Hero(GameBoot boot)
        {
            boot.Login("hero");
            boot.Receive(39, "{revision: 1, items: [{equipIndex: 1000001, itemId: 150001}, {equipIndex: 1000002, itemId: 150002}, {equipIndex: 1000003, itemId: 150003}]}");
            boot.Receive(25, "{flags: 1, level: 12, frames: [{memberId: 1, value: 5000}, {memberId: 3, value: 120}, {memberId: 4, value: 400}, {memberId: 5, value: 50}],"
                + " nodes: [{itemId: 10001, count: 8}, {itemId: 20001, count: 2}, {itemId: 160001, count: 1}, {itemId: 1000002, count: 1}, {itemId: 1000003, count: 1}]}");
            boot.Receive(40, "{revision: 1, items: [{version: 0, entries: [{slot: 1, equipIndex: 1000001}]}]}");
            boot.Receive(101, "{capacity: 1, bins: []}");
            boot.Receive(102, "{end: 1, pages: [1, 2, 3, 6, 7]}");
            boot.Receive(41, "{region: 1, lines: [{min: 1, max: 0}, {min: 2, max: 0}, {min: 3, max: 0}, {min: 4, max: 0}, {min: 5, max: 0},"
                + " {min: 6, max: 0}, {min: 7, max: 0}, {min: 8, max: 0}, {min: 9, max: 0}], status: 0, priority: 0, code: 0}");
            boot.Receive(35, "{revision: 1, items: [{skillId: 0, skill: [{kind: 15011, value: 3, extra: 0}, {kind: 15012, value: 1, extra: 0}]}]}");
            boot.Receive(38, "{revision: 1, entries: []}");
        }

        // A dock button of the main HUD (MainUiPanel's handler of its name opens the window); the window, once open.
        static Ui.BaseWindow Dock(GameBoot boot, string button, string window)
        {
            GameBoot.OpenDock();
            boot.Click("StackPanel/Dock/" + button + "/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(window) != null, 30), window + " did not open");
            GameBoot.Frames(2);
            return GameBoot.Open(window);
        }

        // The one request the program sent since ClearSent (waited for: the server reads it on its own thread).
        static string Request(GameBoot boot)
        {
            GameBoot.RunUntil(() => boot.Sent().Count > 0, 60);
            return Assert.Single(boot.Sent());
        }

        static string Sprite(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window).GetComponent<UISprite>().spriteName;
        }

        static List<string> Sprites(GameObject list)
        {
            List<string> names = new List<string>();
            foreach (Transform item in list.transform)
            {
                UISprite sprite = item.GetComponentInChildren<UISprite>();
                if (sprite != null && sprite.gameObject.activeInHierarchy) names.Add(sprite.spriteName);
            }
            return names;
        }

        // Job "Put on / take off equipment": UIArmor (the HUD's dock "Armor") lists the bag's pieces; a click on the iron
        // sword, then PutOn, sends QuadRequest; the server's #40/#25 put it in slot 1 and the bronze sword back in the bag.
        [Fact]
        public void PutOnAPieceFromTheArmorBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                Assert.Equal("equip_150001", Sprite("ArmorPanel/ArmorTab/Slots/Armor1/Btn", armor));
                Assert.Equal(new[] { "equip_150003", "equip_150002" }, Sprites(GameBoot.Find("ArmorPanel/ArmorTab/ArmorBag/Items", armor)));

                boot.ClearSent();
                boot.Click("ArmorPanel/ArmorTab/ArmorBag/Items/StackPanel", armor);
                GameBoot.Frames(1);
                boot.Click("ArmorPanel/ArmorTab/StackPanel/PutOn/Btn", armor);
                Assert.Equal("QuadRequest first=0 second=0 third=1000003 fourth=1", Request(boot));

                Assert.True(GameBoot.RunUntil(() => Sprite("ArmorPanel/ArmorTab/Slots/Armor1/Btn", armor) == "equip_150003", 60));
                Assert.Equal(new[] { "equip_150001", "equip_150002" }, Sprites(GameBoot.Find("ArmorPanel/ArmorTab/ArmorBag/Items", armor)));
            }
        }
    

        // Job "Bag": UIBag (the HUD's dock "Bag") lists the bag; on the Material tab the iron ore's Sell asks (item, count, price), OK sends
        // StateIdPairRequest; the server's #25 takes it out of the list and the bag count goes down.
        [Fact]
        public void SellAnItemFromTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow bag = Dock(boot, "Bag", "Bag.Views.BagWindow");
                Assert.Equal(new[] { "item_20001", "equip_150003", "equip_150002", "item_160001", "item_10001" }, Sprites(GameBoot.Find("BagPanel/Grid/Items", bag)));
                Assert.Equal("5/40", GameBoot.Find("BagCount", bag).GetComponent<UILabel>().text);

                boot.Click("BagPanel/StackPanel/Material/ToggleBtn", bag);
                boot.Click("BagPanel/Grid/Items/StackPanel", bag);
                GameBoot.Frames(1);
                Assert.EndsWith("铁矿石", GameBoot.Find("ItemName", bag).GetComponent<UILabel>().text);
                boot.ClearSent();
                boot.Click("BagPanel/Details/Btn2/Btn", bag);
                Assert.Empty(boot.Sent());
                Assert.Equal("[e6c792][ffffff]铁矿石 x8: 80", GameBoot.Text("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")));
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("StateIdPairRequest stateId=0 first=10001 second=8", Request(boot));

                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("BagCount", bag).GetComponent<UILabel>().text == "4/40", 60));
                Assert.Empty(Sprites(GameBoot.Find("BagPanel/Grid/Items", bag)));
            }
        }

        // The closed bag's grid leaves its list: the list refilled after the close (its tab chosen again) reaches no
        // destroyed entry or pool.
        [Fact]
        public void ClosedBagGridLeavesItsList()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow bag = Dock(boot, "Bag", "Bag.Views.BagWindow");
                Bag.ViewModels.BagViewModel model = (Bag.ViewModels.BagViewModel)bag.DataContext;
                boot.Click("Close/Btn", bag);
                GameBoot.Frames(2);
                Assert.Null(GameBoot.Open("Bag.Views.BagWindow"));
                Assert.Null(Record.Exception(() => model.SelectTab(Bag.Views.BagWindow.TabType.All)));
            }
        }
    


        // Job "Enhance equipment (with cooldown clear)": UIArmor's Enhance tab opens UIArmorEnhanceTab on slot 1; Enhance sends
        // PairRequestJ, the server's #41 raises the slot to +1 with a full cooldown (the cooldown row instead of Enhance);
        // its clear asks the price (7), OK sends StateIdRequestM and the #41 that ends the cooldown brings Enhance back.
        [Fact]
        public void EnhanceASlotThenClearItsCooldown()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.Click("ArmorPanel/StackPanel/TabEnhance/ToggleBtn", armor);
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("Enchanting.Ui.EnhanceTab");
                Assert.EndsWith("+0", GameBoot.Text("EnhanceText", tab));
                Assert.EndsWith("+1", GameBoot.Text("EnhancedText", tab));
                Assert.Equal("[e6c792]EXTATTR_STR+0%", GameBoot.Text("EnhancePanel/StackPanel/Label", tab));

                boot.ClearSent();
                boot.Click("EnhancePanel/StackPanel/Enhance/Btn", tab);
                Assert.Equal("PairRequestJ first=0 second=1", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("EnhanceText", tab).EndsWith("+1"), 60));
                GameBoot.Frames(2);
                Assert.Null(GameBoot.Find("EnhancePanel/StackPanel/Enhance/Btn", tab, false));

                boot.ClearSent();
                boot.Click("EnhancePanel/StackPanel/Cooldown/ClearCD/Btn", tab);
                Assert.Empty(boot.Sent());
                Assert.Equal("[e6c792]7", GameBoot.Text("StackPanel/Label", GameBoot.Open("Game.MessageBox.MessageBox2")));
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("StateIdRequestM stateId=0 id=1", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("EnhancePanel/StackPanel/Enhance/Btn", tab, false) != null, 60));
            }
        }

        // Slot 1 enhanced to +2 (#41): the tab shows its first attribute with the level's base value (EquipSlotLvConfig child1:
        // 4%) and its second with the scale value (child2: 1%).
        [Fact]
        public void TheEnhanceTabShowsTheSecondAttributeWithTheScaleValue()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                boot.Receive(41, "{region: 0, lines: [{min: 1, max: 2}], status: 0, priority: 0, code: 1}");
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.Click("ArmorPanel/StackPanel/TabEnhance/ToggleBtn", armor);
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("Enchanting.Ui.EnhanceTab");
                Assert.EndsWith("+2", GameBoot.Text("EnhanceText", tab));
                List<string> now = new List<string>();
                foreach (Transform label in GameBoot.Find("EnhanceText", tab).transform.parent)
                    if (label.name == "Label" && now.Count < 2) now.Add(label.GetComponent<UILabel>().text);
                Assert.Equal(new[] { "[e6c792]EXTATTR_STR+4%", "[e6c792]EXTATTR_CON+1%" }, now);
            }
        }

        // An enhance whose #41 gives a cooldown end already passed (status 0, a second after the login's clock) redraws the
        // open tab: slot 1 shows +1.
        [Fact]
        public void AnEnhanceWithItsCooldownOverRedrawsTheTab()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.Click("ArmorPanel/StackPanel/TabEnhance/ToggleBtn", armor);
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("Enchanting.Ui.EnhanceTab");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalLogic().ElapsedSeconds > 0, 60));
                boot.Receive(41, "{region: 0, lines: [{min: 1, max: 1}], status: 0, priority: 0, code: 1}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("EnhanceText", tab).EndsWith("+1"), 60));
            }
        }
    

        // Job "Skills": UISkill (the HUD's dock "Skill") selects the player's first skill; Upgrade sends TripleRequest32 (logged TypedTripleRequest32) and the
        // server's #35 shows it a level up; Choose sends TripleRequestB and the #38 that binds it shows it chosen.
        [Fact]
        public void UpgradeThenChooseASkill()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow skill = Dock(boot, "Skill", "SkillPanels.SkillPanel2");
                Assert.Equal("[ff8400]重斩", GameBoot.Text("CurSkillName", skill));
                Assert.Equal("[ff8400]LV3", GameBoot.Text("CurSkillLevel", skill));

                boot.ClearSent();
                boot.Click("SkillPanel/Details/Upgrade/Btn", skill);
                Assert.Equal("TypedTripleRequest32 stateId=0 index=0 type=15011", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("CurSkillLevel", skill) == "[ff8400]LV4", 60));

                boot.ClearSent();
                boot.Click("SkillPanel/Details/Choose/Btn", skill);
                Assert.Equal("TripleRequestB first=0 second=0 third=15011", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("SkillPanel/Details/Chosen", skill, false) != null, 60));
                Assert.Null(GameBoot.Find("SkillPanel/Details/Choose/Btn", skill, false));
            }
        }
    

        // Opens the bag's Scroll tab, selects its first item (the iron sword recipe) and presses Merge: UI_GoodsCompound.
        static Ui.BaseWindow OpenRecipe(GameBoot boot)
        {
            Ui.BaseWindow bag = Dock(boot, "Bag", "Bag.Views.BagWindow");
            boot.Click("BagPanel/StackPanel/Scroll/ToggleBtn", bag);
            boot.Click("BagPanel/Grid/Items/StackPanel", bag);
            GameBoot.Frames(1);
            boot.Click("BagPanel/Details/Btn1/Btn", bag);
            GameBoot.Frames(2);
            return GameBoot.Open("GoodsCompound.GoodsCompoundWindow");
        }

        // Job "Craft and upgrade equipment" / "Combine materials": the bag's recipe opens UI_GoodsCompound with its materials
        // (the worn bronze sword, 8 of 5 iron ore); Compound sends StatePairRequestF; the server's result (#1 for type 24)
        // opens the result box with the old and the new piece, and the compound window, out of recipes, closes.
        [Fact]
        public void CompoundARecipeFromTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow compound = OpenRecipe(boot);
                Assert.Equal("[ff8400]铁剑图纸", GameBoot.Text("KeyGoodsName", compound));
                Assert.Equal(new[] { "[28d800]1/1", "[28d800]8/5" }, Labels(GameBoot.Find("CompoundPanel/Materials/Items", compound), 1));

                boot.ClearSent();
                boot.Click("CompoundPanel/StackPanel/Compound/Btn", compound);
                Assert.Equal("StatePairRequestF stateId=0 first=1000001 second=160001", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("CompoundBoxes.CompoundBoxWindow") != null, 60));
                Ui.BaseWindow box = GameBoot.Open("CompoundBoxes.CompoundBoxWindow");
                Assert.Equal("[28d800]青铜剑", GameBoot.Text("LeftName", box));
                Assert.Equal("[28d800]铁剑", GameBoot.Text("RightName", box));
                Assert.Equal("[28d800]+80", GameBoot.Text("CombatUp", box));
                Assert.Null(GameBoot.Open("GoodsCompound.GoodsCompoundWindow"));
            }
        }

        // Too few materials: with 3 of the 5 iron ore the Compound button is disabled, and a click on it sends nothing.
        [Fact]
        public void CompoundIsRefusedWithTooFewMaterials()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                boot.Receive(25, "{level: 12, nodes: [{itemId: 10001, count: 3}]}");
                Ui.BaseWindow compound = OpenRecipe(boot);
                Assert.Equal("[ff0000]3/5", Labels(GameBoot.Find("CompoundPanel/Materials/Items", compound), 1)[1]);
                boot.ClearSent();
                boot.Click("CompoundPanel/StackPanel/Compound/Btn", compound);
                GameBoot.Frames(5);
                Assert.Empty(boot.Sent());
            }
        }

        // The label at this index of each item of a list.
        static List<string> Labels(GameObject list, int index)
        {
            List<string> texts = new List<string>();
            foreach (Transform item in list.transform)
            {
                UILabel[] labels = item.GetComponentsInChildren<UILabel>();
                if (labels.Length > index) texts.Add(labels[index].text);
            }
            return texts;
        }
    

        // Job "Enchant and split": UIArmor's Enchant tab (UIArmorEnchantTab) on the worn piece (the iron sword, put on first)
        // lists the bag's scroll; a click on it shows what the piece would get (strength +12) and the cost; Enchant sends
        // TripleRequestE and the server's #25/#48/#39 make it the piece's enchant, the piece stays the iron sword, and the
        // scroll leaves the list.
        [Fact]
        public void EnchantAPieceWithAScroll()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                // A strength scroll in the bag: the enchant (#48: its bag place, scroll, attributes), then the bag (#25).
                boot.Receive(48, "{weight: 1, parcels: [{slotCount: 2000001, bag: {itemId: 149001, entries: [{attrType: 0, value: 12}]}}]}");
                boot.Receive(25, "{level: 12, nodes: [{itemId: 2000001, count: 1}]}");
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.Click("ArmorPanel/ArmorTab/ArmorBag/Items/StackPanel", armor);
                GameBoot.Frames(1);
                boot.Click("ArmorPanel/ArmorTab/StackPanel/PutOn/Btn", armor);
                Assert.True(GameBoot.RunUntil(() => Sprite("ArmorPanel/ArmorTab/Slots/Armor1/Btn", armor) == "equip_150003", 60));
                boot.Click("ArmorPanel/StackPanel/TabEnchant/ToggleBtn", armor);
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("ArmorEnchant.ArmorEnchantTab");
                Assert.Empty(Labels(GameBoot.Find("EnchantPanel/EnchantAttributes/Items", tab), 1));
                boot.Click("EnchantPanel/Scrolls/Items/StackPanel", tab);
                GameBoot.Frames(1);
                Assert.Equal(new[] { "+12" }, Labels(GameBoot.Find("EnchantPanel/EnchantedAttributes/Items", tab), 1));
                Assert.EndsWith(":20", GameBoot.Text("EnchantNeed", tab));

                boot.ClearSent();
                boot.Click("EnchantPanel/Actions/Enchant/Btn", tab);
                Assert.Equal("TripleRequestE first=0 second=1000003 third=2000001", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Labels(GameBoot.Find("EnchantPanel/EnchantAttributes/Items", tab), 1).Count == 1, 60));
                Assert.Equal(new[] { "+12" }, Labels(GameBoot.Find("EnchantPanel/EnchantAttributes/Items", tab), 1));
                Assert.Equal("equip_150003", Sprite("EnchantIcon", tab));
                Assert.Empty(Sprites(GameBoot.Find("EnchantPanel/Scrolls/Items", tab)));
            }
        }
    

        // Job "Enchant" from the bag: on the Scroll tab the strength scroll's Enchant (Btn1) opens UIArmor on its Enchant tab
        // (UIArmorEnchantTab) with the scroll listed; chosen and enchanted (TripleRequestE), the server's reply makes it the
        // worn piece's enchant.
        [Fact]
        public void EnchantFromAScrollInTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                boot.Receive(48, "{weight: 1, parcels: [{slotCount: 2000001, bag: {itemId: 149001, entries: [{attrType: 0, value: 12}]}}]}");
                boot.Receive(25, "{level: 12, nodes: [{itemId: 2000001, count: 1}]}");
                Ui.BaseWindow bag = Dock(boot, "Bag", "Bag.Views.BagWindow");
                boot.Click("BagPanel/StackPanel/Scroll/ToggleBtn", bag);
                GameObject scroll = null;
                foreach (Transform cell in GameBoot.Find("BagPanel/Grid/Items", bag).transform)
                    if (cell.GetComponentInChildren<UISprite>() != null && cell.GetComponentInChildren<UISprite>().spriteName == "item_149001") scroll = cell.gameObject;
                Assert.True(scroll != null, "no scroll in " + string.Join(", ", Sprites(GameBoot.Find("BagPanel/Grid/Items", bag))));
                UICamera.Notify(scroll, "OnClick", null);
                GameBoot.Frames(1);
                boot.Click("BagPanel/Details/Btn1/Btn", bag);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("ArmorEnchant.ArmorEnchantTab") != null, 60), "the enchant tab did not open");
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("ArmorEnchant.ArmorEnchantTab");
                Assert.Equal(new[] { "item_149001" }, Sprites(GameBoot.Find("EnchantPanel/Scrolls/Items", tab)));
                boot.Click("EnchantPanel/Scrolls/Items/StackPanel", tab);
                GameBoot.Frames(1);
                boot.ClearSent();
                boot.Click("EnchantPanel/Actions/Enchant/Btn", tab);
                Assert.Equal("TripleRequestE first=0 second=1000001 third=2000001", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Labels(GameBoot.Find("EnchantPanel/EnchantAttributes/Items", tab), 1).Count == 1, 60));
                Assert.Equal(new[] { "+12" }, Labels(GameBoot.Find("EnchantPanel/EnchantAttributes/Items", tab), 1));
            }
        }

        // The Enchant tab on the worn bronze sword (slot 1); the server takes it off (#40: slot 1 empty) and gives it back to the
        // bag (#25): the tab's refresh selects the first slot, now empty, and shows no piece.
        [Fact]
        public void TheEnchantTabShowsNoPieceOnceTheSelectedOneIsTakenOff()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.Click("ArmorPanel/StackPanel/TabEnchant/ToggleBtn", armor);
                GameBoot.Frames(2);
                Ui.BaseWindow tab = GameBoot.Open("ArmorEnchant.ArmorEnchantTab");
                Assert.NotNull(GameBoot.Find("WeaponName", tab, false));
                boot.Receive(40, "{revision: 0, items: [{version: 0, entries: [{slot: 1, equipIndex: 0}]}]}");
                boot.Receive(25, "{level: 12, nodes: [{itemId: 1000001, count: 1}]}");
                Assert.Null(GameBoot.Find("WeaponName", tab, false));
            }
        }

        // Take off: the worn slot is selected when the window opens; TakeOff sends QuadRequest with 0, the server's #25/#40
        // put the bronze sword back in the bag and empty slot 1 (the window selects a bag piece: PutOn). An empty cell of the bag grid is not selectable: a click
        // on it leaves TakeOff (not PutOn) shown.
        [Fact]
        public void TakeOffAPieceAndEmptyCellsAreNotSelected()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                GameObject grid = GameBoot.Find("ArmorPanel/ArmorTab/ArmorBag/Items", armor);
                UICamera.Notify(grid.transform.GetChild(5).gameObject, "OnClick", null);
                GameBoot.Frames(1);
                Assert.Null(GameBoot.Find("ArmorPanel/ArmorTab/StackPanel/PutOn/Btn", armor, false));

                boot.ClearSent();
                boot.Click("ArmorPanel/ArmorTab/StackPanel/TakeOff/Btn", armor);
                Assert.Equal("QuadRequest first=0 second=0 third=1000001 fourth=0", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Sprites(grid).Count == 3, 60));
                List<string> pieces = Sprites(grid);
                pieces.Sort();
                Assert.Equal(new[] { "equip_150001", "equip_150002", "equip_150003" }, pieces);
                Assert.NotNull(GameBoot.Find("ArmorPanel/ArmorTab/StackPanel/PutOn/Btn", armor, false));
            }
        }
    

        // "Can put on" for a partner: 青鸾 (weapon type 1) cannot wield the iron sword, whose cell becomes an empty one; choosing
        // 玄武 then refreshes the bag without a further empty cell for the same sword: the grid keeps its 24 cells.
        [Fact]
        public void CanPutOnEmptiesOneCellForAPieceThePartnerCannotWield()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                Transform characters = GameBoot.Find("ArmorPanel/Characters/Items", armor).transform;
                GameObject grid = GameBoot.Find("ArmorPanel/ArmorTab/ArmorBag/Items", armor);
                Assert.EndsWith("青鸾", characters.GetChild(1).GetComponentInChildren<UILabel>().text);
                UICamera.Notify(characters.GetChild(1).gameObject, "OnClick", null);
                GameBoot.Frames(2);
                boot.Click("ArmorPanel/ArmorTab/StackPanel/CanPutOn/Btn", armor);
                GameBoot.Frames(2);
                Assert.Equal(new[] { "equip_150002" }, Sprites(grid));
                Assert.Equal(24, grid.transform.childCount);
                UICamera.Notify(characters.GetChild(2).gameObject, "OnClick", null);
                GameBoot.Frames(2);
                Assert.Equal(new[] { "equip_150002" }, Sprites(grid));
                Assert.Equal(24, grid.transform.childCount);
            }
        }
    

        // Job "Equipment tooltip, show in chat": UIArmor's Show sends the selected piece to chat as a link (StateIdNameRequest,
        // channel 3, its YAML: type equip, bag place, item); the piece's info that a click on such a link brings (#153)
        // opens UIEquipTip with the piece's name, limits and attributes.
        [Fact]
        public void ShowAPieceInChatAndItsTip()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                boot.ClearSent();
                boot.Click("ArmorPanel/ArmorTab/StackPanel/Show/Btn", armor);
                string link = Request(boot);
                Assert.StartsWith("StateIdNameRequest ", link);
                Assert.Contains("{\"type\": \"equip\", \"equipIndex\": \"1000001\", \"text\": \"青铜剑\", \"itemId\": \"150001\"}", link);
                Assert.EndsWith(" itemId=3", link);

                boot.Receive(153, "{offerId: 10001, itemId: 150003, item: {itemId: 149001, entries: [{attrType: 0, value: 12}]}}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("EquipTipView.EquipTipPanel") != null, 30));
                Ui.BaseWindow tip = GameBoot.Open("EquipTipView.EquipTipPanel");
                GameBoot.Frames(1);
                Assert.Equal("[28d800]铁剑", GameBoot.Text("EquipTipPanel/WeaponName", tip));
                Assert.Equal("equip_150003", Sprite("EquipTipPanel/CurIcon", tip));
            }
        }
    

        // The tip compared with the worn piece: the Armor window's Show links the worn bronze sword in chat (the server
        // echoes the line, #146); a tap on the link in UIChatRoom asks for it (StatePairRequestC: its place, the sender) and
        // its info (#153) opens UIEquipTip with the piece the Armor window shows: the same name, icon and attribute rows.
        [Fact]
        public void TheTipOfTheWornPiecesLinkShowsThatPiece()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = Dock(boot, "Armor", "ArmorCompound.ArmorCompoundPanel");
                string name = GameBoot.Text("ArmorPanel/ArmorTab/Details/WeaponName", armor);
                List<string> attributes = Labels(GameBoot.Find("ArmorPanel/ArmorTab/Details/Attributes/Items", armor), 1);
                boot.Click("ArmorPanel/ArmorTab/StackPanel/Show/Btn", armor);
                GameBoot.Frames(5);
                boot.Click("StackPanel/Chat/OpenChatRoom/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Chat3.ChatPanel") != null, 30));
                System.Func<UILabel> linkLabel = () => System.Array.Find(GameBoot.Find("ChatItemsControl", GameBoot.Open("Chat3.ChatPanel")).GetComponentsInChildren<UILabel>(), l => l.text.Contains("[u]"));
                Assert.True(GameBoot.RunUntil(() => linkLabel() != null, 60), "the echoed line has no link");
                GameObject link = linkLabel().gameObject;
                boot.ClearSent();
                // A tap's release on the link (where NGUI sends it): HyperLinkTouch raises the label's Click.
                UICamera.Notify(link, "OnPress", false);
                Assert.Equal("StatePairRequestC stateId=0 first=1000001 second=10001", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("EquipTipView.EquipTipPanel") != null, 60));
                Ui.BaseWindow tip = GameBoot.Open("EquipTipView.EquipTipPanel");
                GameBoot.Frames(1);
                Assert.Equal("[28d800]青铜剑", name);
                Assert.NotEmpty(attributes);
                Assert.Equal(name, GameBoot.Text("EquipTipPanel/WeaponName", tip));
                Assert.Equal("equip_150001", Sprite("EquipTipPanel/CurIcon", tip));
                Assert.Equal(attributes, Labels(GameBoot.Find("EquipTipPanel/Attributes/Items", tip), 1).GetRange(0, attributes.Count));
            }
        }

        // The bag's other actions: on the Cost tab the chest's Open sends PairRequestO (id, count) and the server's #25 takes
        // it out; a piece's Equip opens UIArmor with that piece selected (PutOn shown) and closes the bag.
        [Fact]
        public void OpenAChestAndEquipAPieceFromTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow bag = Dock(boot, "Bag", "Bag.Views.BagWindow");
                boot.Click("BagPanel/StackPanel/Cost/ToggleBtn", bag);
                boot.Click("BagPanel/Grid/Items/StackPanel", bag);
                GameBoot.Frames(1);
                boot.ClearSent();
                boot.Click("BagPanel/Details/Btn1/Btn", bag);
                Assert.Equal("PairRequestO first=20001 second=2", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Sprites(GameBoot.Find("BagPanel/Grid/Items", bag)).Count == 0, 60));

                boot.Click("BagPanel/StackPanel/Equip/ToggleBtn", bag);
                boot.Click("BagPanel/Grid/Items/StackPanel", bag);
                GameBoot.Frames(1);
                boot.Click("BagPanel/Details/Btn1/Btn", bag);
                GameBoot.Frames(2);
                Assert.Null(GameBoot.Open("Bag.Views.BagWindow"));
                Ui.BaseWindow armor = GameBoot.Open("ArmorCompound.ArmorCompoundPanel");
                Assert.NotNull(GameBoot.Find("ArmorPanel/ArmorTab/StackPanel/PutOn/Btn", armor, false));
            }
        }
    

        // A skill upgraded to its advance level (SkillConfig speed 5: heavy strike, 3 to 5 by two upgrades) offers Advance
        // instead of Upgrade: the click asks first, OK sends TripleRequest25 (logged TypedTripleRequest25) and the server's
        // #35 shows it advanced.
        [Fact]
        public void ASkillUpgradedToItsAdvanceLevelAdvancesAfterAsking()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow skill = Dock(boot, "Skill", "SkillPanels.SkillPanel2");
                foreach (string level in new[] { "[ff8400]LV4", "[ff8400]LV5" })
                {
                    boot.Click("SkillPanel/Details/Upgrade/Btn", skill);
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Text("CurSkillLevel", skill) == level, 60), "not " + level);
                }
                Assert.EndsWith("btn-jinjie", GameBoot.Text("SkillPanel/Details/Upgrade/text", skill));
                Assert.EndsWith("jineng-weijinjie", GameBoot.Text("SkillPanel/Details/Label", skill));

                boot.ClearSent();
                boot.Click("SkillPanel/Details/Upgrade/Btn", skill);
                GameBoot.Frames(2);
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("TypedTripleRequest25 stateId=0 index=0 type=15011", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("SkillPanel/Details/Label", skill).EndsWith("jineng-yijinjie"), 60));
            }
        }

        // An enchant update (#48, weight 0, not the full list) for the first of two enchants replaces it in place and adds
        // nothing, so the list keeps one entry for each bag place.
        [Fact]
        public void AnEnchantUpdateReplacesAnEarlierEntryOnly()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(48, "{weight: 1, parcels: [{slotCount: 2000001, bag: {itemId: 149001, entries: [{attrType: 0, value: 12}]}},"
                    + " {slotCount: 2000002, bag: {itemId: 149001, entries: [{attrType: 0, value: 12}]}}]}");
                boot.Receive(48, "{weight: 0, parcels: [{slotCount: 2000001, bag: {itemId: 149001, entries: [{attrType: 0, value: 15}]}}]}");
                List<App.Inventory.Containers.ItemContainer> enchants = GameBoot.Globals.GetLocalPlayerState().EnchantList;
                Assert.Equal(new[] { 2000001, 2000002 }, enchants.ConvertAll(enchant => enchant.GetSlotCount()));
                Assert.Equal(15, enchants[0].GetBag().GetEntries()[0].value);
            }
        }

        // The compound's result box with the weapon slot enhanced to +2 (#41; EquipSlotLvConfig: rate 4%, flat 1%): the iron
        // sword's second attribute (dexterity 60) shows its own bonus, (int)(60 × 0.04 + 0.01) = 2, not the first's (35: 1).
        [Fact]
        public void TheCompoundBoxShowsTheSecondAttributesOwnBonus()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                boot.Receive(41, "{region: 0, lines: [{min: 1, max: 2}], status: 0, priority: 0, code: 1}");
                Ui.BaseWindow compound = OpenRecipe(boot);
                boot.Click("CompoundPanel/StackPanel/Compound/Btn", compound);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("CompoundBoxes.CompoundBoxWindow") != null, 60));
                Transform right = GameBoot.Find("RightName", GameBoot.Open("CompoundBoxes.CompoundBoxWindow")).transform.parent;
                Assert.EndsWith("EXTATTR_STR:[28d800]35[28d800] (+1)", right.GetChild(2).GetComponent<UILabel>().text);
                Assert.EndsWith("EXTATTR_DEX:[28d800]60[28d800] (+2)", right.GetChild(3).GetComponent<UILabel>().text);
            }
        }
    }
}
