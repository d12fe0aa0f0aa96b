/*
 * Drives one in-game character built around a root GameObject that carries a CharacterController,
 * a character model, an optional vehicle, weapons and effects. Character, vehicle and weapon
 * prefabs load asynchronously in task-manager coroutines; each swap re-caches the named sockets
 * and raises ModelChanged. Rush and path moves are stored as a single enumerator that only Tick
 * advances, and Tick also updates skills, buffs, special states, the animator and the flash. A
 * newer move reports Interrupted to the callback of the one it replaces. In battle, OnDamage
 * writes hp and buff changes to the unit in the battle data and may call Die, and Dispose tears
 * the actor down and destroys the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using static x.Game.BattleField;
using x.Game.MonoBehavior;

namespace Actor
{
    public class ActorController
    {
        /// <summary>
        /// <para>把物体挂到挂载点上</para>
        /// <para>同时修改物体的层以及它所有的子物体</para>
        /// </summary>
        /// <param name="obj"> 需要挂载的对象 </param>
        /// <param name="socketName"> 挂载点名称 </param>
        public void AttachToSocket(GameObject obj, string socketName)
        {
            // The object takes the root's layer before any check, so it keeps that layer even when
            // the method returns early. On success it is reparented with unit scale and identity
            // local position and rotation, so any offset in the attached prefab is dropped.
            Layers.SetGameObjectLayerRecursively(obj, root.layer);
            // FindSocket falls back to the model, or to the root, when no child has this name. An
            // unknown socket name therefore attaches the object at the model's origin rather than
            // reaching the log branch.
            GameObject socket = FindSocket(socketName);
            if (socket == null)
            {
                Logging.DebugLog.LogInfo("Can't find socket: " + socketName);
                return;
            }

            if (!obj) 
            {
                return;
            }

            obj.transform.parent = socket.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Shared by value with the subsystems built in the constructor, each of which receives
        /// this controller.
        /// </summary>
        private App.Players.ActorInfo actorInfo;
        private CharacterController characterController;
        private GameObject root;
        /// <summary>
        /// The current character model: the default placeholder at first, then the loaded prefab.
        /// It is null while ChangeModelRoutine waits for a load, and while riding it is parented to
        /// the vehicle's Saddle.
        /// </summary>
        private GameObject model;
        /// <summary>
        /// The mount instance built by DriveRoutine, or null when not riding.
        /// </summary>
        private GameObject vehicle;
        /// <summary>
        /// The instance created by the last ChangeModelRoutine. Once that routine finishes it is
        /// the same object as model, and the next model change destroys it first.
        /// </summary>
        private GameObject loadedModel;
        private ActorType actorType;
        private ActorConfig modelConfig;
        private ActorConfig vehicleConfig;

        /// <summary>
        /// The one active rush or path move. Only Tick advances it, so a move started by RushTo or
        /// MoveToGround does nothing until Tick runs.
        /// </summary>
        private System.Collections.IEnumerator moveRoutine;
        private App.Animation.ActorAnimator animator;
        private Skills.SkillCaster skillCaster;
        private CastRequests.CastRequest battleData;
        /// <summary>
        /// The callback of the latest RushTo or MoveToGround. It is told Interrupted when another
        /// move replaces it or StopMove is called.
        /// </summary>
        private System.Action<MoveResult> currentMoveCallback;
        private Game.Battle.Buffs.BuffController buffController;
        private App.SpecialStates.SpecialStateManager specialStateManager;
        private App.Characters2.CharacterFlash characterFlash;
        private List<GameObject> weapons;
        private WeaponConfig currentWeaponConfig;
        private GameObject effect;
        private GameObject secondaryEffect;
        /// <summary>
        /// The explicit lists back the two events so that Dispose can drop every subscriber at
        /// once.
        /// </summary>
        private List<Actor.ModelChangedHandler> modelChangedHandlers;
        private List<Actor.ActorDestroyedHandler> destroyedHandlers;
        private bool useNavMesh;
        private bool moveWithController;
        /// <summary>
        /// The last mode given to SetAttackMode. Die picks its death effect from it.
        /// </summary>
        private int attackMode;

        public event Actor.ModelChangedHandler ModelChanged
        {
            add { modelChangedHandlers.Add(value); }
            remove { modelChangedHandlers.Remove(value); }
        }

        private void RaiseModelChanged(ModelType modelType)
        {
            // Handlers run over a snapshot copy, so a handler may subscribe or unsubscribe during
            // the raise without breaking the loop.
            foreach (Actor.ModelChangedHandler i in modelChangedHandlers.ToArray())
            {
                i(modelType);
            }
        }


        public event Actor.ActorDestroyedHandler Destroyed
        {
            add { destroyedHandlers.Add(value); }
            remove { destroyedHandlers.Remove(value); }
        }

        private void RaiseDestroyed(ActorController actor)
        {
            foreach (Actor.ActorDestroyedHandler i in destroyedHandlers.ToArray())
            {
                i(actor);
            }
        }

        /// <summary>
        /// Player kinds share one layer. Any type not listed falls to layer 0, which is Unity's
        /// Default layer.
        /// </summary>
        public static int GetLayer(ActorType type)
        {
            switch (type)
            {
                case ActorType.MainPlayer:
                case ActorType.ClientPlayer:
                    return Layers.Player;
                case ActorType.Monster:
                    return Layers.Monster;
                case ActorType.NPC:
                    return Layers.NPC;
                case ActorType.BattleActor:
                    return Layers.BattleActor;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Non-null while a model change is pending. ChangeModelRoutine clears it at its end, which
        /// is what IsModelReady checks.
        /// </summary>
        private TaskRuntime.TaskHandle changeModelTask;
        /// <summary>
        /// Holds the asset load task of the latest weapon load, kept only so Dispose can stop it.
        /// </summary>
        private TaskRuntime.TaskHandle weaponLoadTask;
        private TaskRuntime.TaskHandle driveTask;

        /// <summary>
        /// Set as soon as a model load starts, before the prefab arrives, so GetActorName reports
        /// the requested model even mid-load.
        /// </summary>
        private string modelName;
        /// <summary>
        /// An empty string after a dismount. ChangeModelRoutine calls Drive again with this name
        /// after each model swap, so the new model is put back on the mount.
        /// </summary>
        private string vehicleName;

        public override string ToString()
        {
            // Reads Uid through ActorInfo, so a call before actorInfo is assigned in the
            // constructor would throw.
            return string.Format("{0}[{1}]", actorType, GetActorInfo().Uid);
        }

        public ActorController(string name, ActorType type)
        {
            weapons = new List<GameObject>();
            modelChangedHandlers = new List<Actor.ModelChangedHandler>();
            destroyedHandlers = new List<Actor.ActorDestroyedHandler>();
            useNavMesh = true;
            moveWithController = true;

            actorType = type;
            // This root owns everything else the actor shows: the model, the vehicle, sockets,
            // weapons and attached effects all live under it, and Dispose destroys it.
            root = new GameObject(name);
            root.layer = GetLayer(type);
            if (type == ActorType.MainPlayer)
            {
                // Only the main player's root survives scene loads. Every other actor is destroyed
                // with its scene.
                UnityEngine.Object.DontDestroyOnLoad(root);
            }

            // A placeholder model, loaded synchronously, stands in until the first ChangeModel
            // completes.
            GameObject blankModelPrefab = App.GameGlobals.Instance().GetResourceManager().LoadAsset<GameObject>("Comm/DefaultActor_Default");
            model = UnityEngine.Object.Instantiate(blankModelPrefab) as GameObject;
            model.transform.parent = root.transform;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            // This can be null if the placeholder has no ActorConfig. GetModelConfig then returns
            // the actor manager's player config instead.
            modelConfig = model.GetComponent<ActorConfig>();

            // The starting capsule is 2 tall with radius 0.5 and center y 1, so it spans local y 0
            // to 2 and stands on the root's origin. Each loaded model or vehicle with an
            // ActorConfig resizes it.
            characterController = root.AddComponent<CharacterController>();
            characterController.stepOffset = 1f;//High step may be slow down the actors, we just use 1.
            characterController.radius = 0.5f;
            characterController.height = 2f;
            characterController.center = new Vector3(0f, 1f);
            animator = new App.Animation.ActorAnimator(this);

            skillCaster = new Skills.SkillCaster(this);
            characterFlash = new App.Characters2.CharacterFlash(this);

            actorInfo = new App.Players.ActorInfo(this);

            buffController = new Game.Battle.Buffs.BuffController(this);
            specialStateManager = new App.SpecialStates.SpecialStateManager(this);

            // A value of 1 means unscaled. speedScale multiplies rush steps, path steps and turn
            // speed; animationRate is only pushed to the animator by SetAnimationRate; turnRate is
            // only stored.
            speedScale = 1f;
            animationRate = 1f;
            turnRate = 1f;

            // This stores the visible flag and enables the placeholder's renderers. With no
            // weapons yet, SetWeaponsVisible only records its flag.
            SetVisible(true);
            SetWeaponsVisible(true);
        }

        ~ActorController()
        {
        }

        /// <summary>
        /// The owner must call this once per frame. Movement and the per-actor subsystems advance
        /// only here.
        /// </summary>
        public void Tick()
        {
            if (moveRoutine != null)
            {
                // The routine is held in a local because MoveNext can run a move callback that
                // starts a new move through RushTo or MoveToGround. The field is cleared only if
                // it still holds the routine that just finished, so a move started from inside the
                // callback survives.
                System.Collections.IEnumerator routine = moveRoutine;
                if (!routine.MoveNext() && moveRoutine == routine)
                {
                    moveRoutine = null;
                }
            }

            skillCaster.UpdateSkills();
            buffController.TickRoutine();
            specialStateManager.Reset();
            animator.Update();
            characterFlash.UpdateFlash();
        }

        /// <summary>
        /// Empty names are ignored. A change that is still pending is stopped first, so only the
        /// last requested model is applied.
        /// </summary>
        public void ChangeModel(string name, ActorConfigInitInfo initInfo)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            Logging.DebugLog.LogInfo("change model: " + name);
            if (changeModelTask != null && !changeModelTask.IsDone())
            {
                TaskRuntime.TaskManager.Instance().StopTask(changeModelTask, null);
            }

            changeModelTask = TaskRuntime.TaskManager.Instance().StartCoroutine(ChangeModelRoutine(name, initInfo), 0u);
        }

        /// <summary>
        /// Any earlier drive routine is stopped, finished or not. An empty name makes DriveRoutine
        /// dismount only.
        /// </summary>
        public void Drive(string name)
        {
            Debug.Log("drive: " + name);
            if (driveTask != null)
            {
                TaskRuntime.TaskManager.Instance().StopTask(driveTask, null);
            }

            driveTask = TaskRuntime.TaskManager.Instance().StartCoroutine(DriveRoutine(name), 0u);
        }

        /// <summary>
        /// Visibility is re-applied first so the renderers of a newly built model or vehicle match
        /// the stored visible flag before listeners run.
        /// </summary>
        private void OnModelChanged(ModelType modelType)
        {
            SetVisible(visible);
            RaiseModelChanged(modelType);
        }

        /// <summary>
        /// A primary effect hides the secondary effect while it exists. For example,
        /// SetSecondaryEffect("a") then SetEffect("b") deactivates a; a later SetEffect("")
        /// destroys b and reactivates a. Asking for the name already shown does nothing.
        /// </summary>
        public void SetEffect(string name)
        {
            if (effect != null)
            {
                if (effect.name != name)
                {
                    UnityEngine.Object.Destroy(effect);
                    effect = null;
                }
                else
                {
                    return;
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                GameObject effectObject = App.GameGlobals.Instance().GetResourceManager().LoadAsset<GameObject>("Comm/CommEffect/" + name);
                effectObject = UnityEngine.Object.Instantiate(effectObject) as GameObject;
                // FindSocket falls back to the model or the root, so the effect always gets a
                // parent even without an FX_Top child.
                effectObject.transform.parent = FindSocket("FX_Top").transform;
                effectObject.transform.localPosition = Vector3.zero;
                // Instantiated objects get a "(Clone)" suffix, so the name is reset to the
                // requested one; the same-name check above compares against it.
                effectObject.name = name;
                effect = effectObject;
                Layers.SetGameObjectLayerRecursively(effect, Layers.Effect);
                SetSecondaryEffectActive(false);
                return;
            }

            // This is reached only for an empty or null name, after any old effect was destroyed.
            SetSecondaryEffectActive(true);
        }

        private void SetSecondaryEffectActive(bool active)
        {
            if (secondaryEffect != null)
            {
                secondaryEffect.gameObject.SetActive(active);
            }
        }

        public void SetSecondaryEffect(string name)
        {
            // A new secondary effect starts active even if a primary effect is present. Only
            // SetEffect toggles its active state.
            if (secondaryEffect != null)
            {
                if (secondaryEffect.name == name)
                {
                    return;
                }

                UnityEngine.Object.Destroy(secondaryEffect);
                secondaryEffect = null;
            }

            if (!string.IsNullOrEmpty(name))
            {
                GameObject effectObject = App.GameGlobals.Instance().GetResourceManager().LoadAsset<GameObject>("Comm/CommEffect/" + name);
                effectObject = UnityEngine.Object.Instantiate(effectObject) as GameObject;
                effectObject.transform.parent = FindSocket("FX_Top").transform;
                effectObject.transform.localPosition = Vector3.zero;
                effectObject.name = name;
                secondaryEffect = effectObject;
            }
        }

        public List<int> GetBuffIds()
        {
            return buffController.GetActiveBuffIds();
        }

        /// <summary>
        /// 坐骑模型
        /// </summary>
        private System.Collections.IEnumerator DriveRoutine(string name)
        {
            // Any current mount is removed first. The model goes back under the root at its
            // origin, and the vehicle and its config are dropped.
            if (vehicle != null)
            {
                model.transform.parent = root.transform;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                UnityEngine.Object.Destroy(vehicle);
                vehicle = null;
                vehicleConfig = null;
            }

            // An empty name is a plain dismount. vehicleName is cleared so that later model
            // changes no longer remount.
            if (String.IsNullOrEmpty(name))
            {
                OnModelChanged(ModelType.Vehicle);
                animator.ApplyAnimMode(App.Animation.ActorAnimator.AnimMode.Normal);
                vehicleName = "";
                yield break;
            }

            // Vehicles load from the same CharacterPrefabs folder as character models.
            TaskRuntime.TaskHandle modelTask = App.Assets.ResourceManager.GetInstance().LoadAssetAsync<GameObject>("CharacterPrefabs/" + name);
            if (modelTask == null)
            {
                Debug.LogError("ITask is null");
                yield break;
            }

            while (!modelTask.IsDone())
            {
                yield return null;
            }

            object modelResult = modelTask.GetResult();
            // The loader may return the prefab wrapped in a CacheHandle, which is unwrapped before
            // the type check.
            Handles.CacheHandle modelHolder = modelResult as Handles.CacheHandle;
            if (modelHolder != null)
            {
                modelResult = modelHolder.GetValue();
            }

            modelResult = modelResult as GameObject;
            if (modelResult == null)
            {
                Debug.LogError("invalid model name: " + name);
                yield break;
            }

            vehicleName = name;
            vehicle = UnityEngine.Object.Instantiate(modelResult as GameObject) as GameObject;
            // The vehicle stays unconfigured for one frame after it is instantiated; the setup
            // below runs on the next frame.
            yield return null;

            Layers.SetGameObjectLayerRecursively(vehicle, root.layer);

            //Recover Vehicle events
            DependencyInfo_ActorConfig dependencyInfo = vehicle.GetComponent<DependencyInfo_ActorConfig>();
            if (dependencyInfo != null)
            {
                // The vehicle's dependency component is restored with the vehicle init info, not
                // the caller's character init info.
                dependencyInfo.RecoveryActor(ActorConfigInitInfo.CreateVehicle());
            }

            vehicle.transform.parent = root.transform;
            vehicle.transform.localPosition = Vector3.zero;
            vehicle.transform.localRotation = Quaternion.identity;
            // Transform.Find matches only a direct child or a slash path, so the Saddle must sit
            // directly under the vehicle's root.
            Transform saddle = vehicle.transform.Find("Saddle");
            if (model != null)
            {
                model.transform.parent = saddle;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
            }

            // With a vehicle config the capsule takes the mount's size. For example, m_height 3
            // and m_radius 1 give height 3, radius 1 and center y 1.5.
            vehicleConfig = vehicle.GetComponent<ActorConfig>();
            if (vehicleConfig != null)
            {
                characterController.height = vehicleConfig.m_height;
                characterController.radius = vehicleConfig.m_radius;
                characterController.center = new Vector3(0f, vehicleConfig.m_height * 0.5f, 0f);
            }

            // The hierarchy changed, so sockets are searched again from the root, which now
            // contains the vehicle with the model inside it.
            CacheSockets();
            if (model != null)
            {
                // The model is re-layered after being reparented under the saddle.
                Layers.SetGameObjectLayerRecursively(model, root.layer);
            }
            OnModelChanged(ModelType.Vehicle);

            animator.ApplyAnimMode(App.Animation.ActorAnimator.AnimMode.Ride);
        }

        /// <summary>
        /// 模型
        /// </summary>
        private System.Collections.IEnumerator ChangeModelRoutine(string name, ActorConfigInitInfo initInfo)
        {
            // After an earlier change has finished, loadedModel and model are the same object.
            // Unity defers Destroy until the end of the frame, so the steps below still see it as
            // the current model during this frame.
            if (loadedModel != null)
            {
                UnityEngine.Object.Destroy(loadedModel);
            }

            // The load starts before the old model is taken down, so loading overlaps the teardown
            // below.
            TaskRuntime.TaskHandle modelTask = App.Assets.ResourceManager.GetInstance().LoadAssetAsync<GameObject>("CharacterPrefabs/" + name);
            if (modelTask == null)
            {
                Debug.LogError("ITask is null");
                yield break;
            }

            // Effects are detached to the scene root so they survive while the old model goes
            // away. They are reattached to the new model's FX_Top once it exists.
            if (effect != null)
            {
                effect.transform.parent = null;
            }

            if (secondaryEffect != null)
            {
                secondaryEffect.transform.parent = null;
            }

            GameObject previousModel = null;
            // The old model is detached and hidden, and a blank model is set as model with a null
            // config just long enough to raise ModelChanged. After it is destroyed, model stays
            // null during the load: GetModelConfig falls back to the player config and FindSocket
            // returns the root.
            if (model != null)
            {
                GameObject item = App.Assets.ResourceManager.GetInstance().LoadAsset<GameObject>("CharacterPrefabs/blank_model");
                previousModel = model;
                previousModel.transform.parent = null;
                previousModel.SetActive(false);
                model = UnityEngine.Object.Instantiate(item) as GameObject;
                modelConfig = null;
                OnModelChanged(ModelType.Actor);
                UnityEngine.Object.DestroyImmediate(model);
                model = null;
            }

            modelName = name;

            while (!modelTask.IsDone())
            {
                yield return null;
            }

            object modelResult = modelTask.GetResult();
            if (modelResult == null)
            {
                Debug.LogError("invalid model name: " + name);
                yield break;
            }

            if (modelResult is Handles.CacheHandle)
            {
                modelResult = (modelResult as Handles.CacheHandle).GetValue();
            }

            GameObject modelPrefab = modelResult as GameObject;
            GameObject newModel = UnityEngine.Object.Instantiate(modelPrefab) as GameObject;
            newModel.transform.parent = root.transform;
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localRotation = Quaternion.identity;
            // The new instance is recorded before the two frame waits. If another ChangeModel
            // stops this routine during the waits, the next routine destroys this instance first.
            loadedModel = newModel;
            yield return null;
            yield return null;

            // The new object becomes model only two frames after it is instantiated.
            model = loadedModel;
            // Only the exact name "blank_model" marks a blank actor, and ApplyWeaponConfig then
            // creates no weapons.
            isBlankModel = name == "blank_model";

            CacheSockets();
            modelConfig = model.GetComponent<ActorConfig>();
            if (modelConfig != null)
            {
                // The capsule takes its size from the model config. For example, m_height 2.4
                // gives center y 1.2.
                characterController.height = modelConfig.m_height;
                characterController.radius = modelConfig.m_radius;
                characterController.center = new Vector3(0f, modelConfig.m_height * 0.5f, 0f);
            }

            DependencyInfo_ActorConfig dependencyInfo = model.GetComponent<DependencyInfo_ActorConfig>();
            if (dependencyInfo != null)
            {
                dependencyInfo.RecoveryActor(initInfo);
            }

            Layers.SetGameObjectLayerRecursively(model.gameObject, root.layer);

            if (effect != null)
            {
                effect.transform.parent = FindSocket("FX_Top").transform;
                effect.transform.localPosition = Vector3.zero;
            }

            if (secondaryEffect != null)
            {
                secondaryEffect.transform.parent = FindSocket("FX_Top").transform;
                secondaryEffect.transform.localPosition = Vector3.zero;
            }

            // The last weapon config is applied again. This destroys the weapon instances left on
            // the old model and builds new ones on the new model's sockets.
            ApplyWeaponConfig(currentWeaponConfig);

            OnModelChanged(ModelType.Actor);
            // The old model is destroyed only after listeners have seen the new one.
            if (previousModel != null)
            {
                UnityEngine.Object.DestroyImmediate(previousModel);
            }

            // The new model starts under the root, so a rider is put back on the mount by running
            // the whole drive again, which rebuilds the vehicle.
            if (!string.IsNullOrEmpty(vehicleName))
            {
                Drive(vehicleName);
            }
            // Clearing the handle makes IsModelReady true and lets waiting path moves proceed.
            changeModelTask = null;
        }

        /// <summary>
        /// 把角色齐步移动到目标位置，如果另一个移动未完成，目标回调中以Interrupted返回。
        /// </summary>
        /// <param name="rushMode">冲锋动画序号，从1开始</param>
        /// <param name="speed">速度。如果这个参数不大于0，则使用动画的冲锋速度</param>
        public void RushTo(Vector3 position, int rushMode, float speed, Action<MoveResult> moveCallback)
        {
            // Only a move that is still pending is told Interrupted. The new move does not start
            // until the next Tick.
            if (moveRoutine != null && currentMoveCallback != null)
            {
                currentMoveCallback(MoveResult.Interrupted);
            }

            currentMoveCallback = moveCallback;
            moveRoutine = RushRoutine(position, rushMode, speed, moveCallback);
        }

        private System.Collections.IEnumerator RushRoutine(Vector3 pos, int rushMode, float speed, Action<MoveResult> moveCallback)
        {
            MoveResult moveResult = MoveResult.Success;

            bool arrived = false;
            animator.SetRush(rushMode);
            // rushMode is a 1-based index into m_rush, so it must lie between 1 and the array
            // length. The clip length only gates the loop: a clip of length 0 skips all stepping
            // and goes straight to SetPosition.
            float rushLength = GetModelConfig().m_anims.m_rush[rushMode - 1].length;
            while (rushLength > 0f)
            {
                Vector3 startPosition = root.transform.position;
                // Direction and distance are horizontal only, and both are taken again each frame
                // from the current position.
                Vector3 direction = pos - startPosition;
                direction.y = 0f;
                float distance = direction.magnitude;
                direction.Normalize();
                root.transform.rotation = Quaternion.LookRotation(direction);
                float stepSpeed;
                if (speed > 0f)
                {
                    stepSpeed = speed;
                }
                else
                {
                    stepSpeed = animator.GetRushSpeed();
                }

                // For example, stepSpeed 2, m_baseSpeed 3, deltaTime 0.02 and speedScale 1 give
                // 0.12 units per frame. The last step is clamped to the remaining distance and
                // marks arrival.
                float stepDistance = stepSpeed * modelConfig.m_baseSpeed * UnityEngine.Time.deltaTime * speedScale;
                if (distance <= stepDistance)
                {
                    stepDistance = distance;
                    arrived = true;
                }

                Vector3 moveVector = direction * stepDistance;
                // The large downward component keeps the controller pressed to the ground. Any
                // side contact ends the rush as Blocked.
                moveVector.y = -100f;
                //发生碰撞
                if ((characterController.Move(moveVector) & CollisionFlags.Sides) != 0)
                {
                    moveResult = MoveResult.Blocked;
                    break;
                }

                //到达目的地
                if (arrived)
                {
                    break;
                }

                yield return null;
            }

            // Arrival and blocking both end here, so the actor is placed on the target either way,
            // and the animator returns to idle.
            SetPosition(pos);
            animator.SetRush(0); //0代表待机
            // moveRoutine is not cleared here; Tick drops it when MoveNext returns false.
            if (currentMoveCallback != null)
            {
                currentMoveCallback(moveResult);
            }
        }

        /// <summary>
        /// 中断寻路
        /// </summary>
        public void StopMove()
        {
            // The move is dropped at once, and Velocity 0 tells the animator to stop the run.
            if (moveRoutine != null && currentMoveCallback != null)
            {
                currentMoveCallback(MoveResult.Interrupted);
            }

            moveRoutine = null;
            Velocity = 0f;
        }

        /// <summary>
        /// 寻路到达目的地
        /// </summary>
        public void MoveToGround(Vector3 position, Action<MoveResult> moveCallback)
        {
            if (moveRoutine != null && currentMoveCallback != null)
            {
                currentMoveCallback(MoveResult.Interrupted);
            }

            currentMoveCallback = moveCallback;
            // A ray cast from height 1000 straight down against the scene-click layers moves the
            // target onto the ground it hits. With no hit the given position is used as is.
            Vector3 origin = position;
            origin.y = 1000f;
            RaycastHit raycastHit;
            if (Physics.Raycast(origin, Vector3.down, out raycastHit, float.PositiveInfinity, Layers.SceneClickMask))
            {
                position = raycastHit.point;
            }

            moveRoutine = MoveRoutine(position, moveCallback);
        }

        private System.Collections.IEnumerator MoveRoutine(Vector3 pos, Action<MoveResult> moveCallback)
        {
            // Path moves wait for any pending model change, because speed and turning come from
            // the model config.
            while (!IsModelReady())
            {
                yield return null;
            }

            MoveResult moveResult = MoveResult.Success;

            // move speed
            float baseSpeed = GetModelConfig().m_baseSpeed;
            if (GetVehicleConfig() != null)
            {
                baseSpeed = GetVehicleConfig().m_baseSpeed;
            }

            Vector3 currentPosition = root.transform.position;
            float currentAngle = root.transform.rotation.eulerAngles.y;
            NavMeshPath navPath = new NavMeshPath();
            // An area mask of -1 allows all NavMesh areas. If no path exists, the callback gets
            // NoPath on the first Tick.
            if (useNavMesh && !NavMesh.CalculatePath(currentPosition, pos, -1, navPath))
            {
                Velocity = 0f;
                moveResult = MoveResult.NoPath;
            }
            else
            {
                Vector3[] corners;
                if (useNavMesh)
                {
                    corners = navPath.corners;
                }
                else
                {
                    // Without a NavMesh the move is a straight line. The target is listed twice
                    // because the loop starts at index 1, treating index 0 as the start point, as
                    // NavMesh corners do.
                    corners = new Vector3[]
                    {
                        pos,
                        pos
                    };
                }

                for (int cornerIndex = 1; cornerIndex < corners.Length; cornerIndex++)
                {
                    Vector3 targetCorner = corners[cornerIndex];
                    bool cornerReached = false;
                    while (!cornerReached)
                    {
                        currentPosition = root.transform.position;
                        Vector3 stepVector = targetCorner - currentPosition;
                        stepVector.y = 0f;
                        float cornerDistance = stepVector.magnitude;
                        stepVector.Normalize();
                        // Turning is skipped when the actor already stands on the corner, which
                        // avoids a zero look direction.
                        if (cornerDistance > 1e-05f)
                        {
                            float targetAngle = Quaternion.LookRotation(stepVector).eulerAngles.y;
                            // The loop waits here if a model change has begun mid-move and left
                            // modelConfig null.
                            while (modelConfig == null)
                            {
                                yield return null;
                            }

                            // The heading turns by at most m_rotSpeed × smoothDeltaTime ×
                            // speedScale degrees per frame. For example, 720 × 0.02 × 1 gives 14.4
                            // degrees.
                            currentAngle = Mathf.MoveTowardsAngle(currentAngle, targetAngle, modelConfig.m_rotSpeed * UnityEngine.Time.smoothDeltaTime * speedScale);
                            if (Mathf.Abs(targetAngle - currentAngle) < 0.1f)
                            {
                                root.transform.rotation = Quaternion.Euler(0f, targetAngle, 0f);
                            }
                            root.transform.rotation = Quaternion.Euler(0f, currentAngle, 0f);
                        }

                        float deltaTime = UnityEngine.Time.smoothDeltaTime;
                        // move step
                        float stepLength = baseSpeed * deltaTime * speedScale;
                        // The last step covers exactly the remaining distance, with a downward
                        // push for grounding. Velocity drops to 0 only at the final corner, so the
                        // run animation carries on through intermediate corners.
                        if (cornerDistance < stepLength)
                        {
                            stepVector *= cornerDistance;
                            stepVector.y -= 150f;
                            cornerReached = true;
                            if (cornerIndex == corners.Length - 1)
                            {
                                Velocity = 0f;
                            }
                        }
                        else
                        {
                            stepVector *= stepLength;
                            stepVector.y -= 150f;
                            Velocity = baseSpeed;
                        }

                        // Without the controller the step stays horizontal and is applied to the
                        // transform directly, with no collision or grounding.
                        if (moveWithController) 
                        {
                            characterController.Move(stepVector);
                        }
                        else 
                        {
                            stepVector.y = 0f;
                            Vector3 position = root.transform.position;
                            position += stepVector;
                            root.transform.position = position;
                        }

                        yield return null;
                    }
                }
            }

            // The result goes to the callback captured when this move started.
            if (moveCallback != null)
            {
                moveCallback(moveResult);
            }
        }

        /// <summary>
        /// 瞬移
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            // With the controller, the actor is placed at height 100 and then dropped 1000 down,
            // so it lands on the first collider below the requested x and z. Without the
            // controller the position is used exactly.
            if (GetMoveWithController()) 
            {
                position.y = 100f;
            }

            root.transform.position = position;

            if (GetMoveWithController()) 
            {
                characterController.Move(new Vector3(0f, -1000f, 0f));
            }
        }

        [Obsolete("use TeleportTo instead.")]
        public void Teleport(Vector3 position)
        {
            SetPosition(position);
        }

        private float speedScale;
        private float animationRate;
        private float turnRate;
        private float velocity;
        public float GetTurnRate()
        {
            return turnRate;
        }

        public void SetTurnRate(float value)
        {
            turnRate = value;
        }

        public float GetAnimationRate()
        {
            return animationRate;
        }

        public void SetAnimationRate(float value)
        {
            animationRate = value;
            animator.AnimSpeed = value;
        }

        public float GetSpeedScale()
        {
            return speedScale;
        }

        public void SetSpeedScale(float value)
        {
            speedScale = value;
        }

        /// <summary>
        /// Actor当前速度
        /// </summary>
        public float Velocity
        {
            get 
            {
                return velocity;
            }
            set 
            {
                // Near-equal values are ignored, so the animator hears only real speed changes.
                if (Mathf.Approximately(value, velocity))
                {
                    return;
                }

                velocity = value;
                animator.Velocity = velocity;
            }
        }

        public App.Animation.ActorAnimator GetAnimation()
        {
            return animator;
        }

        public App.Players.ActorInfo GetActorInfo()
        {
            return actorInfo;
        }

        // The main player's dungeon progress, kept by the dungeon manager from the server's dungeon packets (#112).
        public Models.StatBlock.StatBlock2 GetDungeonInfo()
        {
            return App.GameGlobals.GetInstance().Dungeon.GetProgress();
        }

        /// <summary>
        /// GetInfo, GetProfile, GetStats and GetActorInfo all return the same ActorInfo instance.
        /// </summary>
        public App.Players.ActorInfo GetInfo()
        {
            return actorInfo;
        }

        public App.Players.ActorInfo GetProfile()
        {
            return actorInfo;
        }

        public App.Players.ActorInfo GetStats()
        {
            return actorInfo;
        }

        /// <summary>
        /// Brings the actor back to its plain state before a battle runs: no buffs or state
        /// effects, not frozen and not dead.
        /// </summary>
        public void ResetState()
        {
            ClearBuffs();
            SetAttackMode(0);
            animator.SetDie(0);
        }

        public void Heal()
        {
            // Heal only resets state through ResetState. It does not touch the unit's hp.
            ResetState();
        }

        public Vector3 GetPosition()
        {
            return root.transform.position;
        }

        public Quaternion GetRotation()
        {
            return root.transform.rotation;
        }

        public void SetRotation(Quaternion rotation)
        {
            this.root.transform.rotation = rotation;
        }

        /// <summary>
        /// 用于判断模型是否加载完成
        /// true:无换模型任务或换模型完成
        /// </summary>
        public bool IsModelReady()
        {
            return changeModelTask == null || changeModelTask.IsDone();
        }
 

        /// <summary>
        /// 启动技能
        /// </summary>
        /// <param name="skillId">技能ID</param>
        /// <param name="actors">参与技能的角色</param>
        /// <param name="owner">技能执行上下文</param>
        public Phases.Base.SkillPhaseBase StartSkill(int skillId, ActorController[] actors, object owner)
        {
            return skillCaster.CastSkill(skillId, actors, owner);
        }

        public void AddBuff(int buffId, BuffType type)
        {
            buffController.ApplyBuff(buffId, type);
        }

        public void RemoveBuff(int buffId)
        {
            buffController.RemoveBuff(buffId);
        }

        public void ClearBuffs()
        {
            buffController.ClearAll();
        }

        /// <summary>
        /// State ids are handled by the special state manager; SetAttackMode and Die route their
        /// effects through here.
        /// </summary>
        public void PlayStateEffect(int state)
        {
            specialStateManager.ApplyState(state);
        }

        public void StopStateEffect(int state)
        {
            specialStateManager.RemoveState(state);
        }

        public void StopEffects()
        {
            specialStateManager.ClearAll();
        }

        public void Unregister()
        {
            // This only removes the actor from the manager. It does not dispose it.
            App.GameGlobals.Instance().GetActorManager().RemoveActor(this);
        }

        /// <summary>
        /// Pending model, weapon and drive tasks are stopped with the reason "destroy". Effects and
        /// skills are cleared and the move callback is dropped so no further results are reported.
        /// ActorDestroy is broadcast while the root still exists. Destroying the root removes the
        /// model, vehicle, weapons and attached effects together. Destroyed is raised last, and
        /// then both subscriber lists are emptied.
        /// </summary>
        public void Dispose()
        {
            if (changeModelTask != null)
            {
                TaskRuntime.TaskManager.Instance().StopTask(changeModelTask, "destroy");
            }

            if (weaponLoadTask != null)
            {
                TaskRuntime.TaskManager.Instance().StopTask(weaponLoadTask, "destroy");
            }

            if (driveTask != null)
            {
                TaskRuntime.TaskManager.Instance().StopTask(driveTask, "destroy");
            }

            ClearBuffs();
            skillCaster.StopAllSkills();
            specialStateManager.ClearSpawnedEffects();
            currentMoveCallback = null;
            buffController.ClearAll();
            Models.Base.RecordBase destroyRecord = new Models.Base.RecordBase();
            destroyRecord.Actor = this;
            App.Events.EventBus.Broadcast(Messages.MessageKeys.ActorDestroy, destroyRecord);
            UnityEngine.Object.DestroyImmediate(root);
            if (GetBattleData() != null && GetBattleData().Caster != null)
            {
                GetBattleData().Caster.Stop();
                GetBattleData().Caster = null;
            }
            RaiseDestroyed(this);

            modelChangedHandlers.Clear();
            destroyedHandlers.Clear();
        }

        public static readonly string[] SocketNames;
        static ActorController()
        {
            // These sockets are searched eagerly by CacheSockets. Any other socket name is looked
            // up and cached lazily by FindSocket.
            SocketNames = new string[]
            {
            "Weapon_L",
            "Weapon_R",
            "FX_Feet",
            "FX_Mid",
            "FX_Top"
            };
        }

        private Dictionary<String, GameObject> socketCache = new Dictionary<string, GameObject>();
        public void CacheSockets()
        {
            // The cache is rebuilt from the root after every model or vehicle change, and names
            // that are not found are left out.
            socketCache.Clear();
            foreach (string i in SocketNames)
            {
                GameObject item = FindChildOfRoot(i);
                if (item != null) 
                {
                    socketCache.Add(i, item);
                }
            }
        }


        /// <summary>
        /// Gives the horizontal gap between the two capsules: the distance between centers minus
        /// both model-config radii, negative when they overlap. For example, centers 3 apart with
        /// radii 0.5 and 1 give 1.5.
        /// </summary>
        public static float GetEdgeDistance(ActorController first, ActorController second)
        {
            Vector3 t = first.GetPosition() - second.GetPosition();
            t.y = 0f;
            return t.magnitude - first.GetModelConfig().m_radius - second.GetModelConfig().m_radius;
        }

        /// <summary>
        /// 获取插接点
        /// </summary>
        public GameObject FindSocket(String socketName)
        {
            // A destroyed cached object compares equal to null in Unity, so a stale entry leads to
            // a fresh search under the model, or under the root when there is no model. The result
            // is never null while the root exists, because it falls back to the model or the root.
            GameObject gameObject = null;
            socketCache.TryGetValue(socketName, out gameObject);
            if (gameObject == null) 
            {
                gameObject = FindChild((this.model != null) ? this.model : this.root, socketName);
                if (gameObject != null)
                {
                    socketCache[socketName] = gameObject;
                }
            }
            return (gameObject != null) ? gameObject : ((this.model == null) ? this.root : this.model);
        }

        public static GameObject FindChild(GameObject obj, String childName)
        {
            return FindChildRecursive(obj, childName);
        }

        public GameObject FindChildOfRoot(String childName)
        {
            return FindChildRecursive(root, childName);
        }

        /// <summary>
        /// Each level first tries Transform.Find on direct children (which also accepts slash
        /// paths), then recurses depth-first in child order. The first match wins, and the parent
        /// itself is never compared.
        /// </summary>
        public static GameObject FindChildRecursive(GameObject parent, String childName)
        {
            Transform child = parent.transform.Find(childName);
            if (null != child)
            {
                return child.gameObject;
            }

            for (int iLoop = 0; iLoop < parent.transform.childCount; iLoop++)
            {
                GameObject result = FindChildRecursive(parent.transform.GetChild(iLoop).gameObject, childName);
                if (null != result)
                {
                    return result;
                }
            }

            return null;
        }

        public void ChangeWeapon(string name)
        {
            Debug.Log("Weapon model: " + name);
            // The coroutine handle is not kept, so earlier weapon loads are not cancelled; each
            // completed load applies its config, and the last one to finish wins.
            TaskRuntime.TaskManager.Instance().StartCoroutine(WeaponRoutine(name), 0u);
        }

        /// <summary>
        /// Weapon模型
        /// </summary>
        private IEnumerator WeaponRoutine(String name)
        {
            TaskRuntime.TaskHandle weaponTask = App.Assets.ResourceManager.GetInstance().LoadAssetAsync<GameObject>("WeaponPrefab/" + name);
            if (weaponTask == null)
            {
                Debug.LogError("ITask is null");
                yield break;
            }
            weaponLoadTask = weaponTask;

            while (!weaponTask.IsDone())
            {
                yield return null;
            }

            object weaponResult = weaponTask.GetResult();
            // The result may be the prefab itself or a CacheHandle wrapping it.
            GameObject weaponObject = weaponResult as GameObject;
            if (weaponObject == null)
            {
                Handles.CacheHandle handle = weaponResult as Handles.CacheHandle;
                if (handle != null)
                {
                    weaponObject = handle.GetValue() as GameObject;
                }
            }

            if (weaponObject == null)
            {
                Debug.LogError("invalid Weapon name: " + name);
            }
            else
            {
                // If the weapon prefab has no WeaponConfig, ApplyWeaponConfig does nothing and the
                // current weapons stay.
                WeaponConfig weaponConfig = weaponObject.GetComponent<WeaponConfig>();
                ApplyWeaponConfig(weaponConfig);
            }
        }

        public void ClearWeapons()
        {
            foreach (GameObject i in weapons)
            {
                UnityEngine.Object.Destroy(i);
            }

            weapons.Clear();
            // The config is forgotten too, so the next model change does not recreate weapons.
            currentWeaponConfig = null;
        }

        /// <summary>
        /// 把所有武器附着到插接点上
        /// </summary>
        public void ApplyWeaponConfig(WeaponConfig config)
        {
            // A null config leaves the current weapons and config in place.
            if (config == null)
            {
                return;
            }

            // The config is stored even for a blank model, so the weapons appear once a real model
            // is loaded and ChangeModelRoutine applies them again.
            currentWeaponConfig = config;
            foreach (GameObject i in weapons)
            {
                UnityEngine.Object.Destroy(i);
            }

            this.weapons.Clear();
            if (IsBlankModelActor()) 
            {
                return;
            }

            foreach (WeaponModelConfig i in config.m_models)
            {
                // Each model entry is instantiated and hung on its bind point, and it is hidden at
                // once when weapons are not currently visible.
                GameObject gameObject = UnityEngine.Object.Instantiate(i.m_weaponPrefab) as GameObject;
                this.AttachToSocket(gameObject, i.m_bindPoint);
                this.weapons.Add(gameObject);
                if (!AreWeaponsVisible()) 
                {
                    global::App.Utilities.RendererUtil.SetRenderersEnabled(gameObject, false);
                }
            }
        }

        private bool isBlankModel;
        public bool IsBlankModelActor()
        {
            return this.isBlankModel;
        }

        public Skills.SkillCaster GetSkillController()
        {
            return this.skillCaster;
        }

        public void SetBattleData(CastRequests.CastRequest data)
        {
            this.battleData = data;
        }
        public CastRequests.CastRequest GetBattleData()
        {
            return this.battleData;
        }

        public ActorConfig GetModelConfig()
        {
            // While modelConfig is null (during a model load, or with a placeholder that has no
            // ActorConfig), the actor manager's player model config is used instead.
            if (modelConfig == null)
            {
                return App.GameGlobals.Instance().GetActorManager().GetPlayerModelConfig();
            }

            return modelConfig;
        }

        public ActorConfig GetVehicleConfig()
        {
            return this.vehicleConfig;
        }

        public void SetAttackMode(int mode)
        {
            // A nonzero mode clears state effects, plays the effect with the same id and freezes
            // the animator only for modes 1 and 2. Mode 0 unfreezes, starts the character flash
            // and clears effects. For example, mode 2 plays effect 2, sets freeze 1 and writes
            // state 2 to the unit.
            if (mode != 0)
            {
                StopEffects();
                attackMode = mode;
                PlayStateEffect(mode);
                if (mode == 2 || mode == 1)
                {
                    animator.SetFreeze(1);
                }
                else
                {
                    animator.SetFreeze(0);
                }
            }
            else
            {
                attackMode = mode;
                animator.SetFreeze(0);
                characterFlash.StartCharacter();

                StopEffects();
            }

            if (GetBattleData() != null)
            {
                // The mode is mirrored into the battle unit's state by a numeric cast.
                GetBattleData().Unit.State = (BattleActorState)mode;
            }
        }

        /// <summary>
        /// 处理伤害消息
        /// </summary>
        /// <param name="damage">伤害信息</param>
        public void OnDamage(BattleCore.DamageEffect damage)
        {
            // OnDamage requires battle data, since it reads the unit without a null check. On a
            // special scene, hits on the world boss's template add to the boss damage total and
            // broadcast WorldBossDamage.
            if (App.GameGlobals.Instance().GetGameFlow().IsSpecialScene() && GetBattleData().Unit.templateId == App.GameGlobals.Instance().WorldBoss.BossId)
            {
                App.GameGlobals.Instance().WorldBoss.TotalDamage += damage.damage;
                App.Events.EventBus.BroadcastEmpty(Messages.MessageKeys.WorldBossDamage);
            }

            // damage.damage is a signed hp delta added to hp, then capped at MaxHp. For example,
            // hp 100 with -30 gives 70, and hp 100 with +50 and MaxHp 120 gives 120. An hp of
            // exactly int.MaxValue is left unchanged.
            if (GetBattleData().Unit.Hp != int.MaxValue)
            {
                GetBattleData().Unit.Hp += damage.damage;
            }

            if (GetBattleData().Unit.Hp > GetBattleData().Unit.MaxHp)
            {
                GetBattleData().Unit.Hp = GetBattleData().Unit.MaxHp;
            }

            Logging.DebugLog.LogFormatted("Battle", "Actor OnDamage, actor: {0} source: {1}, skill: {2} damage: {3}, currentHp: {4}", new object[]
            {
                this,
                damage.attacker,
                damage.skillId,
                damage.damage,
                GetBattleData().Unit.Hp
            });
            // The damage state drives freezing and state effects through SetAttackMode.
            SetAttackMode(damage.State);

            int buffId = -1;
            // A nonzero hit buff on the unit is applied as a battle buff, and every id in
            // RemovedBuffIds is removed.
            if ((buffId = GetBattleData().Unit.HitBuffId) != 0)
            {
                AddBuff(buffId, BuffType.Battle);
            }

            foreach (int i in GetBattleData().Unit.RemovedBuffIds)
            {
                RemoveBuff(i);
            }

            int attackBuffId = -1;
            if (damage.attacker != null)
            {
                // The attacker's attack buff is applied to the attacker once and then zeroed, so
                // it is not applied again on later hits.
                if ((attackBuffId = damage.attacker.GetBattleData().Unit.AttackBuffId) != 0)
                {
                    damage.attacker.AddBuff(attackBuffId, BuffType.Battle);
                    damage.attacker.GetBattleData().Unit.AttackBuffId = 0;
                }
            }

            if (damage.targetId != null)
            {
                damage.controller.SetUnitValue(damage.attacker.GetBattleData().Unit.Id, damage.targetId.Value);
            }

            foreach (Game.Battle.Buffs.BuffEffect i in damage.buffs)
            {
                damage.controller.SetUnitValue(i.UnitId, i.Value);
            }

            if (damage.hitIndex == 3)
            {
                // A defence hit uses the model config's defence effect, or else the default config
                // for the model's size. With neither, the method ends here after the warning,
                // before the broadcast and the hp checks below.
                SpecialStateData specialStateData = this.modelConfig.m_defenceEffect;
                if (specialStateData == null)
                {
                    specialStateData = App.SpecialStates.SpecialStateManager.GetDefaultActorConfig(this.modelConfig.ActorSize).m_defenceEffect;
                }
                if (specialStateData == null)
                {
                    Logging.DebugLog.LogWarning("no defence effect: " + this);
                    return;
                }
                specialStateManager.PlayEffect(specialStateData.m_stateStartEffect);
            }

            Models.Dun.DunRecord damageRecord = new Models.Dun.DunRecord();
            damageRecord.Actor = this;
            damageRecord.Damage = damage;
            App.Events.EventBus.Broadcast(Messages.MessageKeys.ActorDamage, damageRecord);

            // The battle's listener hears of the hit (the unit, the hp delta and its energy now) and of the change
            // (the unit, the hp delta and the hp now).
            if (damage.controller.GetContext().Listener != null)
            {
                damage.controller.GetContext().Listener.OnUnitDamaged(GetBattleData().Unit, damage.damage, GetBattleData().Unit.Energy);
                damage.controller.GetContext().Listener.OnUnitHpChanged(GetBattleData().Unit, damage.damage, GetBattleData().Unit.Hp);
            }

            // Death takes priority over any hit animation. After that, hit indexes 1, 3 and 4, or
            // index 0 with zero damage, play the defence animation; otherwise only a negative
            // delta plays a hit, and a heal plays nothing.
            if (GetBattleData().Unit.Hp <= 0)
            {
                Die();
                return;
            }
            if (damage.hitIndex == 1 || damage.hitIndex == 4 || damage.hitIndex == 3)
            {
                animator.PlayDefence(1);
                return;
            }
            if (damage.hitIndex == 0 && damage.damage == 0)
            {
                animator.PlayDefence(1);
                return;
            }
            if (damage.damage < 0)
            {
                animator.PlayHit(1);
            }
        }

        private System.Collections.IEnumerator DeathRoutine()
        {
            // Any running caster is stopped, and ActorDie is broadcast right away.
            if (GetBattleData() != null && GetBattleData().Caster != null)
            {
                GetBattleData().Caster.Stop();
                GetBattleData().Caster = null;
            }

            Models.Base.RecordBase deathEventArgs = new Models.Base.RecordBase();
            deathEventArgs.Actor = this;
            App.Events.EventBus.Broadcast(Messages.MessageKeys.ActorDie, deathEventArgs);
            // The actor stays visible for 2 seconds of game time before hiding, which is about 120
            // frames at 60 fps.
            float remainingTime = 2f;
            while (remainingTime > 0f)
            {
                remainingTime -= UnityEngine.Time.deltaTime;
                yield return null;
            }

            SetVisible(false);
        }

        public void Die()
        {
            StopEffects();
            ClearBuffs();
            animator.SetDie(1);
            // The death effect depends on the last attack mode: mode 2 plays 8, mode 1 plays 9,
            // and any other mode plays 7.
            if (attackMode == 2)
            {
                PlayStateEffect(8);
            }
            else if (attackMode == 1)
            {
                PlayStateEffect(9);
            }
            else
            {
                PlayStateEffect(7);
            }

            if (GetBattleData() != null)
            {
                BattleCore.BattleContext battle = GetBattleData().Battle;
                // For each drop cell matching the unit's position, one drop is spawned at that
                // cell: the first entry in Drops, shown as a bag for merge items and as a scroll
                // otherwise. It is then removed from Drops so it is not spawned again.
                if (battle.DropCells != null && battle.DropCells.Count > 0)
                {
                    foreach (int i in battle.DropCells)
                    {
                        if ((int)GetBattleData().Unit.position == i)
                        {
                            Quaternion quaternion;
                            Vector3 cellPosition = battle.Field.GetCellPosition(GetBattleData().Unit.Side, (x.Game.BattleField.Position)i, out quaternion);
                            if (battle.Drops != null && battle.Drops.Count > 0)
                            {
                                for (int j = 0; j < battle.Drops.Count; j++)
                                {
                                    GameDefinitions.GameConstants2.ItemType itemType = App.GameGlobals.Instance().GetDataManager().GetItemTable().GetItem(battle.Drops[j].ItemId).Config.GetItemType();
                                    GameObject gameObject;
                                    if (itemType != GameDefinitions.GameConstants2.ItemType.IT_Merge)
                                    {
                                        gameObject = App.GameGlobals.Instance().GetResourceManager().LoadAsset<GameObject>("Comm/Comm_DropScroll");
                                    }
                                    else
                                    {
                                        gameObject = App.GameGlobals.Instance().GetResourceManager().LoadAsset<GameObject>("Comm/Comm_DropBag");
                                    }

                                    if (gameObject == null)
                                    {
                                        // If the drop prefab is missing, the method returns here,
                                        // so DeathRoutine is not started.
                                        return;
                                    }

                                    UnityEngine.Object.Instantiate(gameObject, cellPosition, gameObject.transform.rotation);
                                    battle.Drops.Remove(battle.Drops[j]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            App.GameGlobals.Instance().TaskManager.StartCoroutine(DeathRoutine(), 0u);
        }

        public WeaponConfig GetWeaponConfig()
        {
            return currentWeaponConfig;
        }

        public bool GetUseNavMesh()
        {
            return useNavMesh;
        }

        public void SetUseNavMesh(bool value)
        {
            useNavMesh = value;
        }

        public bool GetMoveWithController()
        {
            return moveWithController;
        }

        public void SetMoveWithController(bool value)
        {
            moveWithController = value;
        }

        public bool IsVisible()
        {
            // A false flag always wins. Battle actors report the flag itself, and every other type
            // reports the camera controller's culling setting.
            if (!visible)
            {
                return visible;
            }

            if (actorType == ActorType.BattleActor)
            {
                return visible;
            }

            return App.GameGlobals.Instance().GetCameraController().GetCullingEnabled();
        }

        public void SetVisible(bool value)
        {
            // Only model and vehicle renderers follow this. Weapons and effects keep their own
            // renderer state.
            visible = value;
            SetRenderersEnabled(value);
        }

        public bool AreWeaponsVisible()
        {
            if (!IsVisible())
            {
                return false;
            }
            return weaponsVisible;
        }

        public void SetWeaponsVisible(bool value)
        {
            // Weapon renderers follow this flag alone, even while the actor itself is hidden.
            weaponsVisible = value;
            foreach (GameObject gameObject in this.weapons)
            {
                global::App.Utilities.RendererUtil.SetRenderersEnabled(gameObject, weaponsVisible);
            }
        }

        private void SetRenderersEnabled(bool enabled)
        {
            // While riding, the model sits inside the vehicle, so its renderers are set twice with
            // the same value.
            if (this.model != null)
            {
                Renderer[] componentsInChildren = this.model.GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in componentsInChildren)
                {
                    renderer.enabled = enabled;
                }
            }

            if (this.vehicle != null)
            {
                Renderer[] componentsInChildren = this.vehicle.GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer2 in componentsInChildren)
                {
                    renderer2.enabled = enabled;
                }
            }
        }

        private bool weaponsVisible;
        public App.Characters2.CharacterFlash GetStateMachine()
        {
            return characterFlash;
        }

        private bool visible;
        public Transform GetTransform()
        {
            return this.root.transform;
        }

        public GameObject GetRootObject()
        {
            return this.root;
        }

        public GameObject GetModelObject()
        {
            return model;
        }

        public GameObject GetVehicleObject()
        {
            return vehicle;
        }

        public string GetActorName()
        {
            return modelName;
        }

        public ActorType GetActorType()
        {
            return actorType;
        }

        public bool IsAlive()
        {
            // An actor with no battle data counts as alive. Otherwise it is alive only while the
            // unit's hp is above 0.
            if (this.battleData == null)
            {
                return true;
            }
            return this.battleData.Unit.Hp > 0;
        }
    }
}
