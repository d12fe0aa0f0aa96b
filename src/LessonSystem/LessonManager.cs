/*
 * Runs tutorial lessons and remembers each lesson type's step, both in a dictionary and in the
 * local player's stored values. SubscribeEvents must run first, because it creates the list and
 * dictionary the handlers use. Stored steps arrive with account info. The first scene load starts
 * lessons and marks the manager ready, after which UpdateLessons advances the running lessons,
 * while unlock and quest events start or close them. Step -1 means finished or closed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using App;
using App.Events.Groups;
using App.Lessons;
using App.Lessons2;
using App.Messages.Layers2;
using App.Quests.Manager;
using App.Quests.Messages;
using App.Reflection;
using App.Tables.Quests;
using ArmyEvents;
using Game.Zones;
using GameDefinitions;
using ItemWrappers;
using Logging;
using Messages;
using Models.Cost;
using UnityEngine;

namespace LessonSystem
{
	public class LessonManager
	{
		public Material LessonMaterial;

		private QuestTable _questTable;

		private List<LessonBase> _lstLesson;

		private Dictionary<GameConstants2.LessonType, int> _dicLessonStep;

		private bool _bLessonIsInitOK;

		private SubscriptionGroup _nsHandle;

		private QuestTable questTable
		{
			get
			{
				if (_questTable == null)
				{
					_questTable = GameGlobals.GetInstance().GetDataManager().GetQuestTable();
				}
				return _questTable;
			}
		}

		/// <summary>
		/// Offsets the enum value by 1000000 to form the stored-value key, so a lesson type with
		/// value 3 is stored under 1000003.
		/// </summary>
		public static int ToStorageKey(GameConstants2.LessonType lt)
		{
			return (int)(lt + 1000000);
		}

		public LessonManager()
		{
			_nsHandle = new SubscriptionGroup();
		}

		public void SubscribeEvents()
		{
			UnityEngine.Debug.Log("Init LessonManager");
			_lstLesson = new List<LessonBase>();
			_dicLessonStep = new Dictionary<GameConstants2.LessonType, int>();
			_nsHandle.SubscribeDefault(MessageKeys.NetCommPairChanged, OnAccountInfo);
			_nsHandle.SubscribeDefault(MessageKeys.SceneLoaded, OnTeachStart);
			_nsHandle.SubscribeDefault(MessageKeys.UnlockUpdate, OnFunctionUnlock);
			_nsHandle.SubscribeDefault(MessageKeys.QuestList, OnProgressChanged);
		}

		public void UnsubscribeEvents()
		{
			_nsHandle.UnsubscribeAll();
		}

		/// <summary>
		/// Each call runs OnExit on every running lesson and advances its step routine by one
		/// MoveNext. Lessons whose routine ends are collected and removed after the loop, since
		/// removing from _lstLesson while enumerating it would throw. They get step -1 cached
		/// without forcing a save.
		/// </summary>
		public void UpdateLessons()
		{
			if (!_bLessonIsInitOK)
			{
				return;
			}
			List<LessonBase> list = new List<LessonBase>();
			if (!GameGlobals.GetInstance().GetGameFlow().m_isSceneLoading) // lessons step only while no scene loads
			{
				foreach (LessonBase current in _lstLesson)
				{
					current.OnExit();
					if (!current.GetStepRoutine().MoveNext())
					{
						list.Add(current);
					}
				}
				foreach (LessonBase current2 in list)
				{
					UnityEngine.Debug.Log("lesson end:" + current2.GetType().ToString());
					_lstLesson.Remove(current2);
					SaveStep(current2.GetLessonType(), -1, false);
					current2.ClearGuides();
				}
			}
		}

		public void StartLesson(GameConstants2.LessonType lt, int step)
		{
			// A requested -1 means resume from the cached step, which LoadStep sets to 0 for an
			// unseen lesson. A cached -1 marks a finished lesson, so the lesson is not restarted.
			if (step == -1)
			{
				step = LoadStep(lt);
			}
			if (step == -1)
			{
				return;
			}
			UnityEngine.Debug.Log("start lesson: " + lt.ToString());
			// The class is found by name: "Lesson_" plus the enum name without its first seven
			// characters. It is then built through its parameterless constructor.
			string typeName = "Lesson_" + lt.ToString().Substring(7);
			Type lessonType = TypeRegistry.FindType(typeName);
			// Only one instance per lesson class runs, and a second start is logged and ignored.
			if (_lstLesson.Find(lesson => lesson.GetType() == lessonType) != null)
			{
				DebugLog.LogWarning("lesson is already running: " + lessonType);
				return;
			}
			ConstructorInfo constructor = lessonType.GetConstructor(Type.EmptyTypes);
			LessonBase lessonElement = constructor.Invoke(new object[0]) as LessonBase;
			lessonElement.OnEnter();
			lessonElement.PlayFromStep(step);
			_lstLesson.Add(lessonElement);
		}

		/// <summary>
		/// Removes the first running lesson of this type, if there is one, and in every case saves
		/// step -1. The lesson therefore stays off even if it was not running.
		/// </summary>
		public void CloseLesson(GameConstants2.LessonType lt)
		{
			UnityEngine.Debug.Log("close lesson: " + lt.ToString());
			LessonBase lessonElement = null;
			foreach (LessonBase current in _lstLesson)
			{
				if (current.GetLessonType() == lt)
				{
					lessonElement = current;
					break;
				}
			}
			if (lessonElement != null)
			{
				_lstLesson.Remove(lessonElement);
				lessonElement.ClearGuides();
			}
			SaveStep(lt, -1, true);
		}

		public void SaveStep(GameConstants2.LessonType lt, int step, bool save = true)
		{
			_dicLessonStep[lt] = step;
			GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(LessonManager.ToStorageKey(lt), step, save);
		}

		/// <summary>
		/// Reads only the in-memory cache. A missing entry counts as a fresh lesson and is saved as
		/// step 0.
		/// </summary>
		public int LoadStep(GameConstants2.LessonType lt)
		{
			int num;
			if (!_dicLessonStep.TryGetValue(lt, out num))
			{
				num = 0;
				SaveStep(lt, num, true);
			}
			return num;
		}

		/// <summary>
		/// Copies every stored lesson step into the cache without forcing a save. Lesson types with
		/// no stored value stay absent and later start from 0.
		/// </summary>
		private void OnAccountInfo(ArmyEvent oeGameEvent)
		{
			int num = -1;
			foreach (object current in Enum.GetValues(typeof(GameConstants2.LessonType)))
			{
				num = -1;
				if (GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(LessonManager.ToStorageKey((GameConstants2.LessonType)current), out num))
				{
					DebugLog.LogInfo("lesson: " + current + "  step: " + num);
					SaveStep((GameConstants2.LessonType)current, num, false);
				}
			}
		}

		/// <summary>
		/// Runs only on the first scene load. It resumes every cached lesson at its cached step,
		/// then tries every lesson in the quest table, skipping any already running. Setting the
		/// flag also enables UpdateLessons.
		/// </summary>
		private void OnTeachStart(ArmyEvent oeGameEvent)
		{
			if (!_bLessonIsInitOK)
			{
				foreach (KeyValuePair<GameConstants2.LessonType, int> current in _dicLessonStep)
				{
					StartLesson(current.Key, current.Value);
				}
                List<ItemRef<LessonUnlock>> lstGuideData = questTable.GetAllQuests();
			    foreach (ItemRef<LessonUnlock> current2 in lstGuideData)
			    {
                    StartLesson(current2.Value.GetLessonType(), -1);
			    }
				_bLessonIsInitOK = true;
			}
		}

		/// <summary>
		/// The event is read as a CostRecord whose Cost holds the unlock type. Every lesson linked
		/// to that unlock type is started.
		/// </summary>
		private void OnFunctionUnlock(ArmyEvent oeGameEvent)
		{
			int fType = (oeGameEvent as CostRecord).Cost;
			GameConstants2.FunctionUnlockType fType2 = (GameConstants2.FunctionUnlockType)fType;
		    List<ItemRef<LessonUnlock>> lstGuideData = questTable.GetByUnlockType(fType2);
            foreach (ItemRef<LessonUnlock> current in lstGuideData)
            {
				StartLesson(current.Value.GetLessonType(), -1);
            }
		}

		/// <summary>
		/// For each quest index, lessons tied to that quest reaching DONE start, and lessons whose
		/// progress entry is DONE close. Each listed zone then does the same, using its own state
		/// mapped through QuestManager.ToQuestState.
		/// </summary>
		private void OnProgressChanged(ArmyEvent oeGameEvent)
		{
			QuestUpdateMessage message = oeGameEvent as QuestUpdateMessage;
			LayerList lstQuest = message.QuestData;
			foreach (int current in lstQuest.GetIndices())
			{
			    List<ItemRef<LessonUnlock>> lstGuideData = questTable.GetByQuestState(current, x.Game.QuestStateEnum.DONE);
				foreach (ItemRef<LessonUnlock> current2 in lstGuideData)
				{
					StartLesson(current2.Value.GetLessonType(), -1);
				}
			    lstGuideData = questTable.GetByQuestProgress(current, x.Game.QuestStateEnum.DONE);
				foreach (ItemRef<LessonUnlock> current3 in lstGuideData)
				{
					CloseLesson(current3.Value.GetLessonType());
				}
			}
			foreach (Zone current4 in lstQuest.GetItems())
			{
			    List<ItemRef<LessonUnlock>> lstGuideData = questTable.GetByQuestState(current4.GetId(), QuestManager.ToQuestState(current4.state));
				DebugLog.LogInfo("quest: " + current4.GetId() + " state: " + QuestManager.ToQuestState(current4.state));
				foreach (ItemRef<LessonUnlock> current5 in lstGuideData)
				{
					StartLesson(current5.Value.GetLessonType(), -1);
				}
                lstGuideData = questTable.GetByQuestProgress(current4.GetId(), QuestManager.ToQuestState(current4.state));
				foreach (ItemRef<LessonUnlock> current6 in lstGuideData)
				{
					CloseLesson(current6.Value.GetLessonType());
				}
			}
		}
	}
}
