/*
 * Defines the camera behaviours run by CameraStateMachine, each tied to a CameraState value set in
 * its constructor. Every state reads and writes the main camera through the global camera
 * controller. Enter sets up the follow target, rotation or timers, Update repositions the camera
 * each frame, and Exit clears per-run data. Most Update methods place the camera GetDistance()
 * units behind the follow target along the camera's current forward vector, so the rotation
 * decides the view and the position follows from it. Shake, Interp and Offset add a timed random
 * jitter, an eased move or a speed-limited move on top of that placement.
 */
using UnityEngine;
using x.Game;
using Logging;

namespace App.Camera.States
{
    public class CameraStateBase
    {
        public CameraState State;
        /// <summary>
        /// Overwrites the State value chosen by the subclass constructor.
        /// </summary>
        public virtual void Init(CameraState a)
        {
            State = a;
        }

        public virtual void Enter()
        {
            DebugLog.LogInfo("enter state: " + this);
        }

        public virtual void Update()
        {

        }

        public virtual void Exit()
        {

        }
    }

    public class IdleCameraState : CameraStateBase
    {
        public Transform targetTransform;

        public IdleCameraState()
        {
            State = CameraState.S_Idle;
            targetTransform = null;
        }

        /// <summary>
        /// This is an overload, not an override: the one-argument Init from the base class still
        /// exists and leaves targetTransform untouched.
        /// </summary>
        public virtual void Init(CameraState state, Transform lookAt)
        {
            base.Init(state);
            targetTransform = lookAt;
        }

        public override void Enter()
        {
            base.Enter();
            // With no target, Enter keeps the controller's current follow target and rotation.
            if (null != targetTransform)
            {
                GameGlobals.GetInstance().GetCameraController().SetFollowTarget(targetTransform);
                // Resets the camera to the controller's initial rotation, so the forward-based
                // placement in Update starts from a known angle.
                GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation = GameGlobals.GetInstance().GetCameraController().GetInitialRotation();
            }
        }

