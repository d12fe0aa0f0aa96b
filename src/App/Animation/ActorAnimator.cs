/*
 * Wraps an actor's Unity Animator, plus an optional vehicle Animator, and sets their parameters
 * through precomputed name hashes. The constructor creates two AnimatorOverrideControllers on a
 * shared base graph and listens for the actor's model-change and destroy events. OnModelChanged
 * binds the new Animator, replaces the default config's clips with the model's own clips slot by
 * slot, reapplies battle or normal mode and restarts the idle coroutine. The Play methods raise
 * one-shot parameters that Update later clears, and Update also steps the idle coroutine, so it
 * has to run every frame. Most setters use m_animator directly, so a model must already have been
 * loaded.
 */
using System;
using System.Collections;
using UnityEngine;
using Actor;
using x.Game;

namespace App.Animation
{
    /// <summary>
    /// 动作数据
    /// </summary>
    public class ActorAnimator : AbstractModels.ModelBase
    {
        /// <summary>
        /// Chooses which clip arrays ApplyAnimMode writes into the idle and move slots: the model's
        /// idle clips, its ride clips, or its battle idle clips (m_fidle).
        /// </summary>
        public enum AnimMode : int
        {
            /// <summary>
            /// 常规
            /// </summary>
            Normal = 0,
            /// <summary>
            /// 坐骑
            /// </summary>
            Ride,
            /// <summary>
            /// 战斗
            /// </summary>
            Battle,
        }

        private ActorController m_actor;
        private Animator m_animator;
        private Animator m_vehicleAnimator;
        private AnimatorOverrideController m_overrideController;
        private AnimatorOverrideController m_vehicleOverrideController;
        private int m_skillAnim;
        /// <summary>
        /// Seconds left before a playing skill is treated as finished; PlaySkill sets it to 2, and
        /// Update counts it down.
        /// </summary>
        private float m_skillAnimTime;
        /// <summary>
        /// Id of the hit currently raised on the Hit parameter; while it is non-zero, Update counts
        /// frames toward clearing it.
        /// </summary>
        private int m_hitAnim;
        private int m_defenceAnim;
        private AnimMode m_animMode;
        /// <summary>
        /// Idle coroutine from AnimateIdle. Update advances it one step per call, and
        /// OnModelChanged replaces it.
        /// </summary>
        private IEnumerator m_idleAnim;
        private SkillCallback m_skillCallback;
        /// <summary>
        /// State of layer 0 as captured by the last Update; IsIdle reads it.
        /// </summary>
        private AnimatorStateInfo m_stateInfo;
        /// <summary>
        /// Flipped on each PlayHit and written to Hit2.
        /// </summary>
        private bool m_hitToggle;
        private int m_hitWaitFrame;
        private bool m_defenceToggle;
        private int m_defenceWaitFrame;
        private bool m_skillToggle;
        private bool m_isBattle;
        /// <summary>
        /// True while charge clips occupy the idle slots; SetCharge compares the requested state
        /// against it.
        /// </summary>
        private bool m_isCharge;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="actor">角色</param>
        public ActorAnimator(ActorController actor)
        {
            m_actor = actor;
            m_overrideController = new AnimatorOverrideController();
            m_vehicleOverrideController = new AnimatorOverrideController();
            // Both controllers start from the same base graph asset, so the model and vehicle
            // animators expose the same parameter names. Both are created with new and are freed
            // by OnActorDestroyed.
            m_vehicleOverrideController.runtimeAnimatorController = m_overrideController.runtimeAnimatorController = 
            GameGlobals.GetInstance().GetResourceManager().LoadAsset<RuntimeAnimatorController>("Comm/AnimGraph/base");
            m_actor.ModelChanged += OnModelChanged;
            m_actor.Destroyed += OnActorDestroyed;
        }

        void OnActorDestroyed(ActorController actor)
        {
            // DestroyImmediate frees the two override controllers the constructor created.
            UnityEngine.Object.DestroyImmediate(m_overrideController);
            UnityEngine.Object.DestroyImmediate(m_vehicleOverrideController);
        }

