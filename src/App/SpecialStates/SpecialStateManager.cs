/*
 * Drives the visual effects for an actor's battle states, such as petrify, freeze, stun and dying.
 * ApplyState resolves a state's effect data from the actor's model config, or from a default
 * config for the actor's size, and stores it per state id. It then calls RefreshState, which plays
 * the one-shot start effect and shows the looping state effect. Only one looping effect is
 * tracked, in ActiveEffect. Applying a state whose loop has a prefab makes that state current and
 * may stop the active loop first.
 */
using System.Collections.Generic;
using x.Game;
using x.Game.MonoBehavior;
using UnityEngine;
using App;
using App.Effects;
using App.Effects.Handles;
using App.StateEffects;
using App.StateEffectBases;
using Actor;
using UnitEffectContexts;

namespace App.SpecialStates
{
    class SpecialStateManager : AbstractModels.ModelBase
    {
        /// <summary>
        /// Pairs a state's config data with an info record; the constructor creates Info so callers
        /// can set StateId at once.
        /// </summary>
        public class StateEffectEntry : StateEffectBase
        {
			public SpecialStateData StateData;
			public StateEffectInfo Info;
			public StateEffectEntry()
			{
				Info = new StateEffectInfo();
			}
		}

		private ActorController actor; 

		/// <summary>
		/// Holds one entry per state id; SetEntry overwrites an existing id instead of adding a
		/// second.
		/// </summary>
		private Dictionary<int, StateEffectEntry> entries;

        /// <summary>
        /// The single kept looping effect; each ShowStateEffect call with keep set replaces this
        /// reference.
        /// </summary>
        public EffectHandle ActiveEffect;

		/// <summary>
		/// Both ids start at 0 and change only when a state with a looping prefab is applied;
		/// previousStateId is the state that was current before it.
		/// </summary>
		private int currentStateId;
		private int previousStateId;
		/// <summary>
		/// Kept looping effects, stopped together by ClearSpawnedEffects; StopActiveEffect removes
		/// only its own.
		/// </summary>
		private List<EffectHandle> spawnedEffects = new List<EffectHandle>();
		public SpecialStateManager(ActorController owner)
        {
			actor = owner;
            entries = new Dictionary<int, StateEffectEntry>();           
        }

		public void Reset()
		{

		}

		public void ClearSpawnedEffects()
		{
			foreach (var item in spawnedEffects)
			{
				item.Stop();
			}
			spawnedEffects.Clear();
		}
        public void SetEntry(int stateId, StateEffectEntry entry)
        {
			if (entries.ContainsKey(stateId))
			{
				entries[stateId] = entry;
			}
			else
			{
				entries.Add(stateId, entry);
			}
        }
        public void ApplyState(int stateId)
		{
            // The int is cast to BattleActorState. States without a case in GetStateEffectData
            // give null and are skipped by the bool check.
            var stateData = GetStateEffectData((BattleActorState)stateId);
            if (stateData)
            {
                StateEffectEntry dat = new StateEffectEntry();
				dat.Info.StateId = stateId;
                dat.StateData = stateData;
                SetEntry(stateId, dat);

                // Example: applying FROZEN while PETRIFY is current sets previous to PETRIFY and
                // current to FROZEN, so RefreshState stops the petrify loop before showing the
                // frozen one.
                bool flag1 = false;
                if (stateData.m_stateEffect.data.m_effectPrefab != null)
				{
					previousStateId = currentStateId;
					currentStateId = stateId;
					flag1 = true;
				}
				RefreshState(stateId, flag1);
			}
        }
        public void RefreshState(int stateId, bool stopPrevious)
        {
			StateEffectEntry dat = null;
			// The active loop is stopped only while the previous state still has an entry; if that
			// state was removed, ActiveEffect is not stopped here.
			if (stopPrevious)
			{
				entries.TryGetValue(previousStateId, out dat);
				if (dat != null)
				{
					StopActiveEffect();
				}
			}

			dat = null;
			entries.TryGetValue(stateId, out dat);
			// The start effect plays even when the state has no looping prefab; in that case
			// ShowStateEffect spawns nothing.
			if (dat != null)
			{
				PlayEffect(dat.StateData.m_stateStartEffect);

				ShowStateEffect(dat.StateData.m_stateEffect, true);
			}
		}

        /// <summary>
        /// Does not reset the state ids, and kept effects other than ActiveEffect stay in
        /// spawnedEffects.
        /// </summary>
        public void ClearAll()
		{
			StopActiveEffect();
			entries.Clear();
        }

        public void RemoveState(int stateId)
        {
			StateEffectEntry dat = null;
			entries.TryGetValue(stateId, out dat);
			if (dat != null)
			{
				// Only removing the current state stops the active loop and plays its end effect.
				if (stateId == currentStateId)
				{
					StopActiveEffect();
					PlayEffect(dat.StateData.m_stateEndEffect);
				}
			}
			
			// The entry is dropped whether or not it was current; currentStateId keeps its value.
			entries.Remove(stateId);
        }

        public void StopActiveEffect()
        {
			if (ActiveEffect != null)
            {
				ActiveEffect.Stop();
				spawnedEffects.Remove(ActiveEffect);
				ActiveEffect = null;
            }
        }

