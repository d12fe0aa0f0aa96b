/*
 * Drives one scripted actor that starts a battle when the player comes into range. The constructor
 * subscribes to the BattleWaitBattle event. Attach saves the actor's pose and, outside replay
 * mode, starts a coroutine that cycles talk bubbles. OnEnterRange sends the battle request and
 * dispatches that same event carrying the actor's MapId, so every subscribed instance hears it,
 * and only the one whose MapId matches spawns the fighting effect. Pause shows a warning hint,
 * which Tick removes while the base range flag is false, and Reset returns the actor to its saved
 * pose and tears down its widgets and coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Events;
using TaskRuntime;
using App.Effects;
using App.Effects.Handles;
using App.Assets;
using App.Battle;
using Messages;
using Phases.Waits;
using ArmyEvents;
using Actor;
using Game.BotBehavior;
using Game.Client;
using Logging;
using UiFactories;
using Models.Tier;
using x.NGUI.MonoBehavior;

namespace App.ActorAi {
	internal class ActorAiBehaviour : BotBattleWatcher {
		private Vector3 m_oriPos;
		private Quaternion m_oriRot;
		private EffectHandle m_effect;
		private TalkBubble m_talkBubble;
		private TaskHandle m_task;
		private WarningHint m_warningHint;
		private EventSubscription m_subscription;
		private List<string> m_talkLines;

		/// <summary>
		/// Awake, first field init
		/// </summary>
		public ActorAiBehaviour ()
		{
			// Subscribing here rather than in Attach means the handler is wired as soon as the
			// object exists; Detach is the only place that releases it.
			m_subscription = EventBus.Subscribe (MessageKeys.BattleWaitBattle);
			m_subscription.Handler = OnBattleTriggered;
		}

		/// <summary>
		/// TalkBubbleLoop checks this list only when it first runs, so setting it before Attach
		/// starts the loop guarantees the lines are used.
		/// </summary>
		public void SetTalkLines (List<string> list)
		{
			m_talkLines = list;
		}
		
		/// <summary>
		/// Things need to do after ai controller inited
		/// </summary>
		public override void Attach (ActorController actor)
		{
			base.Attach (actor);
			if (!GameGlobals.GetInstance ().GetGameFlow ().IsReplayMode ()) {
				m_task = GameGlobals.GetInstance ().TaskManager.StartCoroutine (TalkBubbleLoop (), 2u);
			}
			// The pose is captured after base.Attach has run; Reset writes these two values back.
			m_oriPos = actor.GetPosition ();
			m_oriRot = actor.GetRotation ();
		}

		/// <summary>
		/// Per-frame update
		/// </summary>
		public override void Tick ()
		{
			base.Tick ();
			// Pause is what creates the hint; it is destroyed here on each Tick for as long as the
			// base range flag stays false.
			if (!isInRange && m_warningHint != null) {
				UnityEngine.Object.Destroy (m_warningHint.gameObject);
			}
		}

		/// <summary>
		/// Uninit the controller, last field deinit
		/// </summary>
		public override void Detach ()
		{
			base.Detach ();
			if (m_subscription != null) {
				m_subscription.Unsubscribe ();
			}
			if (m_effect != null) {
				m_effect.Stop ();
			}
			if (m_task != null) {
				GameGlobals.GetInstance ().TaskManager.StopTask (m_task, null);
			}
			if (m_talkBubble != null) {
				UnityEngine.Object.Destroy (m_talkBubble.gameObject);
			}
		}

		/// <summary>
		/// Restore the initial position and clear shown widgets
		/// </summary>
		public override void Reset()
		{
			// Position and rotation are restored before base.Reset runs, and the widgets are
			// cleared after it.
			Actor.SetPosition(m_oriPos);
			Actor.SetRotation(m_oriRot);
			base.Reset();
			if (m_effect != null)
			{
				m_effect.Stop();
				m_effect = null;
			}
			if (m_talkBubble != null)
			{
				UnityEngine.Object.Destroy(m_talkBubble.gameObject);
				m_talkBubble = null;
			}
			if (m_warningHint != null) {
				UnityEngine.Object.Destroy (m_warningHint.gameObject);
			}
			if (m_task != null) {
				GameGlobals.GetInstance ().TaskManager.StopTask (m_task, null);
			}
		}

		/// <summary>
		/// Triggers a battle when the actor is touched
		/// </summary>
		protected override void OnEnterRange ()
		{
			// No battle is requested while another battle is running or a cutscene is playing.
			if (BattleManager.Instance().CurrentBattle() != null || GameGlobals.GetInstance ().GetCutsceneManager ().CurrentCutscene () != null)
			{
				return;
			}
			DebugLog.LogInfo("touched: " + Actor);
			int battleid = Actor.GetActorInfo().MapId;
			// If StageId already equals this actor's MapId, that battle was already requested, so
			// touching the actor again does nothing until StageId changes.
			if (GameGlobals.GetInstance().GetBattleManager().StageId != battleid)
			{
				// A set "dungeon:leaving" UI value also blocks the request.
				if (GameGlobals.GetInstance().GetUiManager().GetValue("dungeon:leaving") == null)
				{
					DebugLog.LogInfo("trigger battle: " + battleid);
					GameGlobals.GetInstance().GetUiManager().SetValue("dungeon:battling", "dungeon:battling");
					// The request carries the network result code, the current scene id and the
					// battle id. StageId is recorded next, then the TierRecord is dispatched, and
					// OnBattleTriggered on every instance compares its Tier with its own MapId.
					RequestSender.GetInstance().SendTripleIdRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId(), battleid);
					GameGlobals.GetInstance().GetBattleManager().StageId = battleid;
					EventBus.GetInstance().DispatchToHandlers(MessageKeys.BattleWaitBattle, new TierRecord
					{
						Tier = battleid
					});
				}
			}
		}

		IEnumerator TalkBubbleLoop()
		{
			// An empty or missing list ends the coroutine at once, and no bubble is ever shown.
			if (m_talkLines == null || m_talkLines.Count == 0)
				yield break;
			int index = 0;
			float timer = 0f;
			while (true)
			{
				if (m_talkBubble != null)
					UnityEngine.Object.Destroy(m_talkBubble.gameObject);

				// Distance is measured on the horizontal plane only. Beyond 10 units, the bubble
				// destroyed above is not recreated, and the loop checks again every 0.5 seconds.
				Vector3 offset = Actor.GetPosition() - GameGlobals.GetMainPlayer().GetPosition();
				offset.y = 0f;
				if (offset.magnitude > 10f)
				{
					yield return WaitFactory.CreateTimeWait(0.5f);
					continue;
				}
				m_talkBubble = WidgetFactory.CreateTalkBubbleFor(Actor, m_talkLines[index]);
				m_talkBubble.Text = m_talkLines[index];

				// Each line is held for about 3 seconds of frame time. With three lines, the order
				// is 0, 1, 2, 0, and so on, because the index wraps at Count.
				while (timer < 3f)
				{
					timer += Time.deltaTime;
					yield return null;
				}
				timer = 0f;
				index++;
				if (index >= m_talkLines.Count)
					index = 0;
			}
		}

		public override void Pause ()
		{
			base.Pause ();
			// The hint created here is destroyed by Tick or Reset.
			m_warningHint = WidgetFactory.CreateWarningHintFor(Actor);
		}

		/// <summary>
		/// Listening when combat triggered
		/// <param name="evt">Event data</param>
		/// </summary>
		void OnBattleTriggered (ArmyEvent evt)
		{
			TierRecord record = evt as TierRecord;
			// Only the instance whose MapId equals the dispatched Tier reacts. The effect is
			// parented to the "FX_Top" socket when one exists, and it is kept in m_effect so that
			// Reset or Detach can stop it.
			if (record.Tier == Actor.GetActorInfo().MapId) {
				EffectSpawnInfo effectInfo = new EffectSpawnInfo ();
				effectInfo.prefab = ResourceManager.GetInstance ().LoadAsset<GameObject> ("Comm/Fighting");
				effectInfo.followParent = true;
				if (Actor.FindSocket ("FX_Top") != null) {
					effectInfo.parent = Actor.FindSocket ("FX_Top").transform;
				}
				effectInfo.lifetime = 0f;
				m_effect = GameGlobals.GetInstance ().GetEffectManager ().CreateEffect (effectInfo);
			}
		}
	}
}
