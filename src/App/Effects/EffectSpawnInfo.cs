/*
 * Holds the settings that EffectManager.SpawnEffect and UpdateEffects read to create, place, time,
 * layer and message one effect. The properties only wrap four of its fields.
 */
using System;
using UnityEngine;
using x.Game;

namespace App.Effects
{
    /// <summary>
    /// 绑定到某个特效
    /// </summary>
    public class EffectSpawnInfo
    {
        public GameObject prefab;    ///< 特效模型资源
        /// <summary>
        /// A value of zero or less means the effect is never removed by time, only by deactivation
        /// or Stop.
        /// </summary>
        public float lifetime;           ///< 特效播放持续时间
        public Transform parent;    ///< 需要绑定的节点
        public bool followParent;  ///< 特效节点是否跟随绑定节点移动
        public Vector3 localOffset;      ///< 特效节点相对绑定节点的本地位置
        public Vector3 worldOffset;      ///< 特效节点位置偏移
        public Quaternion rotation = Quaternion.identity;  ///< 特效节点的旋转
        public bool ignoreParentRotation;          ///< 为 true 时特效节点的方向不叠加绑定节点的旋转
        public int layer = Layers.Effect;                   ///< 特效节点控制的渲染层
        public System.Object context;             ///< 特效上下文，用于对本特效节点发送消息

        // Callers reach some fields through these properties.
        public GameObject Prefab { get { return prefab; } set { prefab = value; } }
        public Vector3 LocalOffset { get { return localOffset; } set { localOffset = value; } }
        public Vector3 WorldOffset { get { return worldOffset; } set { worldOffset = value; } }
        public Quaternion Rotation { get { return rotation; } set { rotation = value; } }
    }
}
