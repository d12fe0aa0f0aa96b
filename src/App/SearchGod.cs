using System.Collections.Generic;
using ArmyEvents;
using Game.Enhancements;
using App.Events;
using App.Teams;

namespace App
{
    /// <summary>
    /// The player's gods (immortals), kept from the server's god list and skill-round order. The
    /// god panel reads the list and the rounds, and the one-shot flags tell it which effect to
    /// play after a change; it clears each flag once the effect has played.
    /// </summary>
    public class SearchGod
    {
        /// <summary>The owned gods: stage is the god's id, then its level and star.</summary>
        public List<Enhancement> OwnedGods = new List<Enhancement>();
        /// <summary>The skill rounds in order, one god each.</summary>
        public List<PartyRoster> SkillRounds = new List<PartyRoster>();
        /// <summary>Ids of the gods that joined with the last list.</summary>
        public List<int> JoinedGodIds = new List<int>();
        /// <summary>A god joined: the panel rebuilds its list.</summary>
        public bool GodJoined;
        /// <summary>An owned god's star rose.</summary>
        public bool StarRose;
        /// <summary>An owned god's level rose.</summary>
        public bool LevelRose;
        /// <summary>A god joined, so another skill round opened.</summary>
        public bool RoundOpened;
        /// <summary>The number of active passive skills, as the god panel last counted it.</summary>
        public int ActivePassiveCount;

        private App.Events.EventSubscription listSubscription;
        private App.Events.EventSubscription roundSubscription;

        public List<Enhancement> Enhancements
        {
            get { return OwnedGods; }
        }

        public void Init()
        {
            listSubscription = EventBus.Subscribe(global::Messages.MessageKeys.ImmortalInfo);
            listSubscription.Handler = OnGodList;
            roundSubscription = EventBus.Subscribe(global::Messages.MessageKeys.ChooseImmortalInfo);
            roundSubscription.Handler = OnRoundOrder;
        }

        /// <summary>Called every frame by GameGlobals; the gods change only on server messages.</summary>
        public void Tick()
        {
        }

        /// <summary>The sum of the gods' levels.</summary>
        public int GetTotalGodLevel()
        {
            int total = 0;
            foreach (Enhancement god in OwnedGods)
            {
                total += god.lv;
            }
            return total;
        }

        private void OnGodList(ArmyEvent e)
        {
            App.GodListMessage list = e as App.GodListMessage;
            if (list == null || list.GodList == null)
            {
                return;
            }
            List<Enhancement> gods = list.GodList.GetChildren() ?? new List<Enhancement>();
            List<int> joined = new List<int>();
            foreach (Enhancement god in gods)
            {
                Enhancement before = OwnedGods.Find(delegate(Enhancement old) { return old.GetStage() == god.GetStage(); });
                if (before == null)
                {
                    joined.Add(god.GetStage());
                    continue;
                }
                if (god.GetStar() > before.GetStar())
                {
                    StarRose = true;
                }
                if (god.lv > before.lv)
                {
                    LevelRose = true;
                }
            }
            // The first list after login only fills the model; it plays no effect.
            if (OwnedGods.Count > 0 && joined.Count > 0)
            {
                GodJoined = true;
                RoundOpened = true;
            }
            JoinedGodIds = joined;
            OwnedGods = new List<Enhancement>(gods);
            EventBus.BroadcastEmpty(global::Messages.MessageKeys.ImmortalChange);
        }

        private void OnRoundOrder(ArmyEvent e)
        {
            App.RoundOrderMessage order = e as App.RoundOrderMessage;
            if (order == null || order.RoundOrder == null)
            {
                return;
            }
            List<PartyRoster> rounds = new List<PartyRoster>();
            List<int> ids = order.RoundOrder.GetValues() ?? new List<int>();
            for (int i = 0; i < ids.Count; i++)
            {
                Enhancement god = OwnedGods.Find(delegate(Enhancement owned) { return owned.GetStage() == ids[i]; });
                rounds.Add(god != null ? new PartyRoster(god) : new PartyRoster(ids[i], 0, i, i, 0));
                // The turn (1..5), which the god panel sends when a god is dropped on it (Tag; 0: no turn).
                rounds[i].Tag = i + 1;
            }
            SkillRounds = rounds;
            EventBus.BroadcastEmpty(global::Messages.MessageKeys.ChooseImmortalChange);
        }
    }
}
