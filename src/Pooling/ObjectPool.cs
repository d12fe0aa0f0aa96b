/*
 * Keeps reusable GameObjects per PoolKey, with each key bound to a factory by RegisterPrefab.
 * TakeFromPool hands back the most recently returned idle object, or builds a new one and tags it
 * with a Recycleable holding its key. ReturnToPool parks objects under a hidden root, which
 * CreateRecycleRoot must build first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using AbstractModels;
using PoolKeys;
using x.Game.MonoBehavior;

namespace Pooling {
    public class ObjectPool: ModelBase {
        private Dictionary<PoolKey, PoolEntry> poolDict = new Dictionary<PoolKey, PoolEntry>();
        private Transform m_recycleRoot;

        public void CreateRecycleRoot()
        {
            var root = new GameObject("recycleables");

            // 将Pool目录移除渲染范围
            root.transform.position = new Vector3(10000f, 0f, 10000f);
            GameObject.DontDestroyOnLoad(root);
            // Children of an inactive root are inactive in the hierarchy, so pooled objects stop
            // updating and rendering until they are taken out.
            root.SetActive(false);

            this.m_recycleRoot = root.transform;
        }

        public void DestroyRecycleRoot()
        {
            GameObject.Destroy(this.m_recycleRoot.gameObject);
        }

        /// <summary>
        /// 注册
        /// </summary>
        public void RegisterPrefab(PoolKey key, Func<GameObject> factory)
        {
            PoolEntry c = new PoolEntry();
            c.Factory = factory;

            // Registering a key again replaces its entry, dropping the idle objects the old entry
            // held.
            poolDict[key] = c;
        }

        /// <summary>
        /// 回收
        /// </summary>
        public void ReturnToPool(PoolKey k, GameObject go)
        {
            PoolEntry c = null;
            // Objects returned under an unregistered key are left where they are and are not
            // pooled.
            if (poolDict.TryGetValue(k, out c))
            {
                go.transform.parent = m_recycleRoot;
                go.transform.localPosition = Vector3.zero;
                c.IdleObjects.AddLast(go);
            }
        }

        /// <summary>
        /// 请求池分配
        /// </summary>
        public GameObject TakeFromPool(PoolKey key)
        {
            PoolEntry c = null;
            if (poolDict.TryGetValue(key, out c))
            {
                if (c.IdleObjects.Count > 0)
                {
                    // Takes the last node, so objects come back in last-in, first-out order;
                    // clearing the parent moves the object out of the inactive root.
                    LinkedListNode<GameObject> firstNode = c.IdleObjects.Last;
                    c.IdleObjects.Remove(firstNode);
                    firstNode.Value.transform.parent = null;
                    return firstNode.Value;
                }
                else
                {
                    // Create a prefab
                    GameObject go = c.Factory();
                    var trace = go.AddComponent<Recycleable>();
                    trace.m_key = key;
                    return go;
                }
            }
            else
            {
                // Requesting an unregistered key throws instead of returning null.
                throw new System.NotSupportedException();
            }
        }

        private class PoolEntry : ModelBase {
            // 工厂
            public Func<GameObject> Factory;
            /// <summary>
            /// Cache链表
            /// </summary>
            public LinkedList<GameObject> IdleObjects;

            public PoolEntry() 
                : base()
            {
                IdleObjects = new LinkedList<GameObject>();
            }
        }
    }
}
