/*
 * Holds the list of BotBattleWatcher instances and drives them. Create attaches a new watcher to
 * an actor and stores it, UpdateAll ticks each watcher in list order, and Remove and ClearAll
 * detach watchers before dropping them. Initialize must be called once to hook two events: a scene
 * load clears every watcher, and an AiCallFriends event carrying a StageRecord pauses the watchers
 * whose actor MapId equals that stage.
 */
using System;
using UnityEngine;
using Game.BotBehavior;
using System.Collections.Generic;
using App.Events;
using Messages;
using Actor;
using App.ActorAi;
using ArmyEvents;
using Models.Stage;

namespace App.AiManagement
{
    public class AiManager
    {
        /// <summary>
        /// 所有monster ai
        /// </summary>
        private List<BotBattleWatcher> m_aiList;
        /// <summary>
        /// 场景加载的订阅
        /// </summary>
        private EventSubscription m_sceneLoadedSubscription;
        /// <summary>
        /// 呼叫同伴的订阅
        /// </summary>
        private EventSubscription m_callFriendsSubscription;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            UnityEngine.Debug.Log("Init AIManager");
            m_sceneLoadedSubscription = EventBus.Subscribe(MessageKeys.SceneLoaded);
            m_sceneLoadedSubscription.Handler = OnSceneLoaded;
            m_callFriendsSubscription = EventBus.Subscribe(MessageKeys.AiCallFriends);
            m_callFriendsSubscription.Handler = OnCallFriends;
        }

        /// <summary>
        /// 更新所有ai
        /// </summary>
        public void UpdateAll()
        {
            for (int i = 0; i < m_aiList.Count; i++)
            {
                m_aiList[i].Tick();
            }
        }

        /// <summary>
        /// 创建指定类型的ai
        /// </summary>
        /// <typeparam name="T">ai类型</typeparam>
        /// <param name="monster">monster对象</param>
        /// <returns>ai对象</returns>
        public BotBattleWatcher Create<T>(ActorController monster) where T : BotBattleWatcher, new()
        {
            // T is constrained to BotBattleWatcher, so the cast always succeeds. Attach runs
            // before the watcher joins the list, so UpdateAll never ticks an unattached watcher.
            var ai = new T() as BotBattleWatcher;
            ai.Attach(monster);
            m_aiList.Add(ai);
            return ai;
        }

        /// <summary>
        /// 销毁指定ai对象
        /// </summary>
        /// <param name="ai">ai对象</param>
        public void Remove(BotBattleWatcher ai)
        {
            // Detach runs even when the watcher is not in the list; in that case List.Remove
            // simply returns false.
            ai.Detach();
            m_aiList.Remove(ai);
        }

        /// <summary>
        /// 移除所有ai
        /// </summary>
        public void ClearAll()
        {
            // Every watcher is detached first and the list is emptied afterwards, so nothing is
            // removed while the foreach is iterating.
            foreach (var ai in m_aiList)
            {
                ai.Detach();
            }
            m_aiList.Clear();
        }

        /// <summary>
        /// 所有ai重置
        /// </summary>
        public void ResetAll()
        {
            foreach (var ai in m_aiList)
            {
                // Only ActorAiBehaviour instances are reset; any other watcher type in the list is
                // skipped.
                var monAi = ai as ActorAiBehaviour;
                if (monAi != null)
                    monAi.Reset();
            }
        }

        /// <summary>
        /// 暂停指定地图中的ai
        /// </summary>
        /// <param name="sceneid">地图ID</param>
        public void NotifyMapEntered(int sceneid)
        {
            foreach (var ai in m_aiList)
            {
                // Matching is on the actor's MapId, so every watcher sharing that id pauses
                // together.
                if (ai.Actor.GetActorInfo().MapId == sceneid)
                    ai.Pause();
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public AiManager()
        {
            m_aiList = new List<BotBattleWatcher>();
        }

        /// <summary>
        /// 收到场景加载的事件
        /// </summary>
        /// <param name="obj">事件数据</param>
        private void OnSceneLoaded(ArmyEvent obj)
        {
            ClearAll();
        }

        /// <summary>
        /// 收到呼叫同伴的事件
        /// </summary>
        /// <param name="obj">事件数据</param>
        private void OnCallFriends(ArmyEvent obj)
        {
            // The event is expected to be a StageRecord, and its Stage value is used as the map
            // id.
            var ev = obj as StageRecord;
            NotifyMapEntered(ev.Stage);
        }
    }
}
