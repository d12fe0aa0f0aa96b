using AbstractModels;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using x.Game;
using x.Game.MonoBehavior;
using Actor;
using App;
using App.Assets;
using App.Effects;
using App.Effects.Handles;

namespace Game.Battle.Buffs;

/// <summary>
/// Tracks the buffs on one actor and their effects; only one persistent effect handle is held at a
/// time.
/// </summary>
class BuffController : ModelBase
{
    public class BuffState : BuffBase
    {
        public BuffData prefab;
        public BuffRecord record = new BuffRecord();
        public BuffType buffType;
    }
    ActorController m_owner;
    Dictionary<int, BuffState> BuffActor;
    public EffectHandle effectHandle;

    public BuffController(ActorController o)
    {
        m_owner = o;
        BuffActor = new Dictionary<int, BuffState>();
        effectHandle = null;
    }

    public void TickRoutine()
    {
        if(m_coroutine != null && !m_coroutine.MoveNext())
        {
            m_coroutine = null;
        }
    }

    public void SetBuffState(int tableID, BuffState data)
    {
        // Overwrites any existing state for the same id, so reapplying a buff keeps one entry.
        BuffActor[tableID] = data;
    }

    public void ApplyBuff(int tableID, BuffType type)
    {
        BuffState data = new BuffState();
        string prefabName = GameGlobals.GetInstance().GetDataManager().Buff().GetItem(tableID).Value.GetLabel();
        BuffData buffdata = ResourceManager.GetInstance().GetComponentFromAsset<BuffData>("BuffPrefabs/" + prefabName);
        data.record.buffId = tableID;
        data.prefab = buffdata;
        data.buffType = type;
        SetBuffState(tableID, data);

        bool needUpdateStatus = false;
        // Only a buff with a looping effect moves the tracked ids; m_statusID becomes the previous
        // looping buff so RefreshBuff can stop its effect.
        if (buffdata != null && buffdata.m_buffEffect.data.m_effectPrefab != null)
        {
            // Example: applying looping buffs 5 then 7 leaves m_statusID 5 and m_lastID 7.
            m_statusID = m_lastID;
            m_lastID = tableID;
            needUpdateStatus = true;
        }
        RefreshBuff(tableID,needUpdateStatus);
    }

    public void RefreshBuff(int tableID,bool clear)
    {
        // clear status effect
        BuffState data = null;
        // The single persistent handle is stopped only when the previously tracked buff is still
        // present.
        if (clear)
        {
            BuffActor.TryGetValue(m_statusID, out data);
            if (data != null)
            {
                StopCurrentEffect();
            }
        }
        // spawn BuffStart and BuffEffect
        data = null;
        BuffActor.TryGetValue(tableID, out data);
        if (data != null && data.prefab!=null)
        {
            GameGlobals.GetInstance().TaskManager.StartCoroutine(DelayedSpawn(data.prefab.m_buffStartEffect,false,data.buffType), 0u);
            GameGlobals.GetInstance().TaskManager.StartCoroutine(DelayedSpawn(data.prefab.m_buffEffect,true,data.buffType), 0u);
        }


        // spawn general BuffStart 
        if (GameGlobals.GetInstance().GetDataManager().Buff().GetItem(tableID).Value.GetRank() != 0)
        {
            // Uses data.buffType, so the generic start effect expects the state stored just above
            // for this id.
            GameGlobals.GetInstance().TaskManager.StartCoroutine(DelayedSpawn(m_debuffData.m_buffStartEffect,false,data.buffType), 0u);
        }
        else
        {
            GameGlobals.GetInstance().TaskManager.StartCoroutine(DelayedSpawn(m_buffData.m_buffStartEffect, false, data.buffType), 0u);
        }
    }

    /// <summary>
    /// Waits Delay seconds in frame time; zero or negative spawns on the first step.
    /// </summary>
    private IEnumerator DelayedSpawn(BuffEffectData data,bool bClear,BuffType type)
    {
        float time = data.Delay;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        // The looping effect keeps its handle so it can be stopped later; one-shot effects are not
        // tracked.
        if (bClear)
        {
            SpawnPersistentEffect(data,bClear,type);
        }
        else
        {
            SpawnEffect(data,type);
        }
    }

