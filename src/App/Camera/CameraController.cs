/*
 * Drives the game camera through a state machine of six registered behaviours and sets up the
 * rendering cameras when a scene loads. Initialize builds the states and subscribes to the
 * scene-loaded event. Its handler finds the camera tagged MainCamera, configures it, adds a child
 * character camera and, when the platform's shadow setting allows, a child shadow camera, then
 * enters the idle state aimed at the main player. Each movement method fills in one state's fields
 * and switches to it, while Tick runs the active state and then advances any shake. Initialize
 * must run first, and most other methods need a loaded scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using x.Game;
using App.Camera.Control;
using App.Events;
using ArmyEvents;
using Messages;
using App.Camera.States;

namespace App.Camera
{
    /// <summary>
    /// 摄像机控制器
    /// </summary>
    public class CameraController
    {
        private App.Events.EventSubscription m_SceneLoadedSubscriber;
        private UnityEngine.Camera m_MainCamera;
        private CameraConfig m_CamConfig;
        /// <summary>
        /// Null until SetFollowTarget is called, and changed only through SetFollowTarget and
        /// MoveFollowTarget.
        /// </summary>
        private Transform m_SafeCameraTransform;
        private UnityEngine.Camera m_CharacterCamera;
        private UnityEngine.Camera m_ShadowCamera;
        private Quaternion m_MainCameraInitialRotation;
        public CameraStateMachine states;
        private UnityEngine.Animation m_Anim;
        /// <summary>
        /// The running shake coroutine, stepped once per Tick, or null when no shake is running.
        /// </summary>
        private IEnumerator m_ShakeEnumerator;
        /// <summary>
        /// Remembered across scene loads so that SetMainCamera can reapply it to newly created
        /// cameras. It starts true.
        /// </summary>
        private bool m_IsOn = true;
        /// <summary>
        /// The base position captured by StartShake. Null means each shake frame adds its offset to
        /// wherever the camera already is.
        /// </summary>
        private Vector3? m_ShakeInitialPos;
        private Vector3 m_ShakeCameraForward;

        /// <summary>
        /// Must run before anything else, because every other method reads the state machine
        /// created here. The bus dispatches in ascending priority, so OnSceneLoaded at priority 10
        /// runs after default-priority subscribers.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("Init CameraController");
            states = new CameraStateMachine();

            //设置控制逻辑
            ShakeCameraState camStateShake = new ShakeCameraState();
            IdleCameraState camStateIdle = new IdleCameraState();
            InterpCameraState camStateInterp = new InterpCameraState();
            RushCameraState camStateRush = new RushCameraState();
            OffsetCameraState camStateOffset = new OffsetCameraState();
            AnimationCameraState camStateAnimation = new AnimationCameraState();
            states.Register(camStateShake);
            states.Register(camStateIdle);
            states.Register(camStateInterp);
            states.Register(camStateRush);
            states.Register(camStateOffset);
            states.Register(camStateAnimation);

            m_SceneLoadedSubscriber = EventBus.SubscribeWithPriority(MessageKeys.SceneLoaded, 10);
            m_SceneLoadedSubscriber.Handler = OnSceneLoaded;

        }

        public void Prepare()
        {

        }



        /// <summary>
        /// The active state updates first and the shake runs after it, so the shake offset lands on
        /// top of whatever the state did this frame. When MoveNext returns false, the field is
        /// cleared and later ticks skip the shake.
        /// </summary>
        public void Tick()
        {
            states.UpdateActive();

            if (m_ShakeEnumerator != null)
            {
                if (!m_ShakeEnumerator.MoveNext())
                {
                    m_ShakeEnumerator = null;
                }
            }
        }

        //返回相机朝向过初始点较远处的位置
        public float GetDistance()
        {
            // A positive value from SetDistance overrides the config. Otherwise m_CamConfig is
            // read, and that field is null until SetMainCamera has run.
            if (m_IsUseTemporaryDistance)
            {
                return m_TemporaryDistance;
            }

            return m_CamConfig.m_distance;
        }

        //设置相机朝向过初始点较远处的位置
        //设置 <= 0 或逼近0 则清除临时设置 使用默认设置
        public void SetDistance(float dist)
        {
            // For example, SetDistance(15) makes GetDistance return 15 until it is cleared.
            // SetDistance(0), SetDistance(-3) or any value Mathf.Approximately treats as 0 clears
            // the override, and GetDistance falls back to the config distance.
            if (dist <= 0 || Mathf.Approximately(dist, 0))
            {
                m_IsUseTemporaryDistance = false;
            }
            else
            {
                m_IsUseTemporaryDistance = true;
                m_TemporaryDistance = dist;
            }
        }

        float m_TemporaryDistance = 0;   //临时设置的相机朝向过初始点较远处的位置
        bool m_IsUseTemporaryDistance = false; //是否使用临时设置的朝向过初始点较远处的位置


        void OnSceneLoaded(ArmyEvent evt)
        {
            // If no object carries the MainCamera tag, nothing changes. The Animation component is
            // added when missing, so ApplyAnimationClip has one after any load that found a
            // camera.
            GameObject cameraGO = GameObject.FindWithTag("MainCamera");
            if (cameraGO != null)
            {
                SetMainCamera(cameraGO.GetComponent<UnityEngine.Camera>());
                SetIdleTarget(GameGlobals.GetInstance().GetActorManager().MainPlayer.GetTransform());
                m_Anim = cameraGO.GetComponent<UnityEngine.Animation>();
                if (m_Anim == null)
                {
                    m_Anim = cameraGO.AddComponent<UnityEngine.Animation>();
                }
            }
        }

        void SetMainCamera(UnityEngine.Camera camera)
        {
            m_MainCamera = camera;
            // When the camera has no CameraConfig, one is added with distance 20, so GetDistance
            // always has a config once this has run.
            m_CamConfig = m_MainCamera.GetComponent<CameraConfig>();
            if(m_CamConfig == null)
            {
               m_CamConfig = m_MainCamera.gameObject.AddComponent<CameraConfig>();
                m_CamConfig.m_distance = 20;
            }

            #region 场景渲染使用的相机的设置

            m_MainCamera.cullingMask = (Layers.SceneRenderMask | Layers.SceneActorShadowMask | Layers.BattleActorShadowMask);
            m_MainCamera.depth = 0;

            m_MainCamera.nearClipPlane = 10;
            m_MainCamera.farClipPlane = 500;

            m_MainCamera.useOcclusionCulling = false;
            m_MainCamera.layerCullSpherical = true;

            
            m_MainCamera.gameObject.AddComponent<AudioListener>();

            #endregion


            #region 与角色和光效相关的物体使用的相机

            //创建一个相机用来渲染角色、光效、等与场景切换无关的东西
            GameObject emptyObj = new GameObject("CharacterCamera");
            // The child is placed at zero local offset with identity rotation, so it moves and
            // turns with the main camera without per-frame code.
            m_CharacterCamera = emptyObj.AddComponent<UnityEngine.Camera>();
            m_CharacterCamera.transform.parent = m_MainCamera.transform;
            m_CharacterCamera.transform.localPosition = Vector3.zero;
            m_CharacterCamera.transform.localRotation = Quaternion.identity;


            // Depth 20 draws this camera after the main camera (depth 0). Clearing only depth
            // keeps the scene colour, so characters and effects are drawn over it.
            m_CharacterCamera.depth = 20;
            m_CharacterCamera.nearClipPlane = 10;
            m_CharacterCamera.farClipPlane = 500;
            m_CharacterCamera.clearFlags = CameraClearFlags.Depth;
            m_CharacterCamera.isOrthoGraphic = false;
            //处理过光效和人物的摄像机
            m_CharacterCamera.cullingMask = Layers.CharacterAndEffectMask;
            // Field of view and clip planes are copied only once, here. Later changes on the main
            // camera are not carried over to this child.
            m_CharacterCamera.fieldOfView = m_MainCamera.fieldOfView;
            m_CharacterCamera.nearClipPlane = m_MainCamera.nearClipPlane;
            m_CharacterCamera.farClipPlane = m_MainCamera.farClipPlane;
            m_CharacterCamera.useOcclusionCulling = false;
            m_CharacterCamera.layerCullSpherical = true;



            #endregion

            #region 角色阴影相关的摄像机

            // The shadow camera is created only at ApplyShadow.SceneAndActor or higher. Otherwise
            // m_ShadowCamera is left as it was, and a root object named ShadowMesh is destroyed if
            // one exists.
            if (global::Client.Platform.PlatformInfo.GetApplyShadow() >= ApplyShadow.SceneAndActor)
            {
                //创建一个摄像机用来渲染显示阴影的那一部分
                emptyObj = new GameObject("ShadowCamera");
                m_ShadowCamera = emptyObj.AddComponent<UnityEngine.Camera>();
                m_ShadowCamera.transform.parent = m_MainCamera.transform;
                m_ShadowCamera.transform.localPosition = Vector3.zero;
                m_ShadowCamera.transform.localRotation = Quaternion.identity;


                // Depth 5 puts this pass between the main camera (0) and the character camera
                // (20).
                m_ShadowCamera.depth = 5;
                m_ShadowCamera.nearClipPlane = 10;
                m_ShadowCamera.farClipPlane = 500;
                m_ShadowCamera.clearFlags = CameraClearFlags.Depth;
                m_ShadowCamera.isOrthoGraphic = false;

                m_ShadowCamera.cullingMask = Layers.SceneActorShadowMask;
                m_ShadowCamera.fieldOfView = m_MainCamera.fieldOfView;
                m_ShadowCamera.nearClipPlane = m_MainCamera.nearClipPlane;
                m_ShadowCamera.farClipPlane = m_MainCamera.farClipPlane;
                m_ShadowCamera.useOcclusionCulling = false;
                m_ShadowCamera.layerCullSpherical = true;

                emptyObj.AddComponent<x.Game.MonoBehavior.Shadows>();
            }
            else
            {
                emptyObj = GameObject.Find("/ShadowMesh");
                if (emptyObj != null)
                {
                    GameObject.Destroy(emptyObj);
                }
            }
            #endregion
            // The rotation is recorded after setup. SetCullingEnabled then reapplies the
            // remembered flag, which replaces the culling masks assigned above.
            m_MainCameraInitialRotation = m_MainCamera.transform.localRotation;

            SetCullingEnabled(m_IsOn);
        }

        #region  --------------------COMMON FUN------------------------------------


        /// <summary>
        /// f1 is the duration in seconds and f2 the amplitude. In the interp, animation and offset
        /// states, the position is captured so each frame places the camera at that fixed base plus
        /// a random offset. A new call replaces any running shake.
        /// </summary>
        public void StartShake(float f1, float f2)
        {
            if (states.GetActiveState().State == CameraState.S_Interp
                || states.GetActiveState().State == CameraState.S_Animation
                || states.GetActiveState().State == CameraState.S_OffSet)
            {
                Vector3 cameraForward = MainCamera.transform.forward;
                Vector3 initialPos = MainCamera.transform.position;
                m_ShakeInitialPos = initialPos;
                m_ShakeCameraForward = cameraForward;
            }

            m_ShakeEnumerator = Shake(f1, f2);
        }

        public void StopShake()
        {
            // Stops the shake immediately, and the camera stays where the last shake frame left
            // it.
            m_ShakeInitialPos = null;
            m_ShakeEnumerator = null;
        }

        /// <summary>
        /// For example, fTime 0.5 with a steady deltaTime of 0.02 gives about 25 frames, each
        /// offsetting the camera by a random vector up to fAmplitude long. A duration of 0 or less
        /// runs no frames and only clears the base.
        /// </summary>
        IEnumerator Shake(float fTime, float fAmplitude)
        {
            while (fTime > 0)
            {
                fTime -= Time.deltaTime;

                if (m_ShakeInitialPos != null)
                    MainCamera.transform.position = m_ShakeInitialPos.Value + UnityEngine.Random.insideUnitSphere * fAmplitude;
                else
                    MainCamera.transform.position += UnityEngine.Random.insideUnitSphere * fAmplitude;
                yield return null;
            }
            m_ShakeInitialPos = null;

        }

        /// <summary>
        /// 切换到待机状态并设置目标
        /// </summary>
        public void SetIdleTarget(Transform target)
        {
            // If no registered state for S_Idle is an IdleCameraState, the call does nothing. Most
            // state methods below use the same look-up-then-switch pattern.
            IdleCameraState idleState = states.FindState(CameraState.S_Idle) as IdleCameraState;
            if (idleState != null)
            {
                idleState.targetTransform = target;
                states.ChangeState(CameraState.S_Idle);
            }
        }

        /// <summary>
        /// 冲锋状态相机
        /// </summary>
        public void SetRushTarget(Transform targetInterp, float yawOffset)
        {
            RushCameraState rushState = states.FindState(CameraState.S_Rush) as RushCameraState;
            if (rushState != null)
            {
                rushState.targetTransform = targetInterp;
                rushState.yawOffset = yawOffset;
                states.ChangeState(CameraState.S_Rush);
            }
        }

        /// <summary>
        /// 相机插值移动，停在目标点沿相机朝向后退GetDistance()处
        /// </summary>
        public void MoveToPosition(Vector3 pos, Quaternion endRot, float overTime)
        {
            // The end point is pulled back along the camera's current forward, not along endRot.
            // For example, forward (0,0,1), distance 20 and pos (0,0,50) give an eased target of
            // (0,0,30).
            InterpCameraState intState = states.FindState(CameraState.S_Interp) as InterpCameraState;
            if (intState != null)
            {
                intState.duration = overTime;
                intState.lookTarget = null;
                intState.fixedPosition = pos;
                intState.useFixedPosition = false;

                Vector3 cameraForward = m_MainCamera.transform.forward;

                Vector3 cameraPos = pos;
                cameraPos -= cameraForward * GetDistance();

                intState.positionEasing = intState.CreatePositionEasing(cameraPos);
                intState.rotationEasing = intState.CreateRotationEasing(endRot);

                states.ChangeState(CameraState.S_Interp);
            }
        }

        /// <summary>
        /// 相机插值移动，直接停在目标点
        /// </summary>
        public void MoveToPositionFixed(Vector3 pos, Quaternion endRot, float overTime)
        {
            // Unlike MoveToPosition, pos is the end point itself, with no pull-back.
            InterpCameraState intState = states.FindState(CameraState.S_Interp) as InterpCameraState;
            if (intState != null)
            {
                intState.duration = overTime;
                intState.lookTarget = null;

                intState.useFixedPosition = true;
                intState.fixedPosition = pos;
                intState.positionEasing = intState.CreatePositionEasing(pos);
                intState.rotationEasing = intState.CreateRotationEasing(endRot);

                states.ChangeState(CameraState.S_Interp);
            }
        }


        /// <summary>
        /// 相机偏移到对应的点
        /// </summary>
        /// <param name="overTime">经历时间，非速度</param>
        public void OffsetToPosition(Vector3 endPos, Quaternion endRot, float overTime)
        {
            // The position speed is the straight distance from the current camera position to the
            // pulled-back point, divided by overTime. For example, camera at the origin, point at
            // (0,0,30) and overTime 2 give 15. An overTime of 0 gives infinity, or NaN when the
            // distance is also 0.
            OffsetCameraState offSetState = states.FindState(CameraState.S_OffSet) as OffsetCameraState;
            if (offSetState != null)
            {
                offSetState.interpType = InterpType.I_PosRotOffset;
                offSetState.speed = overTime;
                offSetState.pendingTarget = null;

                Vector3 cameraForward = m_MainCamera.transform.forward;
                Vector3 realPos = endPos;
                realPos -= cameraForward * GetDistance();

                offSetState.fixedPosition = endPos;
                offSetState.anchorRotation = endRot;

                Vector3 dir = realPos - m_MainCamera.transform.position;
                float dis = dir.magnitude;

                offSetState.positionSpeed = dis / overTime;
                offSetState.rotationEasing = offSetState.CreateRotationEasing(endRot);

                states.ChangeState(CameraState.S_OffSet);
            }
        }

        public void FollowTransform(Transform trans, float overTime)
        {
            // The pulled-back point uses trans.position at the time of the call. rotationEasing is
            // cleared so only position is eased, and lookTarget keeps the transform until
            // StopFollow clears it.
            InterpCameraState param = states.FindState(CameraState.S_Interp) as InterpCameraState;
            if (param != null)
            {
                param.duration = overTime;

                param.lookTarget = trans;

                Vector3 cameraForward = m_MainCamera.transform.forward;

                Vector3 realPos = trans.position;
                realPos -= cameraForward * GetDistance();
                param.positionEasing = param.CreatePositionEasing(realPos);
                param.rotationEasing = null;

                states.ChangeState(CameraState.S_Interp);
            }
        }

        public void FollowTransformRotation(Transform trans, Quaternion endRot, float overTime)
        {
            InterpCameraState param = states.FindState(CameraState.S_Interp) as InterpCameraState;
            if (param != null)
            {
                param.duration = overTime;

                param.lookTarget = trans;

                Vector3 cameraForward = m_MainCamera.transform.forward;

                Vector3 realPos = trans.position;
                realPos -= cameraForward * GetDistance();
                param.positionEasing = param.CreatePositionEasing(realPos);
                param.rotationEasing = param.CreateRotationEasing(endRot);

                states.ChangeState(CameraState.S_Interp);
            }
        }

        /// <summary>
        /// 相机偏移到目标处
        /// </summary>
        public void OffsetToTransform(Transform trans, float overTime)
        {
            // This uses the position-only offset mode, so rotationEasing is cleared, and the
            // pulled-back point is stored in fixedPosition.
            OffsetCameraState type = states.FindState(CameraState.S_OffSet) as OffsetCameraState;
            if (type != null)
            {
                type.interpType = InterpType.I_PosOffset;
                type.speed = overTime;
                type.pendingTarget = trans;

                Vector3 cameraForward = m_MainCamera.transform.forward;
                Vector3 realPos = trans.position;
                realPos -= cameraForward * GetDistance();


                type.fixedPosition = realPos;
                type.rotationEasing = null;

                states.ChangeState(CameraState.S_OffSet);
            }
        }

        public void OffsetToTransformRotation(Transform trans, Quaternion endRot, float overTime, float speed)
        {
            // Here the caller supplies positionSpeed directly, instead of having it derived from
            // distance and time as in OffsetToPosition.
            OffsetCameraState param = states.FindState(CameraState.S_OffSet) as OffsetCameraState;
            if (param != null)
            {
                param.interpType = InterpType.I_PosRotOffset;
                param.speed = overTime;
                param.positionSpeed = speed;
                param.pendingTarget = trans;

                Vector3 cameraForward = m_MainCamera.transform.forward;
                Vector3 realPos = trans.position;
                realPos -= cameraForward * GetDistance();

                param.fixedPosition = realPos;
                param.rotationEasing = param.CreateRotationEasing(endRot);

                states.ChangeState(CameraState.S_OffSet);
            }
        }

        public TaskRuntime.TaskHandle LoadTask(string res)
        {
            // Runs LoadAnimationRoutine on the task manager under the animation-loading stage and
            // returns the task handle.
            return GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetCameraController().LoadAnimationRoutine(res), TaskStageType.TST_LOAD_ANIMATION);
        }


        public void SetFollowTarget(Transform tran)
        {
            m_SafeCameraTransform = tran;
        }


        public void MoveFollowTarget(Vector3 pos)
        {
            // SetFollowTarget must have been called first. Otherwise m_SafeCameraTransform is null
            // and this throws a NullReferenceException.
            m_SafeCameraTransform.position = pos;
        }

        //主要用于切换场景
        public bool GetCullingEnabled()
        {
            return m_IsOn;
        }

        public void SetCullingEnabled(bool isOn)
        {
            // Both cameras are null-checked, so this can be called before a scene loads. The flag
            // is stored either way, and SetMainCamera reapplies it.
            if (m_CharacterCamera != null)
            {
                if (isOn)
                {
                    m_CharacterCamera.cullingMask = (Layers.CharacterAndEffectMask);
                }
                else
                {
                    m_CharacterCamera.cullingMask = (Layers.BattleCharacterAndEffectMask);
                }
            }

            if (m_MainCamera != null)
            {
                if (isOn)
                {
                    //只恢复地形， 不渲染角色，调整相机只是为了减少fill rate
                    m_MainCamera.cullingMask = Layers.SceneRenderMask;
                }
                else
                {
                    //角色和阴影不渲染
                    m_MainCamera.cullingMask = Layers.SceneRenderMask;
                }

            }

            m_IsOn = isOn;
        }

        public void ApplyAnimationClip(AnimationClip clip)
        {
            if (m_Anim == null)
            {
                Debug.Log("m_Anim is null");
                return;
            }
            // A fixed clip name is used and any clip already under that name is removed first, so
            // each call replaces the previous camera animation.
            string clipName = "CameraAnimClip";

            if (m_Anim.GetClip(clipName) != null)
            {
                m_Anim.RemoveClip(clipName);
            }

            m_Anim.AddClip(clip, clipName);

            AnimationCameraState animState = states.FindState(CameraState.S_Animation) as AnimationCameraState;

            // When no animation state is registered, the clip stays on the Animation component but
            // the camera does not switch.
            if (animState == null) return;

            animState.animation = m_Anim;
            animState.clipName = clipName;
            states.ChangeState(CameraState.S_Animation);
        }

        public IEnumerator LoadAnimationRoutine(string name)
        {
            // The routine polls the load once per frame. A result that is not an AnimationClip,
            // null included, is logged and dropped. A valid clip goes to ApplyAnimationClip, which
            // needs m_Anim to have been set by OnSceneLoaded.
            TaskRuntime.TaskHandle task = GameGlobals.GetInstance().GetResourceManager().LoadAssetAsync<AnimationClip>("Comm/CameraAnimation/" + name);
            if (task == null)
            {
                Debug.LogError("ITask is null");
                yield break;
            }

            while (!task.IsDone())
            {
                yield return null;
            }

            object obj = task.GetResult();
            AnimationClip ac = obj as AnimationClip;

            if (ac == null)
            {
                Debug.LogError("invalid Animation: " + name);
            }
            else
            {
                ApplyAnimationClip(ac);
            }
        }

        public UnityEngine.Camera MainCamera
        {
            get
            {
                return m_MainCamera;
            }
            // Assigning runs the full SetMainCamera setup, so each assignment creates another
            // character camera, and another shadow camera where shadows apply.
            set
            {
                SetMainCamera(value);
            }
        }

        public CameraConfig GetCameraConfig()
        {
            return m_CamConfig;
        }

        public Transform GetFollowTarget()
        {
            return m_SafeCameraTransform;
        }

        public Quaternion GetInitialRotation()
        {
            // The local rotation recorded at the end of the last SetMainCamera. It is not updated
            // as the camera moves.
            return m_MainCameraInitialRotation;
        }

        /// <summary>
        /// Stops following a transform (FollowTransform): the interpolating state drops its look
        /// target, so it no longer moves the camera after it.
        /// </summary>
        public void StopFollow()
        {
            InterpCameraState intState = states.FindState(CameraState.S_Interp) as InterpCameraState;
            if (intState != null)
            {
                // The active state is left unchanged.
                intState.lookTarget = null;
            }
        }

        #endregion
    }
}