        /// <summary>
        /// 动作更新
        /// </summary>
        public void Update()
        {
            // Update does nothing until OnModelChanged has found an Animator.
            if (m_animator == null)
                return;
            
            m_stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
            // The next-state info is used only by the skill end check below.
            var nextAnimState = m_animator.GetNextAnimatorStateInfo(0);

            if (m_hitAnim != 0)
            {
                // PlayHit resets the counter to 0. The first Update after it takes the counter to
                // 1 and the second takes it to 2, so Hit is cleared on the second Update. The
                // defence block below follows the same pattern.
                m_hitWaitFrame++;
                if (m_hitWaitFrame > 1)
                {
                    m_animator.SetInteger(s_hitVar, 0);
                    m_hitAnim = 0;
                    m_hitWaitFrame = 0;
                }
            }

            if (m_defenceAnim != 0)
            {
                m_defenceWaitFrame++;
                if (m_defenceWaitFrame > 1)
                {
                    m_animator.SetInteger(s_defenceVar, 0);
                    m_defenceAnim = 0;
                    m_defenceWaitFrame = 0;
                }
            }

            if (m_skillAnim != 0)
            {
                // A skill ends either after its 2-second budget runs out or as soon as the
                // animator is transitioning into a state tagged Idle, whichever happens first.
                if (m_skillAnimTime <= 0 || nextAnimState.IsTag("Idle"))
                {
                    m_animator.SetInteger(s_skillVar, 0);
                    if (m_skillCallback != null)
                        m_skillCallback(m_skillAnim);
                    m_skillAnim = 0;
                }
                else
                    m_skillAnimTime -= UnityEngine.Time.deltaTime;
            }

            // The idle coroutine is advanced only here, once per Update, so its per-step timers
            // depend on Update being called every frame.
            if (m_idleAnim != null)
                m_idleAnim.MoveNext();
        }

        /// <summary>
        /// Switches the actor's animators (model and vehicle) on or off.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            if (m_animator != null)
                m_animator.enabled = enabled;
            if (m_vehicleAnimator != null)
                m_vehicleAnimator.enabled = enabled;
        }

        /// <summary>
        /// 触发重置
        /// </summary>
        public void TriggerReset()
        {
            if (m_animator != null)
                m_animator.SetTrigger(s_resetVar);
        }

