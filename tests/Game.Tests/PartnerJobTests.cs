using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class PartnerJobTests
    {
        static age.SocketClient Socket()
        {
            return (age.SocketClient)typeof(App.Net.NetManager)
                .GetField("socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameBoot.Globals.GetNetManager());
        }

        static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.RunFrame(1f / 30f); }

        [Fact]
        public void Scratch()
        {
            using (new GameBoot())
            {
                Game.Player2.Player3 detail = new Game.Player2.Player3();
                detail.name = "hero"; detail.job = 1; detail.lv = 10; detail.uid = 10001; detail.exp = 5;
                App.Items8.ItemRecord info = new App.Items8.ItemRecord();
                info.SetDetail(detail);
                GameBoot.Receive(16, info);
                App.Catalog2.Catalog3 partners = new App.Catalog2.Catalog3();
                partners.SetChannel(1);
                foreach (int id in new[] { 101, 102 })
                {
                    App.Player.Profile.PlayerProfile2 p = new App.Player.Profile.PlayerProfile2();
                    p.partnerId = id; p.SetCurrency(1); p.SetLevel(id - 100);
                    partners.AddEntry(p);
                }
                GameBoot.Receive(81, partners);
                Socket().OutgoingPackets.Clear();
                GameBoot.Globals.GetGuiManager().OpenPlayer();
                Frames(5);
                foreach (var p in Socket().OutgoingPackets) Console.WriteLine("sent " + (agd.GameMessage.PacketTypeC2S)p.xku);
                App.Catalogs.Catalog3 combat = new App.Catalogs.Catalog3();
                combat.AddProduct(new App.Ranges2.Range2 { Start = 1, End = 1234 });
                GameBoot.Receive(139, combat);
                Frames(5);
                Ui.BaseWindow tab = (Ui.BaseWindow)GameBoot.Open("App.Partners.Ui.PartnerTab");
                Assert.NotNull(tab);
                foreach (var l in tab.GameObject.GetComponentsInChildren<UILabel>(true)) Console.WriteLine("label " + l.name + " = " + l.text);
            }
        }
    }
}