    public void ClearAll()
    {
        StopCurrentEffect();
        BuffActor.Clear();
    }
    public void RemoveBuff(int tableID)
    {
        BuffState data = null;
        BuffActor.TryGetValue(tableID, out data);
        if (data != null)
        {
            // The end effect plays only for the buff with the most recent looping effect.
            if (tableID == m_lastID)
            {
                StopCurrentEffect();
                GameGlobals.GetInstance().TaskManager.StartCoroutine(DelayedSpawn(data.prefab.m_buffEndEffect,false,data.buffType), 0u);
            }
        }
        BuffActor.Remove(tableID);
    }
    public void StopCurrentEffect()
    {
        if (effectHandle != null)
        {
            GameGlobals.GetInstance().GetEffectManager().Deactivate(effectHandle);
            effectHandle = null;
        }
    }

    public void SpawnEffect(BuffEffectData data,BuffType type)
    {
        if(data.data.m_effectPrefab != null)
        {
            var effData = new EffectSpawnInfo();
            effData.parent = ResolveSpawnPoint(data.data.m_effectSpawnPoint,data.data.m_customSpawnPoint);
            effData.followParent = data.data.m_bind;
            // One-shot effects end after the configured duration; the persistent variant sets no
            // lifetime.
            effData.lifetime = data.data.m_effectDuration;
            effData.LocalOffset = data.data.m_localOffset;
            effData.WorldOffset = data.data.m_worldOffset;
            effData.Prefab = data.data.m_effectPrefab;
            effData.Rotation = Quaternion.identity;
            if (type == BuffType.BUFF)
                effData.layer = Layers.BattleEffect;
            else
                effData.layer = Layers.Effect;
            GameGlobals.GetInstance().GetEffectManager().SpawnEffect(effData);
        }
    }

    public void SpawnPersistentEffect(BuffEffectData data, bool check, BuffType type)
    {
        if (data.data.m_effectPrefab != null)
        {
            var effData = new EffectSpawnInfo();
            effData.parent = ResolveSpawnPoint(data.data.m_effectSpawnPoint, data.data.m_customSpawnPoint);
            effData.followParent = data.data.m_bind;
            effData.LocalOffset = data.data.m_localOffset;
            effData.WorldOffset = data.data.m_worldOffset;
            effData.Prefab = data.data.m_effectPrefab;
            effData.Rotation = Quaternion.identity;
            if (type == BuffType.BUFF)
                effData.layer = Layers.BattleEffect;
            else
                effData.layer = Layers.Effect;
            // Only a checked spawn replaces the stored handle; an older handle is stopped first,
            // and nothing is spawned once the tracked buff has been removed.
            if (check && BuffActor.ContainsKey(m_lastID))
            {
                StopCurrentEffect();
                effectHandle = GameGlobals.GetInstance().GetEffectManager().SpawnEffect(effData);
            }
        }
    }

    public Transform ResolveSpawnPoint(EffectSpawnPoint spawnPoint,string effectPoint)
    {
        if (spawnPoint == EffectSpawnPoint.SelfActor)
        {
            return m_owner.GetTransform();
        }
        else if (spawnPoint == EffectSpawnPoint.SelfCustom)
        {
            GameObject result = m_owner.FindSocket(effectPoint);
            // Falls back to the actor's root when the named socket is missing.
            if (result == null)
            {
                return m_owner.GetTransform();
            }
            else
            {
                return result.transform;
            }
        }
        // Any other spawn point gives no parent.
        return null;
    }

    public List<int> GetActiveBuffIds()
    {
        var ids = new List<int>();
        foreach (var pair in BuffActor)
            ids.Add(pair.Value.record.buffId);
        return ids;
    }
    private IEnumerator m_coroutine;    
    private int m_lastID =0;
    private int m_statusID = 0;
    /// <summary>
    /// Loaded when the controller is created; shared start effects for buffs and debuffs.
    /// </summary>
    private BuffData m_buffData = ResourceManager.GetInstance().LoadObject<BuffData>("Comm/CommEffect/Buff_General");
    private BuffData m_debuffData = ResourceManager.GetInstance().LoadObject<BuffData>("Comm/CommEffect/Debuff_General");
}
