using System;
using System.Collections.Generic;
using Game.Battle.Fighters;

namespace Battle3
{
    /// <summary>
    /// A battle computed on the client between two sides of fighters (the left side attacks).
    /// It holds the fighters and the positions the player picks, finds fighters by place for the
    /// observers that fill in their stats, and reports to the observer it was started with.
    /// RunBattle would compute the skill actions round by round; the battle rules (turn order,
    /// skill choice, damage) are not part of this code, so it fails when enumerated.
    /// </summary>
    public class BattleSimulator
    {
        public static Action<object> OnCreated;
        public static Action<object> OnFinalized;
        public static Action<object> DebugHandler;
        public static Action<object> WarningHandler;

        private FighterScheduler left;
        private FighterScheduler right;
        private int seed;
        private BattleObserver observer;
        private Queue<int> pendingPositions = new Queue<int>();

        /// <summary>Whether the player's side picks its actions itself.</summary>
        public bool Auto;

        /// <summary>Writes a simulator message through DebugHandler, when one is set.</summary>
        public static Action<object> Log
        {
            get { return WriteDebug; }
        }

        /// <summary>The same message writer as Log.</summary>
        public static Action<object> asbr
        {
            get { return WriteDebug; }
        }

        private static void WriteDebug(object message)
        {
            if (DebugHandler != null)
            {
                DebugHandler(message);
            }
        }

        private BattleSimulator(FighterScheduler left, FighterScheduler right, int seed, BattleObserver observer)
        {
            this.left = left;
            this.right = right;
            this.seed = seed;
            this.observer = observer;
        }

        /// <summary>Creates the simulator of a battle against the computer and lets the observer set it up.</summary>
        public static BattleSimulator StartPve(FighterScheduler left, FighterScheduler right, int seed, BattleObserver observer)
        {
            BattleSimulator simulator = new BattleSimulator(left, right, seed, observer);
            if (OnCreated != null)
            {
                OnCreated(simulator);
            }
            if (observer != null)
            {
                observer.OnLog(simulator);
            }
            return simulator;
        }

        public List<Fighter> GetTeamAMembers()
        {
            return left.GetFighters();
        }

        public List<Fighter> GetTeamBMembers()
        {
            return right.GetFighters();
        }

        /// <summary>The fighter of a side at a position with a position type; null if none.</summary>
        public Fighter FindActorByPositionAndType(int side, int position, int positionType)
        {
            foreach (Fighter fighter in Side(side).GetFighters())
            {
                if (fighter.GetAttack() == position && fighter.GetDefense() == positionType)
                {
                    return fighter;
                }
            }
            return null;
        }

        /// <summary>The fighter in front of a side's formation: its summoner.</summary>
        public Fighter GetFrontActor(int side)
        {
            return Side(side).GetSummoner();
        }

        /// <summary>The fighter a side keeps for a slot (by its round count).</summary>
        public Fighter GetActorAtSlot(int side, int slot)
        {
            return Side(side).FindKeyedFighter(slot);
        }

        /// <summary>Queues a position the player picked, for the next action of the player's side.</summary>
        public void EnqueueAction(int position)
        {
            pendingPositions.Enqueue(position);
        }

        public IEnumerable<SkillAction> RunBattle()
        {
            if (observer != null)
            {
                observer.OnReset();
            }
            throw new NotSupportedException("the local battle rules are not part of this code");
#pragma warning disable 162
            yield break;
#pragma warning restore 162
        }

        private FighterScheduler Side(int side)
        {
            return side == (int)x.Game.BattleField.Side.Attacker ? left : right;
        }
    }
}
