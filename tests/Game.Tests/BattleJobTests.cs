using System.Collections.Generic;
using System.Linq;
using Game.Squads;
using Messages2;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Jobs of section C (battles), driven on the booted program.</summary>
    [Collection("engine")]
    public class BattleJobTests
    {
        private readonly ITestOutputHelper output;
        public BattleJobTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>A server packet as bytes written by the game's own writer, decoded by agd.GameMessage.xlb and handed to NetManager.</summary>
        static void Feed(int type, global::MessageBase body)
        {
            byte[] bytes = new agd.GameMessage(type, body).xlc();
            agd.GameMessage decoded = agd.GameMessage.xlb((agd.GameMessage.PacketTypeS2C)type, bytes, 0, 1);
            GameBoot.Receive(type, decoded.xkx);
        }

        static Squad Fighter(int id, int side, int pos, int monster, int hp, int speed, int real, int normal, int skill = 0, int energy = 0, int maxEnergy = 600)
        {
            var squad = new Squad();
            var header = new Actor2();
            header.SetSlot(id);
            header.SetFaction(Actor2.Role.MONSTER);
            header.SetHealth(side);
            header.SetAttack(pos);
            header.SetInitiative(hp);
            header.SetDefense(hp);
            header.Level = 1;
            header.energy = energy;
            header.SetCooldown(maxEnergy);
            header.SetAccuracy(normal);
            header.SetStamina(skill);
            header.SetBonus(monster);
            squad.SetHeader(header);
            var stats = new List<int>(new int[32]);
            stats[0] = hp;
            stats[19] = 10000;
            stats[27] = real;
            stats[28] = speed;
            squad.SetUnitIds(stats);
            squad.SetOrderIds(new List<int>(new int[32]));
            return squad;
        }

        [Fact]
        public void Explore()
        {
            using (new GameBoot())
            {
                var battle = new Batches.Batch2();
                battle.AddRecord(Fighter(1, 1, 2, 110002, 1000, 5, 400, 15001, 15002));
                battle.AddRecord(Fighter(2, 1, 1, 110002, 1000, 4, 300, 15001));
                battle.AddRecord(Fighter(3, 2, 2, 110001, 900, 3, 100, 15191));
                battle.AddRecord(Fighter(4, 2, 3, 110001, 800, 2, 100, 15191));
                battle.SetChecksum(42);
                global::Progress.IndexedPayload start = new global::Progress.IndexedPayload();
                start.SetPayload(battle);
                start.SetAmount(1);
                Feed(50, start);
                for (int i = 0; i < 200; i++)
                {
                    for (int f = 0; f < 10; f++) PlayerLoop.RunFrame(1f / 30f);
                    output.WriteLine(i + " battle=" + (GameBoot.Open("BattleUi.BattleRoundPanel") != null) + " win=" + (GameBoot.Open("BattleUi2.BattleWinView") != null));
                }
            }
        }
    }
}
