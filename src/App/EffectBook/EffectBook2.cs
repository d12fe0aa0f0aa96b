using System.Collections.Generic;
using App.Effects2;
using Game.Battle.Fighters;

namespace App.EffectBook
{
    /// <summary>
    /// A fighter's book of effects in the client battle computation: the effects active on it,
    /// grouped by buff id, and counters kept by key.
    /// </summary>
    public class EffectBook2
    {
        private Fighter owner;
        private Dictionary<int, List<ActiveEffect>> effects = new Dictionary<int, List<ActiveEffect>>();
        private Dictionary<int, int> counts = new Dictionary<int, int>();

        public EffectBook2(Fighter owner)
        {
            this.owner = owner;
        }

        public void AddCount(int key, int value)
        {
            int count;
            counts.TryGetValue(key, out count);
            counts[key] = count + value;
            // A counter back at 0 is dropped, so HasEffect no longer finds it.
            if (counts[key] == 0)
            {
                counts.Remove(key);
            }
        }

        public int GetCount(int key)
        {
            int count;
            counts.TryGetValue(key, out count);
            return count;
        }

        public Dictionary<int, int> GetCounts()
        {
            return counts;
        }

        public Dictionary<int, List<ActiveEffect>> GetEffectsByKey()
        {
            return effects;
        }

        /// <summary>Clears every effect and counter.</summary>
        public void Reset()
        {
            effects.Clear();
            counts.Clear();
        }

        /// <summary>
        /// Puts a buff on the owner from round to endRound. An effect of the same buff from the
        /// same source is replaced; the ids of the buffs replaced are returned.
        /// </summary>
        public List<int> Activate(Fighter source, int endRound, int round, int buffId, int value, bool flagA, bool flagB)
        {
            List<int> replaced = new List<int>();
            List<ActiveEffect> list;
            if (!effects.TryGetValue(buffId, out list))
            {
                list = new List<ActiveEffect>();
                effects.Add(buffId, list);
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Source == source)
                {
                    replaced.Add(list[i].BuffId);
                    list.RemoveAt(i);
                }
            }
            list.Add(new ActiveEffect(source, owner, buffId, value, round, endRound, flagA, flagB));
            return replaced;
        }

        public void Remove(ActiveEffect effect)
        {
            List<ActiveEffect> list;
            if (effect != null && effects.TryGetValue(effect.BuffId, out list))
            {
                list.Remove(effect);
                if (list.Count == 0)
                {
                    effects.Remove(effect.BuffId);
                }
            }
        }
    }
}
