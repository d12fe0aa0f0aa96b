/*
 * Keeps the buff bar's icon list. The constructor binds one ObservableList as Items, subscribes to
 * BuffChanged and fills the list once. Each BuffChanged event clears the list and adds at most one
 * BuffEntry per id in the dungeon's BattleIds. Each entry is chosen by summing the buff table
 * row's fields into attack, defense and health totals. Dispose drops the subscription.
 */
using System;
using System.Collections;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using global::App.Bindings.Sources;
using ArmyEvents;
using BuffModel;
using global::Dependency;
using Gameplay2;
using Logging;
using Messages;

namespace BuffBarData
{
    class BuffBarData2 : ViewModelBase, IDisposable
    {
        private static readonly BindableProperty Items;

        SubscriptionGroup m_sub;

        /// <summary>
        /// The same list instance stays bound for the view model's lifetime. Refreshes change its
        /// contents rather than replacing it.
        /// </summary>
        ObservableList<BuffEntry> m_items;

        public BuffBarData2()
        {
            m_items = new ObservableList<BuffEntry>();

            m_sub = new SubscriptionGroup();
            m_sub.SubscribeDefault(MessageKeys.BuffChanged, _buf_change);

            // Bound before the first fill, so the entries added by _buf_change go into the list
            // the view already holds.
            SetValue(Items, m_items);

            _buf_change();
        }

        public void Dispose()
        {
            m_sub.UnsubscribeAll();
            m_sub = null;
        }

        /// <summary>
        /// Picks one icon by priority: a non-zero attack total decides first, then defense, then
        /// health, each by its sign. Example: attack 0, defense -3, health 5 gives DefDown, and the
        /// health gain gets no icon. If all three totals are zero, nothing is added and a warning
        /// is logged.
        /// </summary>
        void _add_buff_icon(int id)
        {
            PlayerState item = GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(id).Row;
            int atkUp = item.GetSpells().ToInt() + item.GetBuffs().ToInt()
                        + item.GetMissions().ToInt() + item.GetFriends().ToInt()
                        + item.GetAchievements().ToInt() + item.GetSkills().ToInt()
                        + item.GetLogs().ToInt() + item.GetRewards().ToInt()
                        + item.GetTitles().ToInt() + item.GetMaps().ToInt();
            int defUp = item.GetGuild().ToInt() + item.GetMail().ToInt()
                        + item.GetDebuffs().ToInt() + item.GetShops().ToInt()
                        + item.GetSessions().ToInt() + item.GetRankings().ToInt() + item.GetCosmetics().ToInt() 
                        + item.GetWaypoints().ToInt() + item.GetEmotes().ToInt()
                        + item.GetVehicles().ToInt() + item.GetCompanions().ToInt() + item.GetRelics().ToInt() + item.GetKeys().ToInt();
            int hpUp = item.GetTrades().ToInt();

            if (atkUp > 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.AtkUp));
            }
            else if (atkUp < 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.AtkDown));
            }
            else if (defUp > 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.DefUp));
            }
            else if (defUp < 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.DefDown));
            }
            else if (hpUp > 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.HpUp));
            }
            else if (hpUp < 0)
            {
                m_items.Add(new BuffEntry(BuffEntry.BuffType.HpDown));
            }
            else
            {
                DebugLog.LogWarning("unknown buff type!");
            }
        }

        /// <summary>
        /// The default null argument lets the constructor call this directly, while the
        /// subscription passes the event.
        /// </summary>
        void _buf_change(ArmyEvent a = null)
        {
            // Cleared before the null check, so having no chapter buffs leaves the bar empty. The
            // chapter buffs are the marks of the dungeon's instance info (BattleIds).
            m_items.Clear();

            if (GameGlobals.GetInstance().Dungeon.BattleIds() == null)
            {
                return;
            }

            foreach (int v in GameGlobals.GetInstance().Dungeon.BattleIds())
            {
                _add_buff_icon(v);
            }
        }

        /// <summary>
        /// Items is registered as IEnumerable with a null default, so the bar has nothing until the
        /// constructor sets the list.
        /// </summary>
        static BuffBarData2()
        {
            Items = BindableProperty.Register("Items", typeof(IEnumerable), typeof(BuffBarData2), new PropertyMetadata(null));
        }
    }
}
