/*
 * Keeps track of the scene's actors: one main player, client players keyed by uid, and NPCs,
 * monsters and battle actors keyed by the id stored as TryUID, plus a map from each root
 * GameObject back to its actor. Init must run first, since it builds the dictionaries, loads the
 * blank model, creates the main player and sets how many client players may be shown. Client
 * players beyond that cap are recorded without an actor and get one when a shown player is
 * removed. Create calls register actors and broadcast ActorCreate; delete, remove and clear calls
 * take them back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Actor;
using App;
using App.Assets;
using App.Events;
using Game.Session;
using Handles;
using Logging;
using Messages;
using Models.Base;
using x.Game;

namespace Players
{
    public class PlayerManager
    {
        /// <summary>
        /// One client player. The snapshot is always kept, while actor stays null for a player
        /// hidden by the show cap. Being a struct, an entry read from the dictionary is a copy, so
        /// changing it does not change the stored entry.
        /// </summary>
        private struct ClientPlayerEntry
        {
            public ActorController actor;
            public Snapshot playerState;
        }

        private ActorController _mainPlayer;
        /// <summary>
        /// Client players by Uid; hidden ones are entries here as well.
        /// </summary>
        private Dictionary<int, ClientPlayerEntry> m_otherPlayers;
        /// <summary>
        /// The NPC, monster and battle actor caches are keyed by the animatorControllerID given at
        /// creation, which is also stored as TryUID; adding an id already present throws.
        /// </summary>
        private Dictionary<int, ActorController> _Cache_Npc;
        public Dictionary<int, ActorController> _Cache_Monster;
        private Dictionary<int, ActorController> _Cache_BattleActor;
        /// <summary>
        /// Maps each registered actor's root object to the actor, for GetActorByObject.
        /// </summary>
        private Dictionary<GameObject, ActorController> _Cache_GameObject2ActorRef;

        private x.Game.ActorConfig _InvisibleActorPrefab;
        private CacheHandle _InvisibleActorPrefabReference;
        /// <summary>
        /// The most client players shown at once. Init sets 3, 10 or 20 by device spec, and any
        /// other spec keeps 20.
        /// </summary>
        private int _MaxShowNum = 20;

        public ActorController MainPlayer { get { return _mainPlayer; } }

        #region Init

        /// <summary>
        /// Must run before any other member: until it does, the dictionaries and the blank model
        /// are null. Calling it again replaces every dictionary.
        /// </summary>
        public void Init()
        {
            Debug.Log("Init PlayerManager");

            m_otherPlayers = new Dictionary<int, ClientPlayerEntry>();
            _Cache_Npc = new Dictionary<int, ActorController>();
            _Cache_Monster = new Dictionary<int, ActorController>();
            _Cache_BattleActor = new Dictionary<int, ActorController>();
            _Cache_GameObject2ActorRef = new Dictionary<GameObject, ActorController>();

            // helper
            _InvisibleActorPrefab = ResourceManager.GetInstance().LoadAsset<x.Game.ActorConfig>("CharacterPrefabs/blank_model", out _InvisibleActorPrefabReference);
            // If the loaded blank model carries a DependencyInfo_ActorConfig, it is recovered with
            // battle-actor init info for ids 1 to 8.
            var dependency = _InvisibleActorPrefab.GetComponent<x.Game.MonoBehavior.DependencyInfo_ActorConfig>();
            if (dependency != null)
            {
                dependency.RecoveryActor(x.Game.MonoBehavior.ActorConfigInitInfo.CreateBattleActor(new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
            }

            // 必须有一个 MainPlayer
            CreateMainPlayer(1, "");


            // The cap is chosen after the main player exists and limits only client players.
            switch (global::Client.Platform.PlatformInfo.GetDeviceSpec())
            {
                case x.Platform.DeviceSpec.Low:
                    _MaxShowNum = 3;
                    break;

                case x.Platform.DeviceSpec.Medium:
                    _MaxShowNum = 10;
                    break;

                case x.Platform.DeviceSpec.High:
                    _MaxShowNum = 20;
                    break;
            }
        }

        /// <summary>
        /// Only the main player's root object is destroyed, immediately; other actors stay
        /// registered until DestroyAllActors.
        /// </summary>
        public void Destroy()
        {
            GameObject.DestroyImmediate(_mainPlayer.GetRootObject());
            _mainPlayer = null;
        }

        #endregion

        #region Create / Destroy

        /// <summary>
        /// The instance lives in GameGlobals, so this returns whatever GetActorManager holds rather
        /// than a static of this class.
        /// </summary>
        public static PlayerManager GetInstance()
        {
            return GameGlobals.GetInstance().GetActorManager();
        }

        /// <summary>
        /// The blank model asset loaded in Init; null before Init has run.
        /// </summary>
        public x.Game.ActorConfig GetPlayerModelConfig()
        {
            return _InvisibleActorPrefab;
        }

        // Members of this class under the names other files call them by (the short names follow
        // the declaration order).
        public x.Game.ActorConfig GetDefaultActorConfig()
        {
            return GetPlayerModelConfig();
        }

        public void CreateMainPlayer(int animatorControllerID, string weaponModelResPath)
        {
            Debug.Log("create main player");
            // _CreateActorInternal already stores the new actor in _mainPlayer; a repeated call
            // replaces it without disposing the previous one.
            _mainPlayer = _CreateActorInternal(ActorType.MainPlayer, animatorControllerID, weaponModelResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateMainPlayer());
        }

        public ActorController CreateCutsceneNpc(int animatorControllerID, string weaponResPath)
        {
            return _CreateActorInternal(ActorType.NPC, animatorControllerID, weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateCutsceneNpc());
        }

        public ActorController CreateIdleNpc(int animatorControllerID, string weaponResPath)
        {
            return _CreateActorInternal(ActorType.NPC, animatorControllerID, weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateIdleNpc());
        }

        public ActorController CreatePreviewNpc(int animatorControllerID, string weaponResPath)
        {
            return _CreateActorInternal(ActorType.NPC, animatorControllerID, weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreatePreviewActor());
        }

        public ActorController CreateMonster(int animatorControllerID, string weaponResPath)
        {
            return _CreateActorInternal(ActorType.Monster, animatorControllerID, weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateMonster());
        }

        public ActorController CreateBattleActor(int animatorControllerID, string weaponResPath, int[] idList = null, int armourLvl = 0)
        {
            // idList and armourLvl pass straight through; the armour level ends up in the actor
            // info's ArmourLv.
            return _CreateActorInternal(ActorType.BattleActor, animatorControllerID, weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateBattleActor(idList), armourLvl);
        }

        /// <summary>
        /// Re-adding a uid disposes the old entry's actor and replaces the entry. Beyond _MaxShowNum
        /// the player is still recorded but gets no actor and this returns null.
        /// </summary>
        public ActorController CreateClientPlayer(Snapshot state)
        {
            // For a uid seen before, its shown actor is unmapped and disposed and the entry
            // dropped first. As a result the old actor does not count against the cap below, and
            // the Add at the end cannot hit a duplicate key.
            ClientPlayerEntry oldGroup;
            if (m_otherPlayers.TryGetValue(state.Uid, out oldGroup))
            {
                if (oldGroup.actor != null)
                {
                    _Cache_GameObject2ActorRef.Remove(oldGroup.actor.GetRootObject());
                    oldGroup.actor.Dispose();
                }
                m_otherPlayers.Remove(state.Uid);
            }

            var luaPlayer = state;
            // wingId is read from the mount's GetCount and later looked up in the equipment table.
            int wingId = luaPlayer.GetMount().GetCount();

            var group = new ClientPlayerEntry();
            group.playerState = state;

            // Only entries with an actor count. With a cap of 3 and three shown, a fourth player's
            // snapshot is stored with a null actor and null is returned.
            Int32 showNum =
                m_otherPlayers.Values.Count(obj => obj.actor != null);

            if (showNum < _MaxShowNum)
            {
                // The model resource name is built from the version, the mount's id, wingId and
                // the mount's power; see BuildClientPlayerName.
                string weaponResPath = GetInstance().BuildClientPlayerName(luaPlayer.GetVersion(), state.GetMount().GetId(), wingId, luaPlayer.GetMount().GetPower());
                ActorController actor = new ActorController("ClientPlayer", ActorType.ClientPlayer);
                actor.ChangeModel(weaponResPath, x.Game.MonoBehavior.ActorConfigInitInfo.CreateOtherPlayer());

                //存储信息。
                actor.GetActorInfo().TryUID = luaPlayer.Uid;
                actor.GetActorInfo().ModelId = luaPlayer.GetVersion(); // the version the model's resource name is built from
                actor.GetActorInfo().m_curPlayerStateId = luaPlayer.GetScene().sceneId;
                _Cache_GameObject2ActorRef[actor.GetRootObject()] = actor;


                group.actor = actor;
                actor.GetActorInfo().Name = luaPlayer.GetMount().Name;
                actor.GetActorInfo().Title = luaPlayer.GetNote();

                string bodyResPath = "";
                // A positive power selects the equipment row's label, with sex applied from the
                // mount id. Otherwise the name comes from BuildMonsterName with the wing's Stat1,
                // or 0 when there is no wing.
                int armourId = luaPlayer.GetMount().GetPower();

                if (armourId > 0)
                {
                    bodyResPath = GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(armourId).Value.GetLabel();
                    bodyResPath = Config.GameConstants2.ApplySex(bodyResPath, luaPlayer.GetMount().GetId());
                }
                else
                {
                    int wingLv = 0;
                    if (wingId > 0)
                    {
                        wingLv = GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(wingId).Value.GetStat1();
                    }

                    bodyResPath = PlayerManager.GetInstance().BuildMonsterName(luaPlayer.GetVersion(), luaPlayer.GetMount().GetId(), wingLv);
                }

                actor.ChangeWeapon(bodyResPath);

                // 坐标
                if (luaPlayer.GetScene().GetPosition().X == -999999 || luaPlayer.GetScene().GetPosition().Y == -999999)
                {
                    //随机位置
                    Vector3 startPos;
                    Quaternion startRot;
                    SceneManagement.SceneManager.GetInstance().GetMainSpawner().GetStartPosition3D(out startPos, out startRot);

                    startRot = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360f), 0);
                    Vector3 dir = startRot * UnityEngine.Vector3.forward;
                    startPos += dir * UnityEngine.Random.Range(0, 2f);
                    actor.SetPosition(startPos);
                    actor.SetRotation(startRot);
                }
                else
                {
                    // A stored position is converted to world space; rotation is not set in this
                    // branch.
                    var vec = SceneManagement.SceneManager.ToWorldPosition(luaPlayer.GetScene().GetPosition());
                    actor.SetPosition(vec);
                }

                // mount
                if (luaPlayer.mountsId != 0)
                {
                    var ride = GameGlobals.GetInstance().GetDataManager().GetMountTable().GetItem(luaPlayer.mountsId);
                    actor.Drive(ride.Value.GetTitle());
                }

                // ActorCreate goes out only for a shown player; a hidden one broadcasts nothing
                // until it is created later.
                RecordBase e = new RecordBase();
                e.Actor = actor;
                EventBus.Broadcast(MessageKeys.ActorCreate, e);
            }

            m_otherPlayers.Add(luaPlayer.Uid, group);
            return group.actor;
        }

        /// <summary>
        /// Builds the actor for its type: it loads the model, stores the id as TryUID, registers
        /// the actor in the reverse map and its type's cache, names the root object and broadcasts
        /// ActorCreate. Client players must use CreateClientPlayer, since that type throws here. A
        /// duplicate id throws from Add after the model is loaded and the reverse map written.
        /// </summary>
        private ActorController _CreateActorInternal(ActorType type, int animatorControllerID, string weaponModelResPath, x.Game.MonoBehavior.ActorConfigInitInfo actorConfigInitInfo, int armourLevel = 0)
        {
            ActorController newActor = null;

            switch (type)
            {
                case ActorType.MainPlayer:
                    {
                        newActor = new ActorController("MainPlayer", ActorType.MainPlayer);
                        newActor.ChangeModel(weaponModelResPath, actorConfigInitInfo);
                        newActor.GetActorInfo().TryUID = animatorControllerID;
                        _Cache_GameObject2ActorRef[newActor.GetRootObject()] = newActor;
                        _mainPlayer = newActor;
                    }
                    break;

                case ActorType.ClientPlayer:
                    throw new NotSupportedException();

                case ActorType.NPC:
                    {
                        newActor = new ActorController("NPC", ActorType.NPC);
                        newActor.ChangeModel(weaponModelResPath, actorConfigInitInfo);
                        newActor.GetActorInfo().TryUID = animatorControllerID;
                        // Only NPCs are moved to the NPC layer.
                        newActor.GetRootObject().layer = Layers.NPC;
                        _Cache_GameObject2ActorRef[newActor.GetRootObject()] = newActor;
                        _Cache_Npc.Add(animatorControllerID, newActor);
                    }
                    break;

                case ActorType.Monster:
                    {
                        newActor = new ActorController("Monster", ActorType.Monster);
                        newActor.ChangeModel(weaponModelResPath, actorConfigInitInfo);
                        newActor.GetActorInfo().TryUID = animatorControllerID;
                        _Cache_GameObject2ActorRef[newActor.GetRootObject()] = newActor;
                        _Cache_Monster.Add(animatorControllerID, newActor);
                    }
                    break;

                case ActorType.BattleActor:
                    {
                        newActor = new ActorController("BattleActor", ActorType.BattleActor);
                        newActor.ChangeModel(weaponModelResPath, actorConfigInitInfo);
                        newActor.GetActorInfo().TryUID = animatorControllerID;
                        _Cache_GameObject2ActorRef[newActor.GetRootObject()] = newActor;
                        _Cache_BattleActor.Add(animatorControllerID, newActor);
                        newActor.GetActorInfo().ArmourLv = armourLevel;
                    }
                    break;

                default:
                    DebugLog.LogError("Unknown actor type: " + type.ToString());
                    break;
            }

            // The root object is renamed to the actor's ToString text.
            newActor.GetRootObject().name = newActor.ToString();

            // event
            RecordBase e = new RecordBase();
            e.Actor = newActor;
            EventBus.Broadcast(MessageKeys.ActorCreate, e);

            return newActor;
        }

        /// <summary>
        /// Checked in the order main player, monsters, NPCs, battle actors; the first match wins if
        /// an id sits in more than one place. On no match TryGetValue has left findActor null, so
        /// null is returned.
        /// </summary>
        public ActorController FindActor(int animatorControllerID)
        {
            ActorController findActor = null;
            if (_mainPlayer.GetActorInfo().TryUID == animatorControllerID)
            {
                return _mainPlayer;
            }

            if (_Cache_Monster.TryGetValue(animatorControllerID, out findActor))
            {
                return findActor;
            }

            if (_Cache_Npc.TryGetValue(animatorControllerID, out findActor))
            {
                return findActor;
            }

            if (_Cache_BattleActor.TryGetValue(animatorControllerID, out findActor))
            {
                return findActor;
            }

            return findActor;
        }

        /// <summary>
        /// Returns null both for an unknown uid, which logs an error, and for a known player hidden
        /// by the cap, which does not.
        /// </summary>
        public ActorController FindClientPlayer(int uid)
        {
            ClientPlayerEntry group;

            if (m_otherPlayers.TryGetValue(uid, out group))
            {
                return group.actor;
            }

            Debug.LogError("can not find client player: " + uid);
            return null;
        }

        // careful: this will invoke event; unbind event first when call this function.
        public void RemoveClientPlayer(int uid)
        {
            ClientPlayerEntry group;

            // Removing a shown player frees a slot. If fewer than the cap remain shown, the first
            // hidden entry found gets its actor through CreateClientPlayer, which replaces that
            // dictionary entry. The loop breaks right after because changing the dictionary
            // invalidates its enumerator, so at most one player is filled in per removal.
            if (m_otherPlayers.TryGetValue(uid, out group))
            {
                m_otherPlayers.Remove(uid);
                if (group.actor != null)
                {
                    group.actor.Dispose();

                    Int32 showNum =
                        m_otherPlayers.Values.Count(obj => obj.actor != null);

                    //补足显示数量。
                    if (showNum < _MaxShowNum)
                    {
                        foreach (ClientPlayerEntry client in m_otherPlayers.Values)
                        {
                            if (client.actor == null)
                            {
                                CreateClientPlayer(client.playerState);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unmaps the root object first, then disposes the actor and drops it from its cache by
        /// TryUID. Client players throw after the unmapping; the main player only logs an error and
        /// is neither disposed nor removed from a cache.
        /// </summary>
        public void DeleteActor(ActorController actor)
        {
            DebugLog.LogInfo("Delete actor: " + actor);

            _Cache_GameObject2ActorRef.Remove(actor.GetRootObject());
            ActorType type = actor.GetActorType();
            var key = actor.GetActorInfo().TryUID;

            switch (type)
            {
                case ActorType.ClientPlayer:
                    throw new NotSupportedException();

                case ActorType.NPC:
                    {
                        actor.Dispose();
                        _Cache_Npc.Remove(key);
                    }
                    break;

                case ActorType.Monster:
                    {
                        actor.Dispose();
                        _Cache_Monster.Remove(key);
                    }
                    break;

                case ActorType.BattleActor:
                    {
                        actor.Dispose();
                        _Cache_BattleActor.Remove(key);
                    }
                    break;

                default:
                    DebugLog.LogError("Unknown Type: " + type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Counts hidden players as well as shown ones.
        /// </summary>
        /// <summary>
        /// Takes the actor out of the manager's lookups without disposing it: its scene objects
        /// stay until the caller disposes it (DeleteActor does both).
        /// </summary>
        public void RemoveActor(ActorController actor)
        {
            _Cache_GameObject2ActorRef.Remove(actor.GetRootObject());
            // TryUID is the key in every cache: client players hold their Uid there, and other
            // actors hold their animatorControllerID. The main player matches no case and stays as
            // it is.
            var key = actor.GetActorInfo().TryUID;
            switch (actor.GetActorType())
            {
                case ActorType.ClientPlayer:
                    m_otherPlayers.Remove(key);
                    break;
                case ActorType.NPC:
                    _Cache_Npc.Remove(key);
                    break;
                case ActorType.Monster:
                    _Cache_Monster.Remove(key);
                    break;
                case ActorType.BattleActor:
                    _Cache_BattleActor.Remove(key);
                    break;
            }
        }

        public int ClientPlayerCount()
        {
            return m_otherPlayers.Count;
        }

        /// <summary>
        /// Disposes every shown client player and drops all entries, hidden ones included.
        /// </summary>
        public void ClearClientPlayers()
        {
            foreach (var group in m_otherPlayers.Values)
            {
                if (group.actor != null)
                {
                    group.actor.Dispose();
                }
            }

            m_otherPlayers.Clear();
        }

        /// <summary>
        /// Disposes every actor except the main player, which stays in _mainPlayer, then empties
        /// all caches and the whole reverse map.
        /// </summary>
        public void DestroyAllActors()
        {
            foreach (var group in m_otherPlayers.Values)
            {
                if (group.actor != null)
                {
                    group.actor.Dispose();
                }
            }

            foreach (var act in _Cache_Npc.Values)
            {
                act.Dispose();
            }

            foreach (var act in _Cache_Monster.Values)
            {
                act.Dispose();
            }

            foreach (var act in _Cache_BattleActor.Values)
            {
                act.Dispose();
            }

            m_otherPlayers.Clear();
            _Cache_Npc.Clear();
            _Cache_Monster.Clear();
            _Cache_BattleActor.Clear();
            _Cache_GameObject2ActorRef.Clear();
        }

        #endregion

        #region aaa

        /// <summary>
        /// Takes the weapon table row at rareLV and uses its effect string, or its prefab when
        /// weaponType equals the row's secondary type. It then applies sex from breakLV and the
        /// equip code from wingLV.
        /// </summary>
        public string BuildWeaponName(int rareLV, int breakLV, int wingLV, GameDefinitions.GameConstants2.WeaponType weaponType)
        {
            var data = GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(rareLV);
            string res = data.Value.GetEffect();

            if (weaponType == data.Value.GetSecondaryType())
            {
                res = data.Value.GetPrefab();
            }

            res = Config.GameConstants2.ApplySex(res, breakLV);
            res = Config.GameConstants2.ApplyEquipCode(res, wingLV);
            return res;
        }

        // 根据装备/翅膀/坐骑 取角色资源
        public string BuildClientPlayerName(int rareLV, int breakLV, int wingId, int rideId)
        {
            // wingLV is the equipment Stat1 of wingId, or 0 without a wing. weaponType is the
            // rideId row's weapon type, or Empty when rideId is 0 or less. Both feed
            // BuildWeaponName.
            int wingLV = 0;
            if (wingId <= 0)
            {
                wingLV = 0;
            }
            else
            {
                wingLV = GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(wingId).Value.GetStat1();
            }

            GameDefinitions.GameConstants2.WeaponType weaponType = GameDefinitions.GameConstants2.WeaponType.Empty;
            if (rideId > 0)
            {
                var data = GameGlobals.GetInstance().GetDataManager().GetEquipmentTable().GetItem(rideId);
                weaponType = data.Value.GetWeaponType();
            }

            return BuildWeaponName(rareLV, breakLV, wingLV, weaponType);
        }

        /// <summary>
        /// Unlike BuildClientPlayerName, wingId is not looked up: negative values become 0 and the
        /// number itself is the equip code. The base name is the weapon table row's sound string.
        /// </summary>
        public string BuildMonsterName(int rareLV, int breakLV, int wingId)
        {
            if (wingId <= 0)
            {
                wingId = 0;
            }

            string res = GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(rareLV).Value.GetSound();
            res = Config.GameConstants2.ApplySex(res, breakLV);
            res = Config.GameConstants2.ApplyEquipCode(res, wingId);

            return res;
        }
        
        /// <summary>
        /// Only monsters are handled; any other type throws NotImplementedException. Each monster
        /// gets SetVisible(!isShow), so isShow true calls SetVisible(false).
        /// </summary>
        public void SetActorsActive(ActorType type, bool isShow)
        {
            switch (type)
            {
                case ActorType.Monster:
                    var monsterIter = _Cache_Monster.GetEnumerator();
                    while (monsterIter.MoveNext())
                    {
                        monsterIter.Current.Value.SetVisible(!isShow);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void SetMonstersActive(bool isShow)
        {
            SetActorsActive(ActorType.Monster, isShow);
        }

        /// <summary>
        /// Ticks battle actors, monsters, shown client players and NPCs, skipping null entries,
        /// then the main player last.
        /// </summary>
        public void ResetAllActors()
        {
            {
                var iter = _Cache_BattleActor.Values.GetEnumerator();
                while (iter.MoveNext())
                {
                    var actor = iter.Current;
                    if (actor != null)
                    {
                        actor.Tick();
                    }
                }
            }

            {
                var iter = _Cache_Monster.Values.GetEnumerator();
                while (iter.MoveNext())
                {
                    var actor = iter.Current;
                    if (actor != null)
                    {
                        actor.Tick();
                    }
                }
            }

            {
                var iter = m_otherPlayers.Values.GetEnumerator();
                while (iter.MoveNext())
                {
                    var actor = iter.Current.actor;
                    if (actor != null)
                    {
                        actor.Tick();
                    }
                }
            }

            {
                var iter = _Cache_Npc.Values.GetEnumerator();
                while (iter.MoveNext())
                {
                    var actor = iter.Current;
                    if (actor != null)
                    {
                        actor.Tick();
                    }
                }
            }

            _mainPlayer.Tick();
        }

        /// <summary>
        /// Calls fun on the main player first, then on battle actors, monsters, NPCs and shown
        /// client players; hidden client players are skipped. fun must not add actors to or remove
        /// them from these dictionaries, or the running enumerator throws
        /// InvalidOperationException.
        /// </summary>
        public void ForEachActor(Action<ActorController> fun)
        {
            fun(_mainPlayer);

            {
                var iter = _Cache_BattleActor.GetEnumerator();
                while (iter.MoveNext())
                {
                    fun(iter.Current.Value);
                }
            }

            {
                var iter = _Cache_Monster.GetEnumerator();
                while (iter.MoveNext())
                {
                    fun(iter.Current.Value);
                }
            }

            {
                var iter = _Cache_Npc.GetEnumerator();
                while (iter.MoveNext())
                {
                    fun(iter.Current.Value);
                }
            }

            {
                var iter = m_otherPlayers.GetEnumerator();
                while (iter.MoveNext())
                {
                    var actor = iter.Current.Value.actor;
                    if (actor != null)
                    {
                        fun(actor);
                    }
                }
            }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for any object that is not
        /// registered, including child objects of an actor's root.
        /// </summary>
        public ActorController GetActorByObject(GameObject obj)
        {
            return _Cache_GameObject2ActorRef[obj];
        }

        public List<ActorController> GetNearbyActors(int modelId)
        {

            return null;
        }

        /// <summary>
        /// Builds a new list on each call with three defender units: ids 1 to 3, template 1000 and
        /// the same model, at positions L1, M1 and R1.
        /// </summary>
        public List<BattleCore.BattleUnitConfig> CreateDefaultBattleUnits()
        {
            List<BattleCore.BattleUnitConfig> playerList = new List<BattleCore.BattleUnitConfig>();

            BattleCore.BattleUnitConfig _clientInfo = new BattleCore.BattleUnitConfig();
            _clientInfo.templateId = 1000;
            _clientInfo.id = 1;
            _clientInfo.modelName = "lym_sc_lingyu10";
            _clientInfo.position = BattleField.Position.L1;
            _clientInfo.side = BattleField.Side.Defender;

            playerList.Add(_clientInfo);

            _clientInfo = new BattleCore.BattleUnitConfig();
            _clientInfo.templateId = 1000;
            _clientInfo.id = 2;
            _clientInfo.modelName = "lym_sc_lingyu10";
            _clientInfo.position = BattleField.Position.M1;
            _clientInfo.side = BattleField.Side.Defender;

            playerList.Add(_clientInfo);

            _clientInfo = new BattleCore.BattleUnitConfig();
            _clientInfo.templateId = 1000;
            _clientInfo.id = 3;
            _clientInfo.modelName = "lym_sc_lingyu10";
            _clientInfo.position = BattleField.Position.R1;
            _clientInfo.side = BattleField.Side.Defender;

            playerList.Add(_clientInfo);

            return playerList;
        }

        #endregion
    }
}