        /// <summary>
        /// Plays a one-shot effect with a lifetime from m_effectDuration. The returned handle is
        /// not kept, so nothing here can stop it early.
        /// </summary>
        public void PlayEffect(SpecialStateEffectData effect)
        {
			if (effect.data.m_effectPrefab != null)
			{
				EffectSpawnInfo arg = new EffectSpawnInfo();
				arg.parent = ResolveSpawnPoint(effect.data.m_effectSpawnPoint, effect.data.m_customSpawnPoint);
				arg.followParent = effect.data.m_bind;
				arg.lifetime = effect.data.m_effectDuration;
				arg.localOffset = effect.data.m_localOffset;
				arg.worldOffset = effect.data.m_worldOffset;
				arg.prefab = effect.data.m_effectPrefab;
				arg.rotation = Quaternion.identity;
				arg.layer = Layers.BattleEffect;
				GameGlobals.Instance().GetEffectManager().SpawnEffect(arg);
			}
        }

        /// <summary>
        /// Spawns the looping effect with no lifetime and a context carrying the effect data and
        /// this actor; with keep false nothing is spawned.
        /// </summary>
        public void ShowStateEffect(SpecialStateEffectData effect, bool keep)
        {
			if (effect.data.m_effectPrefab != null)
			{
				EffectSpawnInfo arg = new EffectSpawnInfo();
				arg.parent = ResolveSpawnPoint(effect.data.m_effectSpawnPoint, effect.data.m_customSpawnPoint);
				arg.followParent = effect.data.m_bind;
				arg.localOffset = effect.data.m_localOffset;
				arg.worldOffset = effect.data.m_worldOffset;
				arg.prefab = effect.data.m_effectPrefab;
				arg.rotation = Quaternion.identity;
				arg.layer = Layers.BattleEffect;
				arg.context = new UnitEffectContext() { effectData = effect.data, m_unit = actor};
				if (keep)
				{
					ActiveEffect = GameGlobals.Instance().GetEffectManager().SpawnEffect(arg);
					spawnedEffects.Add(ActiveEffect);
				}
			}
        }

        /// <summary>
        /// SelfActor gives the actor's transform. SelfCustom gives the named socket's transform, or
        /// the actor's transform when the socket is missing. TargetActor and any other point give
        /// null.
        /// </summary>
        public Transform ResolveSpawnPoint(EffectSpawnPoint spawnPoint, string customPoint)
        {
			if (spawnPoint == EffectSpawnPoint.SelfActor)
			{
				return actor.GetTransform();
			}
			else if (spawnPoint == EffectSpawnPoint.TargetActor)
			{
				return null;
			}
			else if (spawnPoint == EffectSpawnPoint.SelfCustom)
			{
				GameObject obj1 = actor.FindSocket(customPoint);
				if (obj1 == null)
				{
					return actor.GetTransform();
				}
				else
				{
					return obj1.transform;
				}
			}
			return null;
		}
        
		/// <summary>
		/// Loads the default config by appending the size's enum name to Comm/DefaultActor_, and
		/// does so on every call.
		/// </summary>
		public static ActorConfig GetDefaultActorConfig(ActorSize size)
        {
            return GameGlobals.Instance().GetResourceManager().Load<ActorConfig>("Comm/DefaultActor_" + size.ToString());
        }

        /// <summary>
        /// Each of the nine handled states returns the model config's own effect data, or the same
        /// field from the size default when that is null; any other state returns null.
        /// </summary>
        public SpecialStateData GetStateEffectData(BattleActorState actorState)
        {
            BattleActorState state = actorState;
            switch (state)
            {
                case BattleActorState.PETRIFY:
                    if (actor.GetModelConfig().m_petrificationEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_petrificationEffect;
                    }
                    return actor.GetModelConfig().m_petrificationEffect;
                case BattleActorState.FROZEN:
                    if (actor.GetModelConfig().m_freezeEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_freezeEffect;
                    }
                    return actor.GetModelConfig().m_freezeEffect;
                case BattleActorState.DAZE:
                    if (actor.GetModelConfig().m_stunEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_stunEffect;
                    }
                    return actor.GetModelConfig().m_stunEffect;
                case BattleActorState.CONFUSION:
                    if (actor.GetModelConfig().m_confusionEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_confusionEffect;
                    }
                    return actor.GetModelConfig().m_confusionEffect;
                case BattleActorState.SLEEP:
                    if (actor.GetModelConfig().m_sleepEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_sleepEffect;
                    }
                    return actor.GetModelConfig().m_sleepEffect;
                case BattleActorState.SLIENCE:
                    if (actor.GetModelConfig().m_silenceEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_silenceEffect;
                    }
                    return actor.GetModelConfig().m_silenceEffect;
                case BattleActorState.Die:
                    if (actor.GetModelConfig().m_dyingEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_dyingEffect;
                    }
                    return actor.GetModelConfig().m_dyingEffect;
                case BattleActorState.FreezeDie:
                    if (actor.GetModelConfig().m_freezeDieEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_freezeDieEffect;
                    }
                    return actor.GetModelConfig().m_freezeDieEffect;
                case BattleActorState.PetrifyDie:
                    if (actor.GetModelConfig().m_petrifyDieEffect == null)
                    {
                        return GetDefaultActorConfig(actor.GetModelConfig().ActorSize).m_petrifyDieEffect;
                    }
                    return actor.GetModelConfig().m_petrifyDieEffect;
            }
            return null;
        }
    }
}