        /// <summary>
        /// 动作模式设置
        /// </summary>
        /// <param name="mode">动作模式</param>
        public void ApplyAnimMode(AnimMode mode)
        {
            // The mode is stored even when no animator exists yet; AnimateIdle and
            // SetCharge(false) read it later.
            m_animMode = mode;
            if (m_animator == null)
                return;
            switch (mode)
            {
                case AnimMode.Normal:
                    {
                        // Clips are remapped only when the animator has an avatar; without one,
                        // Normal mode only clears m_skillAnim.
                        if (m_animator.avatar != null)
                        {
                            if (m_overrideController != null)
                            {
                                var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                                var anims = m_actor.GetModelConfig().m_anims;
                                // Index i of the model's array replaces index i of the default
                                // config's array, and the loop runs over the model's count.
                                for (var i = 0; i < anims.m_idle.Length; i++)
                                    m_overrideController[dfAnimCfg.m_idle[i]] = anims.m_idle[i];
                                for (var i = 0; i < anims.m_move.Length; i++)
                                    m_overrideController[dfAnimCfg.m_move[i]] = anims.m_move[i];
                                // Update(0) makes the animator take up the swapped clips
                                // immediately without advancing time.
                                m_animator.Update(0);
                            }
                            // Idle and Move are set to 1, which selects the first slot of each,
                            // and Velocity is set to 0 so the actor starts out standing.
                            m_animator.SetInteger(s_moveVar, 1);
                            m_animator.SetInteger(s_idleVar, 1);
                            m_animator.SetFloat(s_velocityVar, 0);
                        }

                        m_skillAnim = 0;
                    }
                    break;
                case AnimMode.Battle:
                {
                    if (m_animator.avatar != null)
                    {
                        if (m_overrideController != null)
                        {
                            var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                            var anims = m_actor.GetModelConfig().m_anims;
                            // Battle mode puts the battle idle clips (m_fidle) into the normal
                            // idle slots.
                            for (var i = 0; i < anims.m_fidle.Length; i++)
                                m_overrideController[dfAnimCfg.m_idle[i]] = anims.m_fidle[i];
                            for (var i = 0; i < anims.m_move.Length; i++)
                                m_overrideController[dfAnimCfg.m_move[i]] = anims.m_move[i];
                            m_animator.Update(0);
                        }
                        m_animator.SetInteger(s_idleVar, 1);
                        m_animator.SetInteger(s_moveVar, 1);
                        m_animator.SetFloat(s_velocityVar, 0);
                        // Every state and one-shot parameter is zeroed as well, so no leftover
                        // die, hit, stun or skill value carries into the battle pose.
                        m_animator.SetInteger(s_dieVar, 0);
                        m_animator.SetInteger(s_hitVar, 0);
                        m_animator.SetInteger(s_stunVar, 0);
                        m_animator.SetInteger(s_rushVar, 0);
                        m_animator.SetInteger(s_defenceVar, 0);
                        m_animator.SetInteger(s_skillVar, 0);
                        m_animator.SetInteger(s_freezeVar, 0);
                        m_animator.SetBool(s_hit2Var, false);
                    }
                }
                break;

                case AnimMode.Ride:
                    {
                        if (m_animator.avatar != null)
                        {
                            if (m_overrideController != null)
                            {
                                var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                                var anims = m_actor.GetModelConfig().m_anims;
                                // Ride mode fills the idle slots from m_rideIdles and the move
                                // slots from m_rides.
                                for (var i = 0; i < anims.m_rideIdles.Length; i++)
                                    m_overrideController[dfAnimCfg.m_idle[i]] = anims.m_rideIdles[i];
                                for (var i = 0; i < anims.m_rides.Length; i++)
                                    m_overrideController[dfAnimCfg.m_move[i]] = anims.m_rides[i];
                                m_animator.Update(0);
                            }
                            m_animator.SetInteger(s_moveVar, 1);
                            m_animator.SetInteger(s_idleVar, 1);
                            m_animator.SetFloat(s_velocityVar, 0);
                        }
                        m_skillAnim = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// 待机动画
        /// </summary>
        /// <returns>待机动画IEnumerator</returns>
        System.Collections.IEnumerator AnimateIdle()
        {
            // Worked example: if transCount starts at 3, Idle is set to 1 three times for 2
            // seconds each, then idleCount becomes 1 and each following pose is held for one
            // 2-second pass. After the last pose, the cycle wraps to 0 with a new random count, so
            // only the first pose has a random duration of 2 to 8 seconds.
            var idleCount = 0;
            // Integer Random.Range excludes its upper bound, so the result is 1 to 4.
            var transCount = UnityEngine.Random.Range(1, 5);
            while (true) {
                var maxIdleCount = 0;
                if (m_animMode == AnimMode.Battle) {
                    maxIdleCount = m_actor.GetModelConfig ().m_anims.m_fidle.Length - 1;                  
                } else if (m_animMode == AnimMode.Ride) {
                    maxIdleCount = m_actor.GetModelConfig ().m_anims.m_rideIdles.Length - 1;
                } else {
                    maxIdleCount = m_actor.GetModelConfig ().m_anims.m_idle.Length - 1;
                }
                // The wrap point is recomputed on every pass from the current mode, so changing
                // mode changes how many idle poses are cycled.
                if (idleCount > maxIdleCount) {
                    idleCount = 0;
                    transCount = UnityEngine.Random.Range (1, 5);
                }
                if (transCount <= 0) {
                    continue;
                }
                // The animator's Idle parameter is 1-based, while idleCount is 0-based.
                m_animator.SetInteger (s_idleVar, idleCount + 1);
                var timer = 2f;
                while (timer > 0)
                {
                    yield return null;
                    timer -= UnityEngine.Time.deltaTime;
                }
                transCount--;
                if (transCount > 0)
                    continue;
                idleCount++;
                // After the first pose, each later pose gets a single pass.
                transCount = 1;
            }
        }

        /// <summary>
        /// 战斗模式设置
        /// </summary>
        /// <param name="battle">是否战斗</param>
        public void SetBattleMode(bool battle)
        {
            // This switches only between Battle and Normal; Ride is set only through
            // ApplyAnimMode.
            m_isBattle = battle;
            ApplyAnimMode(battle ? AnimMode.Battle : AnimMode.Normal);
        }

        /// <summary>
        /// 是否在战斗模式
        /// </summary>
        public bool IsBattleMode
        {
            get { return m_isBattle; }
        }

        /// <summary>
        /// 获取动作模式
        /// </summary>
        public AnimMode CurrentAnimMode
        {
            get { return m_animMode; }
        }

        /// <summary>
        /// 模型变化时刷新动作数据
        /// </summary>
        /// <param name="modelType">模型类型</param>
        public void OnModelChanged(ModelType modelType)
        {
            switch (modelType)
            {
                case ModelType.Actor:
                    // The override controller is assigned before the comparison, so it is
                    // reapplied even when the same Animator is found again.
                    var animator = m_actor.GetModelObject().transform.GetComponentInChildren<Animator>();
                    animator.runtimeAnimatorController = m_overrideController;
                    // Clips are remapped and the mode is reapplied only when the Animator object
                    // has actually changed.
                    if (animator != m_animator) {
                        m_animator = animator;

                        if (m_overrideController != null) {
                            var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                            var anims = m_actor.GetModelConfig().m_anims;
                            for (var i = 0; i < anims.m_idle.Length; i++)
                                m_overrideController[dfAnimCfg.m_idle[i]] = anims.m_idle[i];
                            for (var i = 0; i < anims.m_move.Length; i++)
                                m_overrideController[dfAnimCfg.m_move[i]] = anims.m_move[i];
                            for (var i = 0; i < anims.m_defence.Length; i++)
                                m_overrideController[dfAnimCfg.m_defence[i]] = anims.m_defence[i];
                            for (var i = 0; i < anims.m_die.Length; i++)
                                m_overrideController[dfAnimCfg.m_die[i]] = anims.m_die[i];
                            for (var i = 0; i < anims.m_freeze.Length; i++)
                                m_overrideController[dfAnimCfg.m_freeze[i]] = anims.m_freeze[i];
                            for (var i = 0; i < anims.m_hit.Length; i++)
                                m_overrideController[dfAnimCfg.m_hit[i]] = anims.m_hit[i];
                            for (var i = 0; i < anims.m_rush.Length; i++)
                                m_overrideController[dfAnimCfg.m_rush[i]] = anims.m_rush[i];
                            for (var i = 0; i < anims.m_skill.Length; i++)
                                m_overrideController[dfAnimCfg.m_skill[i]] = anims.m_skill[i];
                            for (var i = 0; i < anims.m_stun.Length; i++)
                                m_overrideController[dfAnimCfg.m_stun[i]] = anims.m_stun[i];
                            m_animator.Update(0);
                        }
                        // A BattleActor always goes into battle mode; any other actor keeps
                        // whatever m_isBattle was before.
                        SetBattleMode(m_actor.GetActorType() == ActorType.BattleActor || m_isBattle);

                        switch (m_actor.GetActorType()) {
                            case ActorType.ClientPlayer:
                            case ActorType.NPC:
                            case ActorType.Monster:
                            case ActorType.BattleActor:
                                {
                                    var skinnedMeshRenderer = m_actor.GetModelObject().transform.
                                        GetComponentInChildren<SkinnedMeshRenderer>();
                                    // A BattleActor gets one-bone skinning and the other listed
                                    // types get two-bone skinning; actor types not listed are left
                                    // untouched.
                                    if (skinnedMeshRenderer != null) {
                                        if (m_actor.GetActorType() == ActorType.BattleActor)
                                            skinnedMeshRenderer.quality = SkinQuality.Bone1;
                                        else
                                            skinnedMeshRenderer.quality = SkinQuality.Bone2;
                                    }
                                }
                                break;
                        }
                    }
                    break;

                case ModelType.Vehicle:
                    // When there is no vehicle object, the vehicle animator is dropped, and
                    // Velocity then skips it.
                    if (m_actor.GetVehicleObject() != null) {
                        var animator2 = m_actor.GetVehicleObject().transform.GetComponentInChildren<Animator>();
                        if (animator2 != m_vehicleAnimator) {
                            m_vehicleAnimator = animator2;
                            m_vehicleAnimator.runtimeAnimatorController = m_vehicleOverrideController;
                            var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                            // The vehicle's idle and move clips come from the vehicle config,
                            // while the keys still come from the default actor config.
                            var anims = m_actor.GetVehicleConfig().m_anims;
                            for (var i = 0; i < anims.m_idle.Length; i++)
                                m_vehicleOverrideController[dfAnimCfg.m_idle[i]] = anims.m_idle[i];
                            for (var i = 0; i < anims.m_move.Length; i++)
                                m_vehicleOverrideController[dfAnimCfg.m_move[i]] = anims.m_move[i];
                            m_vehicleAnimator.Update(0);
                            m_vehicleAnimator.SetInteger(s_idleVar, 1);
                            m_vehicleAnimator.SetInteger(s_moveVar, 1);
                            m_vehicleAnimator.SetFloat(s_velocityVar, 0);
                        }
                        var skinnedMeshRenderer = m_actor.GetVehicleObject().transform.
                            GetComponentInChildren<SkinnedMeshRenderer>();
                        if (skinnedMeshRenderer != null) {
                            // Skinning quality is set on every vehicle change, even when the
                            // animator is unchanged.
                            skinnedMeshRenderer.quality = SkinQuality.Bone1;
                        }
                    } else
                        m_vehicleAnimator = null;
                    break;
            }
            // Whichever model type changed, the idle coroutine restarts from its beginning and the
            // actor's current velocity is pushed again.
            m_idleAnim = AnimateIdle();
            Velocity = m_actor.Velocity;
        }
        
        /// <summary>
        /// 设置技能
        /// </summary>
        /// <param name="animid">技能ID</param>
        /// <param name="cb">回调方法</param>
        public void PlaySkill(int animid, SkillCallback cb)
        {
            // Ids up to the number of skill clips are accepted; larger ids are logged and replaced
            // by 1. For example, with 3 clips, id 3 plays as given and id 4 becomes 1.
            if (animid > m_actor.GetModelConfig().m_anims.m_skill.Length)
            {
                UnityEngine.Debug.LogError("invalid animid: " + animid + ", character: " + m_actor.GetModelConfig());
                animid = 1;
            }
            m_skillCallback = cb;
            m_animator.SetInteger(s_skillVar, animid);
            m_skillAnim = animid;
            // This is the 2-second budget that Update counts down before ending the skill.
            m_skillAnimTime = 2;
            // Skill2 flips on every play, so two plays of the same id in a row still change a
            // parameter the graph can react to.
            m_animator.SetBool(s_skill2Var, m_skillToggle);
            m_skillToggle = !m_skillToggle;
        }

        /// <summary>
        /// animator
        /// </summary>
        public UnityEngine.Animator CurrentAnimator
        {
            get { return m_animator; }
        }

        /// <summary>
        /// 是否在待机
        /// </summary>
        public bool IsIdle
        {
            // This compares the tag hash of the state captured in the last Update with the hash of
            // "Idle".
            get { return m_stateInfo.tagHash == s_idleVar; }
        }

        /// <summary>
        /// 设置移动
        /// </summary>
        /// <param name="move">移动ID</param>
        public void SetMove (int move)
        {
            m_animator.SetInteger(s_moveVar, move);
        }

        /// <summary>
        /// 设置待机
        /// </summary>
        /// <param name="idle">待机ID</param>
        public void SetIdle(int idle)
        {
            m_animator.SetInteger(s_idleVar, idle);
        }

        /// <summary>
        /// 设置冲锋
        /// </summary>
        /// <param name="rush">冲锋ID</param>
        public void SetRush(int rush)
        {
            m_animator.SetInteger(s_rushVar, rush);
        }

        /// <summary>
        /// 设置定格
        /// </summary>
        /// <param name="freeze">定格ID</param>
        public void SetFreeze(int freeze)
        {
            m_animator.SetInteger(s_freezeVar, freeze);
        }

        /// <summary>
        /// 设置死亡动作
        /// </summary>
        /// <param name="die">死亡动作ID</param>
        public void SetDie(int die)
        {
            // In battle, all other state parameters are cleared and the actor is set to standing
            // before Die is raised.
            if (m_isBattle)
            {
                m_animator.SetInteger(s_moveVar, 1);
                m_animator.SetFloat(s_velocityVar, 0);
                m_animator.SetInteger(s_hitVar, 0);
                m_animator.SetInteger(s_stunVar, 0);
                m_animator.SetInteger(s_rushVar, 0);
                m_animator.SetInteger(s_defenceVar, 0);
                m_animator.SetInteger(s_skillVar, 0);
                m_animator.SetInteger(s_freezeVar, 0);
                m_animator.SetBool(s_hit2Var, false);
            }
            m_animator.SetInteger(s_dieVar, die);
        }

        /// <summary>
        /// 获取冲锋速度
        /// </summary>
        /// <returns>冲锋速度</returns>
        public float GetRushSpeed()
        {
            return m_animator.GetFloat(s_rushSpeedVar);
        }

        /// <summary>
        /// 设置冲锋中
        /// </summary>
        /// <param name="charge">是否冲锋中</param>
        public void SetCharge(bool charge)
        {
            // Repeated calls with the same value do nothing.
            if (m_isCharge == charge)
                return;
            if (charge)
            {
                if (m_overrideController != null)
                {
                    var dfAnimCfg = GameGlobals.GetInstance().GetActorManager().GetDefaultActorConfig().m_anims;
                    var anims = m_actor.GetModelConfig().m_anims;
                    // While charging, the charge clips fill the idle slots. Clearing the charge
                    // calls ApplyAnimMode, which restores the idle and move clips for the stored
                    // mode.
                    for (var i = 0; i < anims.m_charge.Length; i++)
                        m_overrideController[dfAnimCfg.m_idle[i]] = anims.m_charge[i];
                    m_animator.Update(0);
                }
                m_animator.SetInteger(s_idleVar, 1);
            }
            else
                ApplyAnimMode(m_animMode);
            m_isCharge = charge;
        }

        /// <summary>
        /// 设置受击动作
        /// </summary>
        /// <param name="hitAnim">受击动作ID</param>
        public void PlayHit(int hitAnim)
        {
            m_hitAnim = hitAnim;
            m_animator.SetInteger(s_hitVar, hitAnim);
            m_animator.SetBool(s_hit2Var, m_hitToggle);
            m_hitToggle = !m_hitToggle;
            // Resetting the counter means a new hit restarts the two-Update window before Update
            // clears Hit.
            m_hitWaitFrame = 0;
        }

        /// <summary>
        /// 设置防御
        /// </summary>
        /// <param name="defenceAnim">防御动作ID</param>
        public void PlayDefence(int defenceAnim)
        {
            m_defenceAnim = defenceAnim;
            m_animator.SetInteger(s_defenceVar, defenceAnim);
            m_animator.SetBool(s_defence2Var, m_defenceToggle);
            m_defenceToggle = !m_defenceToggle;
            m_defenceWaitFrame = 0;
        }

        /// <summary>
        /// 动画机播放速度
        /// </summary>
        /// <value>动画机播放速度</value>
        public float AnimSpeed
        {
            get
            {
                return m_animator.speed;
            }
            set
            {
                m_animator.speed = value;
            }
        }

        /// <summary>
        /// 设置速度
        /// </summary>
        /// <value>速度</value>
        public float Velocity
        {
            set
            {
                // The value is sent only to animators that have an avatar, and the same value goes
                // to both the model and the vehicle.
                if (m_animator != null && m_animator.avatar != null)
                {
                    m_animator.SetFloat(s_velocityVar, value);
                }
                if (m_vehicleAnimator != null && m_vehicleAnimator.avatar != null)
                {
                    m_vehicleAnimator.SetFloat(s_velocityVar, value);
                }
            }
        }

        /// <summary>
        /// Hashes are computed once for the class, and every parameter access in this class goes
        /// through them.
        /// </summary>
        static int s_idleVar = Animator.StringToHash("Idle");
        static int s_moveVar = Animator.StringToHash("Move");
        static int s_freezeVar = Animator.StringToHash("Freeze");
        static int s_velocityVar = Animator.StringToHash("Velocity");
        static int s_dieVar = Animator.StringToHash("Die");
        static int s_skillVar = Animator.StringToHash("Skill");
        static int s_skill2Var = Animator.StringToHash("Skill2");
        static int s_rushVar = Animator.StringToHash("Rush");
        static int s_hitVar = Animator.StringToHash("Hit");
        static int s_hit2Var = Animator.StringToHash("Hit2");
        static int s_stunVar = Animator.StringToHash("Stun");
        static int s_defenceVar = Animator.StringToHash("Defence");
        static int s_defence2Var = Animator.StringToHash("Defence2");
        static int s_rushSpeedVar = Animator.StringToHash("RushSpeed");
        static int s_resetVar = Animator.StringToHash("Reset");

        /// <summary>
        /// 技能播放完毕回调方法
        /// </summary>
        /// <param name="skillid">技能ID</param>
        public delegate void SkillCallback(int skillid);
    }
}
