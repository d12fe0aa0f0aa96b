/*
 * Plays a weapon skill on a set of targets; Targets and m_battle must be set before StartDoRun.
 * StartDoRun queues each target's damage in portions keyed by unit id, spawns the weapon effect,
 * and schedules the first single hit and the all-targets hit. Update then drives the remaining
 * single hits, one per interval, and every hit dequeues its target's next portion. IsFinish turns
 * true once each target has had its single-hit call and both hit kinds have run.
 */
using UnityEngine;
using Actor;
using BattleCore;
using App;
using App.Effects;
using Battle;
using CastRequests;
using System.Collections;
using System.Collections.Generic;
using x.Game;

namespace x.Game.MonoBehavior
{
    public class WeaponSkill : MonoBehaviour
    {
        public float m_hitAllDelay;

        public float m_hitSingleDelay;

        public float m_hitSingleIntervalTime;

        public bool m_isAllHit;

        public bool m_isSingleHit;

        public SkillEffectData m_weaponSkillEffect;

        public SkillEffectData m_hitAllEffect;

        public SkillEffectData m_hitSingleEffect;

        public BattleController m_battle;

        private float m_tempSingleInterval;

        private int m_singleIndex;

        private ActorController[] m_targets;

        private bool m_isFinish;

        private bool m_hitAllFinish;

        private bool m_hitSingleFinish;

        private Dictionary<int, Queue<int>> m_damageDic;

        public bool IsFinish
        {
            get
            {
                return m_isFinish;
            }
            set
            {
                m_isFinish = value;
            }
        }

        public ActorController[] Targets
        {
            get
            {
                return m_targets;
            }
            set
            {
                m_targets = value;
            }
        }

        private void Start()
        {
        }

        public void StartDoRun()
        {
            // When both hit kinds are on, each target's damage is split so the two hits together
            // deal it exactly. For example, damage 7 queues 3 then 4, with the halving rounded
            // down and the remainder going second. Otherwise the full damage is a single entry.
            // Add throws if two targets share a unit id.
            m_damageDic = new Dictionary<int, Queue<int>>();
            int num;
            if (m_isSingleHit && m_isAllHit)
            {
                foreach (ActorController actor in Targets)
                {
                    Queue<int> queue2 = new Queue<int>();
                    Queue<int> obj = queue2;
                    num = actor.GetBattleData().Unit.Damage / 2;
                    obj.Enqueue(num);
                    queue2.Enqueue(actor.GetBattleData().Unit.Damage - num);
                    m_damageDic.Add(actor.GetBattleData().Unit.Id, queue2);
                }
            }
            else
            {
                foreach (ActorController actor2 in Targets)
                {
                    Queue<int> queue3;
                    Queue<int> obj2 = queue3 = new Queue<int>();
                    num = actor2.GetBattleData().Unit.Damage;
                    obj2.Enqueue(num);
                    m_damageDic.Add(actor2.GetBattleData().Unit.Id, queue3);
                }
            }
            CreateWeaponSkill();
            // Invoke calls these methods by name, so renaming either one silently stops the call.
            // The invoked single call hits target 0, and Update handles the rest.
            Invoke("CreateSingleEffect", m_hitSingleDelay);
            Invoke("CreateAllEffect", m_hitAllDelay);
        }

        /// <summary>
        /// The timer fires at delay plus interval, then resets to the delay, so later hits come one
        /// interval apart. With delay 0.5 and interval 0.2, hits land near 0.5 (from Invoke), 0.7,
        /// 0.9 and onward. The finish check runs only after the last target.
        /// </summary>
        private void Update()
        {
            if (m_singleIndex < Targets.Length)
            {
                m_tempSingleInterval += Time.deltaTime;
                if (m_tempSingleInterval >= m_hitSingleIntervalTime + m_hitSingleDelay)
                {
                    CreateSingleEffect();
                    m_tempSingleInterval = m_hitSingleDelay;
                    return;
                }
            }
            else if (m_hitSingleFinish && m_hitAllFinish)
            {
                IsFinish = true;
            }
        }

        /// <summary>
        /// Parents the effect to this object's transform, whereas the hit effects are placed on or
        /// near targets.
        /// </summary>
        private void CreateWeaponSkill()
        {
            if (m_weaponSkillEffect != null)
            {
                SkillEffectData weaponSkillEffect = m_weaponSkillEffect;
                EffectSpawnInfo spawnInfo = new EffectSpawnInfo();
                spawnInfo.parent = base.transform;
                spawnInfo.followParent = weaponSkillEffect.m_bind;
                spawnInfo.lifetime = weaponSkillEffect.m_effectDuration;
                spawnInfo.localOffset = weaponSkillEffect.m_localOffset;
                spawnInfo.worldOffset = weaponSkillEffect.m_worldOffset;
                spawnInfo.prefab = weaponSkillEffect.m_effectPrefab;
                spawnInfo.rotation = Quaternion.identity;
                spawnInfo.layer = Layers.BattleEffect;
                GameGlobals.GetInstance().GetEffectManager().CreateEffect(spawnInfo);
            }
        }

