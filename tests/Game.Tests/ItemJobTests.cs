using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Area "items": the bag, equipment (put on/take off, enhance), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ItemJobTests
    {
        // The hero's state as the login sends it: the equipment list (#39), wallets, bag and level (#25), what each character wears
        // (#40), the bag's places (#101: VIPConfig's base).
        static void Hero(GameBoot boot)
        {
            boot.Receive(16, "{quantity: 1, detail: {uid: 10001, name: Yun, job: 1, lv: 12, exp: 0, score: 5000}}");
            boot.Receive(39, "{revision: 1, items: [{equipIndex: 1000001, itemId: 150001}, {equipIndex: 1000002, itemId: 150002}, {equipIndex: 1000003, itemId: 150003}]}");
            boot.Receive(25, "{flags: 1, level: 12, frames: [{memberId: 1, value: 5000}, {memberId: 3, value: 300}, {memberId: 4, value: 400}, {memberId: 5, value: 50}],"
                + " nodes: [{itemId: 10001, count: 8}, {itemId: 20001, count: 2}, {itemId: 1000002, count: 1}, {itemId: 1000003, count: 1}]}");
            boot.Receive(40, "{revision: 1, items: [{version: 0, entries: [{slot: 1, equipIndex: 1000001}]}]}");
            boot.Receive(101, "{capacity: 1, bins: []}");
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

        // Job "Put on / take off equipment": UIArmor (dock "Armor": OpenArmor) lists the bag's pieces; a click on the iron
        // sword, then PutOn, sends QuadRequest; the server's #40/#25 put it in slot 1 and the bronze sword back in the bag.
        [Fact]
        public void PutOnAPieceFromTheArmorBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow armor = GameBoot.Globals.GetGuiManager().OpenArmor();
                GameBoot.Frames(2);
                Assert.Equal("equip_150001", Sprite("StackPanel/ArmorTab/Slots/Armor1/Btn", armor));
                Assert.Equal(new[] { "equip_150003", "equip_150002" }, Sprites(GameBoot.Find("StackPanel/ArmorTab/Bag/Items", armor)));

                boot.ClearSent();
                boot.Click("StackPanel/ArmorTab/Bag/Items/StackPanel", armor);
                GameBoot.Frames(1);
                boot.Click("StackPanel/ArmorTab/StackPanel/PutOn/Btn", armor);
                Assert.Equal("QuadRequest first=0 second=0 third=1000003 fourth=1", Assert.Single(boot.Sent()));

                Assert.True(GameBoot.RunUntil(() => Sprite("StackPanel/ArmorTab/Slots/Armor1/Btn", armor) == "equip_150003", 60));
                Assert.Equal(new[] { "equip_150001", "equip_150002" }, Sprites(GameBoot.Find("StackPanel/ArmorTab/Bag/Items", armor)));
            }
        }
    

        // Job "Bag": UIBag (dock "Bag": OpenBag) lists the bag; on the Material tab the iron ore's Sell asks, OK sends
        // StateIdPairRequest; the server's #25 takes it out of the list and the bag count goes down.
        [Fact]
        public void SellAnItemFromTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                Hero(boot);
                Ui.BaseWindow bag = GameBoot.Globals.GetGuiManager().OpenBag();
                GameBoot.Frames(2);
                Assert.Equal(new[] { "item_20001", "equip_150003", "equip_150002", "item_10001" }, Sprites(GameBoot.Find("StackPanel/Grid/Items", bag)));
                Assert.Equal("4/40", GameBoot.Find("BagCount", bag).GetComponent<UILabel>().text);

                boot.Click("StackPanel/StackPanel/Material/ToggleBtn", bag);
                boot.Click("StackPanel/Grid/Items/StackPanel", bag);
                GameBoot.Frames(1);
                Assert.EndsWith("铁矿石", GameBoot.Find("ItemName", bag).GetComponent<UILabel>().text);
                boot.ClearSent();
                boot.Click("StackPanel/Details/Btn2/Btn", bag);
                Assert.Empty(boot.Sent());
                boot.Click("StackPanel/StackPanel/Button/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal("StateIdPairRequest stateId=0 first=10001 second=8", Assert.Single(boot.Sent()));

                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("BagCount", bag).GetComponent<UILabel>().text == "3/40", 60));
                Assert.Empty(Sprites(GameBoot.Find("StackPanel/Grid/Items", bag)));
            }
        }
    }
}