        public override void Update()
        {
            base.Update();
            // Skips the frame while there is no camera or no follow target.
            if (null == GameGlobals.GetInstance().GetCameraController().MainCamera)
            {
                return;
            }
            if (null == GameGlobals.GetInstance().GetCameraController().GetFollowTarget())
            {
                return;
            }
            Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
            // flatForward keeps only the horizontal part of forward and is not normalized, so the
            // offset shrinks as the camera looks further down. Example: forward (0, -0.6, 0.8),
            // m_offset 2, distance 10 and a target at the origin give (0, 0, 1.6) minus (0, -6,
            // 8), which places the camera at (0, 6, -6.4).
            Vector3 flatForward = forward;
            flatForward.y = 0.0f;
            Vector3 cameraPos = GameGlobals.GetInstance().GetCameraController().GetFollowTarget().transform.position;
            cameraPos = cameraPos + (flatForward * (GameGlobals.GetInstance().GetCameraController().GetCameraConfig().m_offset));
            cameraPos = cameraPos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
            GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = cameraPos;
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

    public class RushCameraState : CameraStateBase
    {
        public Transform targetTransform;
        /// <summary>
        /// Degrees added to the target's yaw when the state is entered.
        /// </summary>
        public float yawOffset;
        public RushCameraState()
        {
            State = CameraState.S_Rush;
            targetTransform = null;
        }

        public virtual void Init(CameraState state, Transform rushTarget)
        {
            base.Init(state);
            targetTransform = rushTarget;
        }

        public override void Enter()
        {
            base.Enter();
            if (null != targetTransform)
            {
                // Builds the camera rotation from the controller's initial pitch and roll plus the
                // target's yaw and yawOffset. A target at yaw 90 with yawOffset 30 gives a camera
                // yaw of 120. cam_rot is a local copy, so nothing changes until it is assigned to
                // localRotation.
                Quaternion cam_rot = GameGlobals.GetInstance().GetCameraController().GetInitialRotation();
                Quaternion target_rot = targetTransform.rotation;
                Vector3 target_euler = target_rot.eulerAngles;
                target_euler.x = cam_rot.eulerAngles.x;
                target_euler.y += yawOffset;
                target_euler.z = cam_rot.eulerAngles.z;
                cam_rot.eulerAngles = target_euler;
                GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation = cam_rot;
                GameGlobals.GetInstance().GetCameraController().SetFollowTarget(targetTransform);	//设置看向目标，避免其他情况导致相机朝向改变
            }
        }

        public override void Update()
        {
            base.Update();
            if (null == GameGlobals.GetInstance().GetCameraController().MainCamera)
            {
                return;
            }
            if (null == GameGlobals.GetInstance().GetCameraController().GetFollowTarget())
            {
                return;
            }
            Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
            Vector3 cameraPos = GameGlobals.GetInstance().GetCameraController().GetFollowTarget().transform.position;
            // Uses the same behind-the-target placement as the idle state, but with no horizontal
            // offset.
            cameraPos = cameraPos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
            GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = cameraPos;
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

    public class AnimationCameraState : CameraStateBase
    {
        public UnityEngine.Animation animation;
        public string clipName;

        public AnimationCameraState()
        {
            State = CameraState.S_Animation;
        }

        public virtual void Init(CameraState state, Transform rushTarget)
        {
            // Takes a transform but only stores the state value; animation and clipName are set
            // through the public fields.
            base.Init(state);
        }

        public override void Enter()
        {
            base.Enter();

            // Unity's object test means a missing or destroyed Animation component skips playback.
            // Exit disables the component again so the clip stops driving the camera.
            if (animation)
            {
                animation.enabled = true;
                animation.Play(clipName);
            }
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Exit()
        {
            base.Exit();

            if (animation)
            {
                animation.enabled = false;
            }
        }
    }

    public class ShakeCameraState : CameraStateBase
    {
        public float shakeDuration;
        /// <summary>
        /// Seconds of shake left; reloaded from shakeDuration on each Enter.
        /// </summary>
        float remainingTime;
        public float shakeAmount;
        public ShakeCameraState()
        {
            State = CameraState.S_Shake;
        }

        public override void Init(CameraState state)
        {
            base.Init(state);
        }

        public override void Enter()
        {
            base.Enter();

            remainingTime = shakeDuration;
        }

        public override void Update()
        {
            base.Update();
            if (null == GameGlobals.GetInstance().GetCameraController().MainCamera)
            {
                return;
            }

            if (null == GameGlobals.GetInstance().GetCameraController().GetFollowTarget())
            {
                return;
            }

            // The position is rebuilt from the target every frame before the jitter is added, so
            // the random offsets do not add up across frames. Each frame lands at most shakeAmount
            // away from the follow position.
            Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
            Vector3 cameraPos = GameGlobals.GetInstance().GetCameraController().GetFollowTarget().transform.position;
            cameraPos = cameraPos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
            GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = cameraPos;

            if (remainingTime > 0)
            {
                remainingTime -= Time.deltaTime;

                GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position += UnityEngine.Random.insideUnitSphere * shakeAmount;
            }
        }

        public override void Exit()
        {
            remainingTime = 0f;
        }
    }

    public class InterpCameraState : CameraStateBase
    {
        public InterpType interpType;

        public float duration;   //插值时间
        /// <summary>
        /// Seconds of easing already played, clamped to duration. Enter does not reset it, so a run
        /// starts from zero only after Exit or the timeout branch in Update has cleared it.
        /// </summary>
        public float elapsed;

        float remainingTime;            //剩余时间
        public Transform lookTarget;
        public Transform currentTarget;
        /// <summary>
        /// Update uses the eased moves only when they are not null, evaluating them at elapsed.
        /// CreatePositionEasing and CreateRotationEasing build them from the camera's current pose.
        /// </summary>
        public global::App.VectorTweening.EaseTween positionEasing;
        public App.Tweening.RotationEasing rotationEasing;
        public UnityEngine.Vector3 fixedPosition;
        /// <summary>
        /// When there is no target, true moves the camera to fixedPosition itself, and false moves
        /// it to a point GetDistance() behind fixedPosition along forward.
        /// </summary>
        public bool useFixedPosition;

        public InterpCameraState()
        {
            State = CameraState.S_Interp;
        }

        public override void Init(CameraState state)
        {
            base.Init(state);
        }

        public override void Enter()
        {
            base.Enter();

            remainingTime = duration;
            currentTarget = lookTarget;

            if (currentTarget)
            {
                GameGlobals.GetInstance().GetCameraController().SetFollowTarget(currentTarget);
            }

            // A zero duration runs one Update straight away, so the final pose is applied on
            // entry.
            if (Mathf.Approximately(remainingTime, 0))
            {
                Update();
            }
        }

        //获取插值信息
        public global::App.VectorTweening.EaseTween CreatePositionEasing(Vector3 targetPos) 
        {
            // The start is the camera's position at call time and the length is the current
            // duration, so duration must be set before this is called.
            return new global::App.VectorTweening.EaseTween(GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position, targetPos, duration, EasingType.Linear);
        }

        public App.Tweening.RotationEasing CreateRotationEasing(Quaternion targetRot)
        {
            return new App.Tweening.RotationEasing(GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation, targetRot, duration, EasingType.Linear);
        }

        /// <summary>
        /// The follow block skips the frame when GetFollowTarget() is absent, as the other states do.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (currentTarget)
            {
                if (null == GameGlobals.GetInstance().GetCameraController().MainCamera)
                {
                    return;
                }

                if (null == GameGlobals.GetInstance().GetCameraController().GetFollowTarget())
                {
                    return;
                }

                // This placement is overwritten further down whenever positionEasing is set.
                Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
                Vector3 cameraPos = GameGlobals.GetInstance().GetCameraController().GetFollowTarget().transform.position;
                cameraPos = cameraPos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
                GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = cameraPos;
            }

            // The easing runs while remainingTime is not negative, so a duration of 0 still runs
            // once. Both timers advance by Time.fixedDeltaTime per call, not by frame time. With
            // duration 1 and a fixedDeltaTime of 0.02, the move finishes after about 50 calls
            // however long the frames are.
            if (remainingTime >= 0)
            {
                remainingTime -= Time.fixedDeltaTime;
                elapsed += Time.fixedDeltaTime;

                if (elapsed >= duration)
                {
                    elapsed = duration;
                }

                if (positionEasing != null)
                {
                    // Evaluates first and retargets afterwards, so a moving target is chased: each
                    // frame pushes the tween's end point to the spot GetDistance() behind the
                    // target.
                    GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = positionEasing.Evaluate(elapsed);

                    Vector3 camera_forwards = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
                    Vector3 targetPos = Vector3.zero;

                    if (currentTarget != null)
                    {
                        targetPos = currentTarget.position;
                        targetPos = targetPos - (camera_forwards * GameGlobals.GetInstance().GetCameraController().GetDistance());
                        positionEasing.SetTarget(targetPos);
                    }
                    else
                    {
                        if (true == useFixedPosition)
                        {
                            targetPos = this.fixedPosition;
                        }
                        else
                        {
                            targetPos = this.fixedPosition;
                            targetPos = targetPos - (camera_forwards * GameGlobals.GetInstance().GetCameraController().GetDistance());
                        }

                        positionEasing.SetTarget(targetPos);
                    }
                }

                if (rotationEasing != null)
                {
                    GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation = rotationEasing.Evaluate(elapsed);
                }

                if (currentTarget != null)
                {
                    GameGlobals.GetInstance().GetCameraController().SetFollowTarget(currentTarget);	//设置看向目标，避免其他情况导致相机朝向改变
                }
            }
            else            //超时重置
            {
                // After time runs out, elapsed is held at zero and the camera stays where the last
                // eased step put it.
                elapsed = 0f;
            }
        }

        public override void Exit()
        {
            remainingTime = 0;
            elapsed = 0;
            currentTarget = null;
        }
    }

    public class OffsetCameraState : CameraStateBase
    {
        public InterpType interpType;

        /// <summary>
        /// Copied into target on Enter, so set this field, not target, before switching to the
        /// state.
        /// </summary>
        public Transform pendingTarget;         //偏移被插值的对象
        public Transform target;
        public UnityEngine.Vector3 anchorPosition;
        public UnityEngine.Vector3 fixedPosition;
        public UnityEngine.Quaternion anchorRotation;
        public App.Tweening.RotationEasing rotationEasing;          //插值信息

        /// <summary>
        /// Units per second for the I_PosOffset move. Exit sets it to zero, so it must be set again
        /// before each entry.
        /// </summary>
        public float speed;   //差值速度
        public float duration;   //插值时间设置值
        // Units per second of the I_PosRotOffset move; OffsetToPosition derives it as distance
        // over time.
        public float positionSpeed;

        float remainingTime;            //剩余时间
        float elapsed;

        public OffsetCameraState()
        {
            State = CameraState.S_OffSet;
        }

        public override void Init(CameraState state)
        {
            base.Init(state);
        }

        public override void Enter()
        {
            base.Enter();
            remainingTime = duration;

            target = pendingTarget;
        }

        public App.Tweening.RotationEasing CreateRotationEasing(Quaternion targetRot)
        {
            return new App.Tweening.RotationEasing(GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation, targetRot, duration, EasingType.Linear);
        }

        public override void Update()
        {
            base.Update();

            // Only I_PosOffset and I_PosRotOffset move the camera; any other interpType leaves it
            // untouched.
            if (interpType == InterpType.I_PosOffset)
            {
                Vector3 deltaTrans = Vector3.zero;
                Vector3 currVec = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position;

                Vector3 targetVec = Vector3.zero;
                Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;
                if (target != null)
                {
                    targetVec = target.position;
                    targetVec = targetVec - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
                }
                else
                {
                    // Without a target, I_PosOffset aims at fixedPosition itself, while
                    // I_PosRotOffset below pulls fixedPosition back by GetDistance().
                    targetVec = this.fixedPosition;
                }

                deltaTrans = targetVec - currVec;

                // Moves a fixed step toward the goal while it is more than one unit away; speed 10
                // with a 0.02 s frame gives 0.2 units per frame. Within one unit the camera stops
                // and switches to following the target.
                if (deltaTrans.magnitude > 1)
                {
                    deltaTrans = deltaTrans.normalized * Time.deltaTime * this.speed;

                    currVec = currVec + deltaTrans;

                    GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = currVec;	//相机插值到目标偏移位置
                }
                else
                {
                    if (target != null)
                    {
                        GameGlobals.GetInstance().GetCameraController().SetFollowTarget(target);	//设置看向目标，避免其他情况导致相机朝向改变
                    }
                }
            }
            else if (interpType == InterpType.I_PosRotOffset)
            {
                Vector3 foV = Vector3.zero;
                Vector3 cameraPos = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position;
                Vector3 forward = GameGlobals.GetInstance().GetCameraController().MainCamera.transform.forward;

                Vector3 target_pos = Vector3.zero;
                if (target != null)
                {
                    target_pos = target.position;
                    target_pos = target_pos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
                }
                else
                {
                    target_pos = this.fixedPosition;
                    target_pos = target_pos - (forward * GameGlobals.GetInstance().GetCameraController().GetDistance());
                }

                foV = target_pos - cameraPos;

                if (foV.magnitude > 1)
                {
                    Vector3 deltaTrans = Vector3.zero;
                    deltaTrans = foV.normalized * Time.deltaTime * this.positionSpeed;
                    cameraPos = cameraPos + deltaTrans;
                    GameGlobals.GetInstance().GetCameraController().MainCamera.transform.position = cameraPos;

                    // Rotation eases only while the camera is still travelling and time remains,
                    // advancing with frame time here. If the position arrives first, the rotation
                    // stops part way.
                    if (rotationEasing != null && remainingTime > 0f)
                    {
                        remainingTime -= Time.deltaTime;
                        elapsed += Time.deltaTime;

                        if (elapsed >= duration)
                        {
                            elapsed = duration;
                        }

                        GameGlobals.GetInstance().GetCameraController().MainCamera.transform.localRotation = rotationEasing.Evaluate(elapsed);
                    }
                }
                else
                {
                    if (target != null)
                    {
                        GameGlobals.GetInstance().GetCameraController().SetFollowTarget(target);	//设置看向目标，避免其他情况导致相机朝向改变
                    }
                }
            }
        }

        public override void Exit()
        {
            speed = 0f;
            remainingTime = 0f;
            elapsed = 0f;
            target = null;
        }
    }
}