        /// <summary>
        /// The area effect is placed from the first target's team cells, so Targets must be
        /// non-empty when this effect is set. Each target then takes whatever portion is at the
        /// head of its queue, or 0 if the queue is missing or empty. With 7 split into 3 and 4, a
        /// target already single-hit takes 4 here.
        /// </summary>
        private void CreateAllEffect()
        {
            if (m_hitAllEffect != null)
            {
                EffectSpawnInfo spawnInfo = new EffectSpawnInfo();
                spawnInfo.followParent = m_hitAllEffect.m_bind;
                spawnInfo.lifetime = m_hitAllEffect.m_effectDuration;
                spawnInfo.localOffset = m_hitAllEffect.m_localOffset;
                spawnInfo.worldOffset = m_hitAllEffect.m_worldOffset + GetHitAllEffectPoint(Targets[0]);
                spawnInfo.prefab = m_hitAllEffect.m_effectPrefab;
                spawnInfo.rotation = Quaternion.identity;
                spawnInfo.layer = Layers.BattleEffect;
                GameGlobals.GetInstance().GetEffectManager().CreateEffect(spawnInfo);
            }
            if (m_isAllHit)
            {
                DamageEffect damage;
                foreach (ActorController actor in Targets)
                {
                    damage = new DamageEffect(m_battle);
                    damage.IgnoreArmor = actor.GetBattleData().Unit.IgnoreArmor;
                    Queue<int> queue;
                    int num = 0;
                    if (m_damageDic.TryGetValue(actor.GetBattleData().Unit.Id, out queue) && queue != null && queue.Count > 0)
                    {
                        num = queue.Dequeue();
                    }
                    damage.DamageValue = num;
                    actor.OnDamage(damage);
                }
            }
            m_hitAllFinish = true;
        }

        /// <summary>
        /// Returns the midpoint of the target team's L2 and M2R cell positions, so cells at x 2 and
        /// x 6 give x 4.
        /// </summary>
        private Vector3 GetHitAllEffectPoint(ActorController target)
        {
            CastRequest request = target.GetBattleData();
            Quaternion l2_pos;
            Vector3 cellPosition = request.Battle.Field.GetCellPosition(target.GetBattleData().Unit.TeamIndex, BattleField.Position.L2, out l2_pos);
            Quaternion m2R_pos;
            Vector3 cellPosition2 = request.Battle.Field.GetCellPosition(target.GetBattleData().Unit.TeamIndex, BattleField.Position.M2R, out m2R_pos);
            return (cellPosition2 + cellPosition) / 2f;
        }

        /// <summary>
        /// Acts on the target at m_singleIndex and then advances the index, so each call moves on
        /// to the next target. The effect parent may be null, depending on the spawn point. When
        /// the queue is empty, DamageValue stays at its default.
        /// </summary>
        private void CreateSingleEffect()
        {
            if (m_hitSingleEffect != null)
            {
                SkillEffectData hitSingleEffect = m_hitSingleEffect;
                EffectSpawnInfo spawnInfo = new EffectSpawnInfo();
                spawnInfo.parent = GetEffectSpawnPoint(Targets[m_singleIndex], hitSingleEffect.m_effectSpawnPoint, hitSingleEffect.m_customSpawnPoint);
                spawnInfo.followParent = hitSingleEffect.m_bind;
                spawnInfo.lifetime = hitSingleEffect.m_effectDuration;
                spawnInfo.localOffset = hitSingleEffect.m_localOffset;
                spawnInfo.worldOffset = hitSingleEffect.m_worldOffset;
                spawnInfo.prefab = hitSingleEffect.m_effectPrefab;
                spawnInfo.rotation = Quaternion.identity;
                spawnInfo.layer = Layers.BattleEffect;
                GameGlobals.GetInstance().GetEffectManager().CreateEffect(spawnInfo);
            }
            if (m_isSingleHit)
            {
                DamageEffect damage = new DamageEffect(m_battle);
                damage.IgnoreArmor = Targets[m_singleIndex].GetBattleData().Unit.IgnoreArmor;
                Queue<int> queue;
                if (m_damageDic.TryGetValue(Targets[m_singleIndex].GetBattleData().Unit.Id, out queue) && queue != null && queue.Count > 0)
                {
                    damage.DamageValue = queue.Dequeue();
                }
                Targets[m_singleIndex].OnDamage(damage);
            }
            m_singleIndex++;
            m_hitSingleFinish = true;
        }

        /// <summary>
        /// Only SelfActor and SelfCustom yield a transform. A missing custom socket falls back to
        /// the actor's transform, and any other spawn point returns null.
        /// </summary>
        public Transform GetEffectSpawnPoint(ActorController target, EffectSpawnPoint sp, string custom)
        {
            if (sp == EffectSpawnPoint.SelfActor)
            {
                return target.GetTransform();
            }
            if (sp == EffectSpawnPoint.SelfCustom)
            {
                GameObject itemBone = target.FindSocket(custom);
                if (itemBone == null)
                {
                    return target.GetTransform();
                }
                return itemBone.transform;
            }
            return null;
        }
    }
}
