/*
 * Creates effect objects from EffectSpawnInfo and tracks them until they are removed. SpawnEffect
 * instantiates and places the object, records it in the attached list and returns the record as an
 * EffectHandle for Deactivate or StopEmitting. UpdateEffects must be called regularly. It moves
 * following effects with their parent, counts down lifetimes, polls particle counts after
 * StopEmitting, and destroys effects it finds inactive. Deactivating only clears a flag, so the
 * GameObject is destroyed on the following update.
 */
using UnityEngine;
using System.Collections.Generic;
using x.Game;
using App.Effects.Handles;

namespace App.Effects.Management
{
    /// <summary>
    /// 特效管理器
    /// </summary>
    public class EffectManager
    {
        /// <summary>
        /// Effects that have been spawned but not yet removed. An entry leaves only when
        /// UpdateEffects finds it inactive.
        /// </summary>
        private List<EffectInstance> m_AttachEffectList = new List<EffectInstance>();
        /// <summary>
        /// Scratch list for one update's removals, empty between calls.
        /// </summary>
        private List<EffectInstance> m_TempEffectList = new List<EffectInstance>();

        public void Initialize()
        {
            Debug.Log("Init EffectManager");
        }

        /// <summary>
        /// 间隔时间需要检查绑定在实体上的特效的存活时间，即时更新到坐标，移除死掉到特效
        /// </summary>
        public void UpdateEffects()
        {
            // Removing an entry shifts the rest down, so --i revisits the same index. An effect
            // marked inactive during this pass is removed on the next call, not this one.
            for (int i = 0; i < m_AttachEffectList.Count; ++i)
            {
                EffectInstance context = m_AttachEffectList[i];
                if (context.isActive)
                {
                    if (context.spawnInfo.followParent && context.spawnInfo.parent != null)
                    {
                        // A following effect whose GameObject was destroyed elsewhere is
                        // deactivated. Unity's equality treats destroyed objects as null.
                        if (context.instance == null)
                        {
                            context.isActive = false;
                            continue;
                        }

                        EffectSpawnInfo params1 = context.spawnInfo;
                        Vector3 bpos = params1.parent.TransformPoint(params1.localOffset);
                        bpos = bpos + params1.worldOffset;
                        context.instance.transform.position = bpos;

                        // ignoreParentRotation is applied only at spawn. While following, the
                        // rotation is always combined with the parent's rotation.
                        context.instance.transform.rotation = params1.rotation * params1.parent.rotation;
                    }

                    if (context.monitor != null)
                    {
                        context.monitor.CheckParticles();
                    }

                    // 设置了持续时间才计算存活时间
                    if (context.spawnInfo.lifetime > 0)
                    {
                        // For example, lifetime 2 with deltaTime 0.5 leaves exactly 0 after four
                        // updates, which is not below 0. The effect is marked inactive on the
                        // fifth update and destroyed on the sixth.
                        context.remainingLife -= Time.deltaTime;


                        if (context.remainingLife < 0)
                        {
                            context.isActive = false;
                        }
                    }
                }
                else
                {
                    m_TempEffectList.Add(context);
                    m_AttachEffectList.RemoveAt(i);
                    --i;
                }
            }

            if (m_TempEffectList.Count > 0)
            {
                int count = 0;
                // Entries with a live instance are destroyed and removed. Entries whose instance
                // is already gone are stepped over and dropped by Clear.
                while (count < m_TempEffectList.Count)
                {
                    EffectInstance tempContext = m_TempEffectList[count];
                    if (tempContext.instance != null)
                    {
                        GameObject.Destroy(tempContext.instance);
                        m_TempEffectList.RemoveAt(count);
                    }
                    else
                    {
                        ++count;
                    }
                }
                m_TempEffectList.Clear();
            }

        }


