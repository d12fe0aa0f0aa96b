/*
 * Tracks which scene the game is in and runs scene changes, one at a time, as a task. An
 * EnterScene event or a direct call resolves a scene id to a scene name by id range. StartLoad
 * then sets the loading flag and hands a SceneLoadRequest to the task runners. That request's
 * iterator swaps scenes, rebuilds the spawner, battle field and trigger area caches on this
 * manager, places the main player and clears the flag. The static helpers convert between grid
 * points, kept in thousandths, and world positions, and test id ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using x.Game.MonoBehavior;
using ItemWrappers;
using App;
using App.Assets;
using App.Config.Scenes;
using App.Events;
using App.Scenes;
using ArmyEvents;
using Messages;
using SceneEvents;
using Actor;
using Game.Geometry;
using Logging;
using Players;
using TaskRuntime;

namespace SceneManagement
{
	public class SceneManager : AbstractModels.ModelBase
	{
		/// <summary>
		/// Must run after the constructor; until it does, EnterScene events do not reach
		/// OnSceneEvent.
		/// </summary>
		public void Initialize()
		{
			m_sceneLoadFinishLoadSceneHandler = EventBus.Subscribe(MessageKeys.EnterScene);
			m_sceneLoadFinishLoadSceneHandler.Handler = OnSceneEvent;

			UnityEngine.Debug.Log("Init SceneManager");
		}

		public SceneManager()
		{
			PendingSpawnPosition = null;
			m_areaComDic = new Dictionary<string, TriggerArea>();

			m_batFields = new List<BattleField>();

			UnityEngine.Debug.Log("Create SceneManager");
		}

		public static readonly int FirstSceneIdBase = 1000;
		public static readonly int SecondSceneIdBase = 2000;
		public static readonly int LastSceneIdBase = 3999;
		/// <summary>
		/// Null from construction until a load finds a dungeon entrance area, then a ground point
		/// inside that area or the area's center.
		/// </summary>
		public Vector3? PendingSpawnPosition;
		public bool m_isSceneLoading;
		// Callers name m_isSceneLoading IsSceneLoading.
		public bool IsSceneLoading { get { return m_isSceneLoading; } }
		private Spawner m_curSceneSpawner;
		private Spawner m_curSeamlessSpawner;
		private Dictionary<string, TriggerArea> m_areaComDic;
		private List<BattleField> m_batFields;
		/// <summary>
		/// Set only by OnSceneEvent when a change is requested, so it changes before the load
		/// completes and is left as is by LoadScene.
		/// </summary>
		private int m_nextSceneId;
		private int m_toolLevel;
		/// <summary>
		/// Last id in the 1001–1999 range entered through OnSceneEvent; zero until then, which
		/// GetRespawnSceneId treats as none.
		/// </summary>
		private int m_latestTownSceneId;
		private App.Events.EventSubscription m_sceneLoadFinishLoadSceneHandler;

		/// <summary>
		/// The event must be a SceneEventArgs; its map cell supplies the id, the target grid point
		/// and the kind passed on as ResolveAndLoad's state.
		/// </summary>
		public void OnSceneEvent(ArmyEvent busevent)
		{
			var data = busevent as SceneEventArgs;
			m_nextSceneId = data.SceneInstance.GetMapCell().sceneId;
			if (m_nextSceneId > FirstSceneIdBase && m_nextSceneId < SecondSceneIdBase)
			{
				m_latestTownSceneId = m_nextSceneId;
			}
			ResolveAndLoad(data.SceneInstance.GetMapCell().sceneId, data.SceneInstance.GetMapCell().GetPosition(), data.SceneInstance.GetMapCell().GetKind());

		}

		public TaskHandle LoadScene(string sceneName)
		{
			// -999999 on either axis tells the load request to place the player at the main
			// spawner's start position; -1 is passed as the scene id.
			return StartLoad(-1, sceneName, new Point2D() { X = -999999, Y = -999999 });
		}

		/// <summary>
		/// Picks the scene name by id range with exclusive bounds: 1500 reads the dungeon table,
		/// 2500 the scene entry table, and 80001–80003 go through the special scene table to a
		/// scene entry. Any other id, including 1000, 2000 and 3999, keeps the empty name and is
		/// still passed to StartLoad.
		/// </summary>
		public TaskHandle ResolveAndLoad(int sceneId, Point2D tarPos, int state)
		{
			DebugLog.LogInfo("scenePos : " + tarPos.X + "   " + tarPos.Y);
			string name = "";
			if (sceneId > FirstSceneIdBase && sceneId < SecondSceneIdBase)
			{
				name = GameGlobals.GetInstance().GetDataManager().GetDungeonTable().GetItem(sceneId).Value.sceneId;
				GameGlobals.GetInstance().GetAiManager().ResetAll();

			}
			else if (sceneId > SecondSceneIdBase && sceneId < LastSceneIdBase)
			{
				SceneEntry heroInfo = GameGlobals.GetInstance().GetDataManager().GetSceneEntryTable().GetItem(sceneId).Value;
				// For Hero instances the state picks the name: 1 the entry's sceneId, 2 its flavor
				// text, 3 its extra text; any other state leaves the name empty.
				if (heroInfo.GetInstanceType() == GameDefinitions.GameConstants2.InstanceType.Hero)
				{
					if (state == 1)
					{
						name = heroInfo.sceneId;
					}
					else if (state == 2)
					{
						name = heroInfo.GetFlavorText();
					}
					else if (state == 3)
					{
						name = heroInfo.GetExtraText();
					}
				}
				else
				{
					name = heroInfo.sceneId;
				}
			}
			else if (sceneId == 80001 || sceneId == 80002 || sceneId == 80003)
			{
				int entryId = GameGlobals.GetInstance().GetDataManager().GetSpecialSceneTable().GetItem(sceneId).Value.GetSceneEntryId();
				name = GameGlobals.GetInstance().GetDataManager().GetSceneEntryTable().GetItem(entryId).Value.sceneId;
			}
            return StartLoad(sceneId, name, tarPos);
		}

		/// <summary>
		/// Only one load may run: a call while the flag is set logs an error and returns null. The
		/// request's iterator clears the flag when it ends.
		/// </summary>
		public TaskHandle StartLoad(int sceneId, string sceneName, Point2D tarPos)
		{
            if (m_isSceneLoading)
            {
                DebugLog.LogError("scene manager is loading now!!");
                return null;
            }
            m_isSceneLoading = true;
			var task = new SceneLoadRequest(sceneId, sceneName, tarPos);
			// The same request is started on TaskManager and on the local player controller, and
			// the controller's handle is returned.
			TaskManager.Instance().StartTask(task, 0);
			return GameGlobals.GetInstance().GetLocalPlayerController().StartTask(task);
		}


		public int GetCurrentSceneId()
		{
			return m_nextSceneId;
		}

		/// <summary>
		/// Returns the last 1001–1999 id if one was entered. Otherwise, for a current id in
		/// 2000–3999 inclusive whose entry exists and is not a GrowingBoss instance, it returns
		/// that entry's rank order. Failing both, it returns the default dungeon table entry's
		/// EntryId.
		/// </summary>
		public int GetRespawnSceneId()
		{
		    if (m_latestTownSceneId != 0)
		    {
		        return m_latestTownSceneId;
		    }

			ItemRef<SceneEntry> dungeonInfo;
			if (GetCurrentSceneId() >= SecondSceneIdBase && GetCurrentSceneId() <= LastSceneIdBase)
			{
                dungeonInfo = GameGlobals.GetInstance().GetDataManager().GetSceneEntryTable().GetItem(GetCurrentSceneId());
				if (dungeonInfo != null && dungeonInfo.Value.GetInstanceType() != GameDefinitions.GameConstants2.InstanceType.GrowingBoss)
				{
					return dungeonInfo.Value.GetRankOrder();
				}
			}

			SceneInfo tTown = GameGlobals.GetInstance().GetDataManager().GetDungeonTable().GetDefault();

		    return tTown.EntryId;
		}

		public bool IsDungeonScene()
		{
			return IsInDungeonRange(m_nextSceneId);
		}


		public static bool IsInDungeonRange(int map_id)
		{
			return map_id > FirstSceneIdBase && map_id < SecondSceneIdBase;
		}

		public static bool IsInWorldRange(int map_id)
		{
			return map_id > SecondSceneIdBase && map_id < LastSceneIdBase;
		}

		public bool IsWorldScene()
		{
			return m_nextSceneId > SecondSceneIdBase && m_nextSceneId < LastSceneIdBase;
		}

        public bool IsInTutorialScene()
        {
            // GetGameFlow returns the SceneManager that GetInstance also returns, so this compares
            // the id recorded by OnSceneEvent.
            return GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId() == 3000;
        }

		public bool IsSpecialScene()
		{
			return m_nextSceneId == 80001 || m_nextSceneId == 80002 || m_nextSceneId == 80003;
		}



		// While a recorded battle is replayed the scene's actors stay quiet (no talk bubbles) and
		// the player is not moved back after it.
		public bool IsReplayMode()
		{
			return GameGlobals.GetInstance().GetBattleManager().IsReplaying();
		}

		public bool IsInReplay()
		{
			return IsReplayMode();
		}

		public bool IsSpecialSceneId(int dungeonId)
        {
            return dungeonId == 80001 || dungeonId == 80002 || dungeonId == 80003;
        }




		/// <summary>
		/// The stage value is only stored here, and each completed load resets it to 0.
		/// </summary>
		public void SetSceneStage(int level)
		{
			m_toolLevel = level;
		}

		public int GetSceneStage()
		{
			return m_toolLevel;
		}

		public void SetSpawnPosition(Vector3? value)
		{
			PendingSpawnPosition = value;
		}

		public Vector3? GetSpawnPosition()
		{
			return PendingSpawnPosition;
		}

		public Spawner GetMainSpawner()
		{
			return m_curSceneSpawner;
		}

		public Spawner GetBoxSpawner()
		{
			return m_curSeamlessSpawner;
		}

		public int GetCurrentMapId()
		{
			return GetCurrentSceneId();
		}

		/// <summary>
		/// Returns the same spawner as GetMainSpawner.
		/// </summary>
		public Spawner GetSlotConfig()
		{
			return GetMainSpawner();
		}




		public static SceneManager GetInstance()
		{
			return GameGlobals.GetInstance().GetGameFlow();
		}

		/// <summary>
		/// 取到触发区域b
		/// </summary>
		/// <returns></returns>
		public TriggerArea GetTriggerArea(string name)
		{
			// Throws KeyNotFoundException for a name the last load did not register from the
			// children of /Areas.
			return m_areaComDic[name];
		}

		public IEnumerable<TriggerArea> GetAllTriggerAreas()
		{
			return m_areaComDic.Values;
		}

		//获取最近的战斗位
		public BattleField FindNearestBattleField(Vector3 pos)
		{
			// Compares squared horizontal distance, since y is copied from pos: a field at (3, 50,
			// 4) seen from (0, 0, 0) scores 25. Returns null when the last load found no fields;
			// on a tie the earlier field in the list wins.
			float minDistance = Single.MaxValue;
			BattleField target = null;
		    foreach (var battleField in m_batFields)
            {
                var vec =  battleField.transform.position;
                vec.y = pos.y;
                vec -= pos;
                var dis = vec.sqrMagnitude;
                if (dis < minDistance)
                {
                    minDistance = dis;
                    target = battleField;
                }
            }
			return target;
		}

        public static Vector3 ToWorldPosition(Point2D pos)
        {
            // Grid units are thousandths of a world unit and the height is fixed at 100: (12500,
            // -3000) becomes (12.5, 100, -3).
            return new Vector3(pos.X / 1000.0f , 100, pos.Y / 1000f);
        }

        public static Point2D ToGridPosition(Vector3 pos)
        {
            // The cast truncates toward zero and y is dropped: (1.2349, 5, -0.0004) becomes (1234,
            // 0).
            return new Point2D() { X = (int)(pos.x * 1000f), Y = (int)(pos.z * 1000f) };
        }

        public static bool TryRaycastGround(Vector3 src, ref Vector3 tar)
        {
			Vector3 sourcePos = src;
            // Casts straight down from height 1000 above the point against SceneClickMask; on a
            // miss tar keeps its value and false is returned.
            sourcePos.y = 1000;
	        RaycastHit hit;
            if (Physics.Raycast(sourcePos, Vector3.down, out hit, Mathf.Infinity, Layers.SceneClickMask))
            {
	            tar = hit.point;
                return true;
            }
	        return false;
        }

		/// <summary>
		/// Runs the whole scene change as an iterator stepped once per task tick; the task counts
		/// as finished once the iterator has ended.
		/// </summary>
		private class SceneLoadRequest : BattleBehaviour, TaskHandle
		{
			private string m_levelName;
			private IEnumerator m_coroutine;
			private bool m_taskSucceed;
			private float m_fProgress;
			private Point2D targetPosition;
			private int sceneId;
			public SceneLoadRequest(int sceneId, string levelName, Point2D targetPositon)
			{
				m_levelName = levelName;
				// Creating the iterator runs nothing; the wait and the scene change start on the
				// first StepLoad.
				m_coroutine = _TaskLevelLoadIEnumerator();
				m_taskSucceed = false;
				this.targetPosition = targetPositon;
				this.sceneId = sceneId;
			}

			public void ResetProgress()
			{
				m_fProgress = 0;
			}


			public void StepLoad()
			{
				if ((m_coroutine != null) && (m_coroutine.MoveNext() == false))
				{
					m_coroutine = null;
				}
			}

			public void FinishLoad()
			{

			}


			/// <summary>
			/// Returns true once StepLoad has run the iterator to its end.
			/// </summary>
			public bool __n37f32c1df4678b7211424bea()
			{
				return m_coroutine == null;
			}

			public void StopLoad(object value)
			{
			}

			public object __n81952ffc9e83ffe5f6f8ac3e()
			{
				return null;
			}

			// The task interfaces' names for the members above.
			public void OnStart()
			{
				ResetProgress();
			}

			public void Tick()
			{
				StepLoad();
			}

			public void Finish()
			{
				FinishLoad();
			}

			public bool IsFinished
			{
				get { return __n37f32c1df4678b7211424bea(); }
			}

			public void Stop(object reason)
			{
				StopLoad(reason);
			}

			public object GetResult()
			{
				return __n81952ffc9e83ffe5f6f8ac3e();
			}

			IEnumerator _TaskLevelLoadIEnumerator()
			{
				//等一会儿
				float waitTime = 1;
				// Counts down about one second of scaled game time, one frame per step, before
				// anything is unloaded.
				while (waitTime > 0)
				{
					waitTime -= Time.deltaTime;
					yield return null;
				}

				UnityEngine.Debug.Log("start change scene:" + m_levelName);

				// The old scene is emptied in this order: actors destroyed, SceneStartLoad
				// broadcast and the scene named empty loaded. The map bundles are then unloaded
				// and the new map's bundle preloaded before its async load.
				PlayerManager.GetInstance().DestroyAllActors();
				EventBus.BroadcastEmpty(MessageKeys.SceneStartLoad);
				Application.LoadLevel("empty");

				ResourceManager.GetInstance().UnloadMapBundles();
				ResourceManager.GetInstance().PreloadMapBundle(m_levelName);

				// The scene is loaded under its name in lower case; progress is copied each frame
				// and set to 1 when done.
				AsyncOperation asyncOpe = Application.LoadLevelAsync(m_levelName.ToLower());
				// If the async load cannot start, the request ends at once, and the loading flag
				// is cleared.
				if (asyncOpe == null)
				{
					m_taskSucceed = true;
					GameGlobals.GetInstance().GetGameFlow().m_isSceneLoading = false;
					yield break;
				}

				while (asyncOpe.isDone == false)
				{
					m_fProgress = asyncOpe.progress;
					yield return null;
				}
				m_fProgress = 1f;

				SceneManager tSceneMgr = GameGlobals.GetInstance().GetGameFlow();
				if (m_taskSucceed == false)
				{
					// The previous scene's caches are dropped before the new objects are looked
					// up, so a missing /Spawner or /SpawnerBox leaves the matching getter
					// returning null.
					tSceneMgr.m_curSceneSpawner = null;
				    tSceneMgr.m_curSeamlessSpawner = null;
					tSceneMgr.m_areaComDic.Clear();
					GameObject spawner = GameObject.Find("/Spawner");
					if (spawner != null)
					{
						tSceneMgr.m_curSceneSpawner = spawner.GetComponent<Spawner>();
						if (!String.IsNullOrEmpty(tSceneMgr.m_curSceneSpawner.m_bgmName))
						{
							GameGlobals.GetInstance().GetInteractionManager().PlayBgm(tSceneMgr.m_curSceneSpawner.m_bgmName, 1f);
						}
					}

					spawner = GameObject.Find("/SpawnerBox");
					if (spawner != null)
					{
						tSceneMgr.m_curSeamlessSpawner = spawner.GetComponent<Spawner>();
					}

					tSceneMgr.m_batFields.Clear();
					var objBatFields = UnityEngine.Object.FindObjectsOfType(typeof(BattleField));
					foreach (UnityEngine.Object obj in objBatFields)
					{
						tSceneMgr.m_batFields.Add(obj as BattleField);
					}

					//找到出生的位置
					//如果有就设置为出生点
					GameObject areas = GameObject.Find("/Areas");
					if (areas != null)
					{
						for (int i = 0; i < areas.transform.childCount; i++)
						{
							Transform go = areas.transform.GetChild(i);
							TriggerArea triggerArea =  go.GetComponent<TriggerArea>();
							if (triggerArea != null)
							{
								// Dictionary.Add throws if two areas under /Areas share a name.
								tSceneMgr.m_areaComDic.Add(triggerArea.name, triggerArea);
								if (triggerArea.m_areaType == AreaType.DungeonEntrance)
								{
									// Tries up to ten random points in the entrance, and the first
									// that hits ground becomes the spawn position. A hit on the
									// third try breaks with num at 8. Ten misses end the loop with
									// num at 0, and the area's bounds center is used.
									int num = 10;
									for (; num > 0; num--)
									{
										tSceneMgr.SetSpawnPosition(triggerArea.GetPointInMesh());
										var terrainPos = tSceneMgr.GetSpawnPosition().Value;
										if (SceneManager.TryRaycastGround(tSceneMgr.GetSpawnPosition().Value, ref terrainPos))
										{
											tSceneMgr.SetSpawnPosition(terrainPos);
											break;
										}
									}

									if (num <= 0)
									{
										UnityEngine.Debug.LogError("can't find a dungeon entrance, use center point instead!");

										tSceneMgr.SetSpawnPosition(triggerArea.Bounds.center);
									}
								}
							}
						}
					}

					ActorController player = GameGlobals.GetMainPlayer();
					Vector3 unityPos;
					// Either axis at -999999, as LoadScene passes, uses the main spawner's start
					// position and rotation; otherwise the grid point is converted at height 100.
					if (targetPosition.X == -999999 || targetPosition.Y == -999999)
					{
						Quaternion quat;
						GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetStartPosition3D(out unityPos, out quat);
						player.SetRotation(quat);
					}
					else
					{
					   unityPos = SceneManager.ToWorldPosition(targetPosition);
					}
					player.StopMove();
					player.SetPosition(unityPos);
					// A position below -100 after placement falls back to the spawner's start
					// position, without setting the rotation.
					if (player.GetPosition().y < -100)
					{
						Quaternion quat;
						GameGlobals.GetInstance().GetGameFlow().GetMainSpawner().GetStartPosition3D(out unityPos, out quat);
						player.SetPosition(unityPos);
					}

					GameGlobals.GetInstance().GetGameFlow().SetSceneStage(0);

					UnityEngine.Debug.Log("change scene done. sceneId : " + sceneId);

					EventBus.BroadcastEmpty(MessageKeys.SceneLoaded);

				}
				else
				{
					UnityEngine.Debug.LogError("change scene error!");
				}

				// Reached on every path that gets past the failed-start check, so StartLoad
				// accepts the next request.
				tSceneMgr.m_isSceneLoading = false;
			}

			public float GetProgress()
			{
				return m_fProgress;
			}
		}
	}
}