        /// <summary>
        /// 添加绑定在实体上高的特效内部使用该方法
        /// </summary>
        public EffectHandle SpawnEffect(EffectSpawnInfo param)
        {
            // Without a prefab, an empty GameObject named Null Effect is created instead, so the
            // handle's accessors still have an object. Without a parent, the position is just
            // worldOffset and the rotation is param.rotation.
            EffectInstance attachEffectContext = new EffectInstance();
            attachEffectContext.spawnInfo = param;

            attachEffectContext.remainingLife = param.lifetime;

            attachEffectContext.isActive = true;

            if (param.prefab != null)
                attachEffectContext.instance = GameObject.Instantiate(param.prefab) as GameObject;
            else
                attachEffectContext.instance = new GameObject("Null Effect");

            Layers.SetGameObjectLayerRecursively(attachEffectContext.instance, param.layer);

            Vector3 emitterPos = Vector3.zero;
            if (param.parent != null)
            {
                //得到世界局部坐标
                emitterPos = param.parent.TransformPoint(param.localOffset);
            }
            emitterPos = emitterPos + param.worldOffset;

            attachEffectContext.instance.transform.position = emitterPos;

            //跟随角色的方向
            if (param.ignoreParentRotation || param.parent == null)
            {
                attachEffectContext.instance.transform.rotation = param.rotation;
            }
            else
            {
                attachEffectContext.instance.transform.rotation = param.rotation * param.parent.rotation;
            }

            m_AttachEffectList.Add(attachEffectContext);

            if (param.context != null)
            {
                // SetContext reaches only components on the root object. DontRequireReceiver
                // avoids an error when none of them handles it.
                attachEffectContext.instance.SendMessage("SetContext", param.context, SendMessageOptions.DontRequireReceiver);
            }

            return attachEffectContext;
        }

        public EffectHandle CreateEffect(EffectSpawnInfo param)
        {
            return SpawnEffect(param);
        }

        public void Deactivate(EffectHandle pointer)
        {
            EffectInstance attachEffectContext = pointer as EffectInstance;
            // The handle must be one returned by SpawnEffect. The effect is destroyed on the next
            // UpdateEffects.
            attachEffectContext.isActive = false;
        }

        public void StopEmitting(EffectHandle pointer)
        {
            EffectInstance attachEffectContext = pointer as EffectInstance;
            // Has no effect on inactive effects. GetMonitor creates the monitor on first use, and
            // UpdateEffects then polls it until no particles remain. At that point Stop
            // deactivates the effect, and the next update destroys it.
            if (attachEffectContext.isActive)
            {
                attachEffectContext.GetMonitor().DisableEmission();
            }
        }

        /// <summary>
        /// 管理特效粒子
        /// </summary>
        class ParticleMonitor
        {
            EffectHandle m_effectHandle;
            ParticleSystem[] m_ps;
            bool m_removeAll;

            /// <summary>
            /// Particle systems are collected once, from the effect object and its children as they
            /// are now. Systems added later are not watched.
            /// </summary>
            public ParticleMonitor(EffectHandle effectHandle)
            {
                m_effectHandle = effectHandle;
                GameObject g = m_effectHandle.GetGameObject();
                m_ps = g.GetComponentsInChildren<ParticleSystem>();
            }

            public void CheckParticles()
            {
                if (m_removeAll)
                {
                    // 没有粒子时，停止特效
                    int n = 0;
                    // Destroyed systems compare equal to null and are skipped. m_removeAll is
                    // reset after Stop so that Stop is called only once.
                    foreach (ParticleSystem ps in m_ps)
                    {
                        if (ps != null)
                        {
                            n += ps.particleCount;
                        }
                    }
                    if (n == 0)
                    {
                        m_effectHandle.Stop();
                        m_removeAll = false;
                    }
                }
            }

            public void DisableEmission()
            {
                m_removeAll = true;
                if (m_ps != null)
                {
                    foreach (ParticleSystem ps in m_ps)
                    {
                        if (ps != null)
                        {
                            // Existing particles keep living until they die, which is what
                            // CheckParticles waits for.
                            ps.enableEmission = false;
                        }
                    }
                }
            }
        }

        class EffectInstance : EffectHandle
        {
            public EffectSpawnInfo spawnInfo;
            public GameObject instance;
            /// <summary>
            /// Counts down only when lifetime is positive. Otherwise the effect lasts until it is
            /// deactivated.
            /// </summary>
            public float remainingLife;
            public bool isActive;
            public ParticleMonitor monitor;

            public ParticleMonitor GetMonitor()
            {
                if (monitor == null)
                {
                    monitor = new ParticleMonitor(this);
                }
                return monitor;
            }

            public override Vector3 GetPosition()
            {
                return instance.transform.position;
            }

            public override void SetPosition(Vector3 _pos)
            {
                instance.transform.position = _pos;
            }

            public override Quaternion GetRotation()
            {
                return instance.transform.rotation;
            }

            public override void SetRotation(Quaternion _quat)
            {
                instance.transform.rotation = _quat;
            }

            public override GameObject GetGameObject()
            {
                return instance;
            }

            public override void Stop()
            {
                isActive = false;
            }
        }

    }
}
