/*
 * Holds the bindable display state for one battle unit in the round panel: portrait, quality, HP
 * and energy bars, skill name and range, and NPC and star markers. The constructor subscribes
 * handlers to battle and window events, fills static data through InitData, and starts a per-frame
 * HP task, plus an energy task when the unit's special skill exists in the skill table. Those
 * tasks ease the shown bar values toward the unit's current HP and energy, while event handlers
 * move the targets. A player-controlled unit's skill moves through Start, Ues and End: full energy
 * arms it, OnSkillUsed broadcasts the trigger, and the returning trigger event plays a short
 * effect. Release stops the tracked tasks and destroys the three skill effects.
 */
using UnityEngine;

namespace BattleViews
{
	public class BattleActorView : global::Dependency.ViewModelBase
	{
		private const int m_skillMaxNum = 100;

		/// <summary>
		/// Each static property registers a binding key, value type and default. Hp and Ep hold
		/// fill ratios from 0 to 1, and the Have*, Action, IsNpc and ShowKillDamage keys hold
		/// Visibility values.
		/// </summary>
		public static App.Bindings2.BindableProperty IconProperty = App.Bindings2.BindableProperty.Register("Icon", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty QualityProperty = App.Bindings2.BindableProperty.Register("Quality", typeof(int), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(0));

		public static App.Bindings2.BindableProperty HpProperty = App.Bindings2.BindableProperty.Register("Hp", typeof(float), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(0f));

		public static App.Bindings2.BindableProperty EpProperty = App.Bindings2.BindableProperty.Register("Ep", typeof(float), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(0f));

		/// <summary>
		/// HandleHpChange switches this atlas to "Head80_Gray" once the unit has no HP left; the
		/// constructor and HandleRefreshActor set it back to "Head80".
		/// </summary>
		public static App.Bindings2.BindableProperty HeadAtlasProperty = App.Bindings2.BindableProperty.Register("HeadAtlas", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata("Head80"));

		public static App.Bindings2.BindableProperty SkillNameProperty = App.Bindings2.BindableProperty.Register("SkillName", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty HaveHpProperty = App.Bindings2.BindableProperty.Register("HaveHp", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));

		public static App.Bindings2.BindableProperty HaveEpProperty = App.Bindings2.BindableProperty.Register("HaveEp", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		public static App.Bindings2.BindableProperty RangeProperty = App.Bindings2.BindableProperty.Register("Range", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty HaveSkillProperty = App.Bindings2.BindableProperty.Register("HaveSkill", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		public static App.Bindings2.BindableProperty ActorIndexProperty = App.Bindings2.BindableProperty.Register("ActorIndex", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty ActionProperty = App.Bindings2.BindableProperty.Register("Action", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		public static App.Bindings2.BindableProperty DamageProperty = App.Bindings2.BindableProperty.Register("Damage", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty ShowKillDamageProperty = App.Bindings2.BindableProperty.Register("ShowKillDamage", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		public static App.Bindings2.BindableProperty NpcTextProperty = App.Bindings2.BindableProperty.Register("NpcText", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty IsNpcProperty = App.Bindings2.BindableProperty.Register("IsNpc", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		public static App.Bindings2.BindableProperty StarIconProperty = App.Bindings2.BindableProperty.Register("StarIcon", typeof(string), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(""));

		public static App.Bindings2.BindableProperty HaveStarIconProperty = App.Bindings2.BindableProperty.Register("HaveStarIcon", typeof(App2.GuiCore.Visibility), typeof(BattleActorView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));

		/// <summary>
		/// Replaced by HandleRefreshActor when another unit arrives at the same position; every
		/// handler reads HP, energy, role and position through it.
		/// </summary>
		public BattleCore.BattleUnitConfig Actor;
		/// <summary>
		/// Guide arrow returned by PlayGuideAction. It is destroyed when the skill is used, or when
		/// UpdateSkillEvent finds the guide value set to something other than 0.
		/// </summary>
		private GameObject m_playerEffect;
		/// <summary>
		/// Effect shown while energy sits at maximum; UpdateSkillEvent creates it and removes it
		/// when energy drops, and OnSkillUsed also removes it.
		/// </summary>
		private GameObject m_skillStartEffect;
		/// <summary>
		/// Created by OnSkillUsed and destroyed by HandleTriggerSkill when the trigger event comes
		/// back for this unit's position.
		/// </summary>
		private GameObject m_skillHitEffect;
		/// <summary>
		/// Effect that SkillEffectTask keeps for half a second.
		/// </summary>
		private GameObject m_skillEffect;
		/// <summary>
		/// Comes from the constructor's isShowStar argument; it gates skill use, the per-frame
		/// skill update and the partner star icon.
		/// </summary>
		public bool isPlayerControlled;
		/// <summary>
		/// Read here only by OnSkillUsed, where true blocks the skill.
		/// </summary>
		public bool isFinished;
		/// <summary>
		/// Set by tutorials: while true, OnSkillUsed ignores the skill button.
		/// </summary>
		public bool IsLocked;
		/// <summary>
		/// Second skill gate beside IsLocked, toggled through SetInteractable.
		/// </summary>
		private bool interactable = true;
		/// <summary>
		/// Energy seen on the previous UpdateSkillEvent call. The ready branch needs this below
		/// maximum, so it fires once per fill rather than on every frame at full energy.
		/// </summary>
		private int m_oldSkillValue;

		/// <summary>
		/// Skill state: Start once energy is full, Ues after OnSkillUsed, End after the trigger
		/// effect; OnSkillUsed acts only in Start.
		/// </summary>
		private SkillProgressType m_skillProgressType;

		private TaskRuntime.TaskHandle m_updateEpProgressCoroutine;
		private TaskRuntime.TaskHandle m_updateHpProgressCoroutine;

		/// <summary>
		/// Frames UpdateHpProgress waits before it first reads HP; the constructor sets 3.
		/// </summary>
		private int m_hpChangeCount;
		/// <summary>
		/// Target HP, set by HandleHpChange, and the shown HP, which UpdateHpProgress moves toward
		/// it one step per frame.
		/// </summary>
		private int m_hpTargetValue;
		private int m_hpShowValue;
		/// <summary>
		/// Energy value the bar currently shows, eased toward Actor.Energy by UpdateEpProgress.
		/// </summary>
		private int m_skillShowValue;
		/// <summary>
		/// Handle of the kill-reward animation; HandleDie starts a new one only when this is null
		/// or the call on it returns true.
		/// </summary>
		private TaskRuntime.TaskHandle m_runSkillCoroutine;
		private x.Game.BattleType m_battleType;

		public BattleActorView(BattleCore.BattleUnitConfig role, App.Events.Groups.SubscriptionGroup evt, bool isShowStar, int unitIndex, x.Game.BattleType battleType)
		{
			this.m_hpChangeCount = 3;
			this.Actor = role;
			this.isPlayerControlled = isShowStar;
			this.m_battleType = battleType;
			evt.SubscribeDefault(Messages.MessageKeys.BattleActorReady, new System.Action<ArmyEvents.ArmyEvent>(this.HandleActorReady));
			// ActorDamage is subscribed twice, to HandleHpChange and to HandleDie, so both run for
			// each damage event.
			evt.SubscribeDefault(Messages.MessageKeys.ActorDamage, new System.Action<ArmyEvents.ArmyEvent>(this.HandleHpChange));
			evt.SubscribeDefault(Messages.MessageKeys.BattleDoPlayerTriggerSkill, new System.Action<ArmyEvents.ArmyEvent>(this.HandleTriggerSkill));
			evt.SubscribeDefault(Messages.MessageKeys.BattleActorReplace, new System.Action<ArmyEvents.ArmyEvent>(this.HandleRefreshActor));
			evt.SubscribeDefault(Messages.MessageKeys.WindowOpen, new System.Action<ArmyEvents.ArmyEvent>(this.HandleWindowOpen));
			evt.SubscribeDefault(Messages.MessageKeys.WindowClose, new System.Action<ArmyEvents.ArmyEvent>(this.HandleWindowClose));
			evt.SubscribeDefault(Messages.MessageKeys.BattlePreActorSkill, new System.Action<ArmyEvents.ArmyEvent>(this.HandleSelectEnemy));
			evt.SubscribeDefault(Messages.MessageKeys.BattlePostActorSkill, new System.Action<ArmyEvents.ArmyEvent>(this.HandleCancelEnemy));
			evt.SubscribeDefault(Messages.MessageKeys.ActorDamage, new System.Action<ArmyEvents.ArmyEvent>(this.HandleDie));
			this.InitData();
			base.SetValue(BattleActorView.HeadAtlasProperty, "Head80");
			// The HP task always starts, and Release always stops it. The energy task starts only
			// for units with a known special skill; all other units hide the energy bar.
			this.m_updateHpProgressCoroutine = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.UpdateHpProgress(), 0u);
			if (this.HaveMagicData())
			{
				this.m_updateEpProgressCoroutine = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.UpdateEpProgress(), 0u);
			}
			else
			{
				base.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
			}
			// The index is shown 1-based after the cyan color code, so unitIndex 0 reads as 1.
			base.SetValue(BattleActorView.ActorIndexProperty, string.Concat(App.Text2.ColorPalette.CyanColor, (unitIndex + 1)));
			// Monster-role units get a green "NPC" label; all other units hide it.
			if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
			{
				base.SetValue(BattleActorView.NpcTextProperty, string.Concat(App.Text2.ColorPalette.GreenColor, "NPC"));
				base.SetValue(BattleActorView.IsNpcProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				base.SetValue(BattleActorView.IsNpcProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// True only when SpecialSkillId is positive and the skill table has a row for it; this
		/// decides whether the energy task runs and whether HandleDie reacts.
		/// </summary>
		private bool HaveMagicData()
		{
			if (this.Actor.SpecialSkillId <= 0)
			{
				return false;
			}
			ItemWrappers.ItemRef<Game.Cards.CardData> item = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(this.Actor.SpecialSkillId);
			if (item == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the action marker when the unit in the pre-skill event matches this actor;
		/// HandleCancelEnemy hides it again on the post-skill event.
		/// </summary>
		private void HandleSelectEnemy(ArmyEvents.ArmyEvent a)
		{
			BattleViews.OwnerRecord record = a as BattleViews.OwnerRecord;
			if (record.Owner.GetBattleData().Unit == this.Actor)
			{
				base.SetValue(BattleActorView.ActionProperty, App2.GuiCore.Visibility.Visible);
			}
		}

		private void HandleCancelEnemy(ArmyEvents.ArmyEvent a)
		{
			BattleViews.OwnerRecord record = a as BattleViews.OwnerRecord;
			if (record.Owner.GetBattleData().Unit == this.Actor)
			{
				base.SetValue(BattleActorView.ActionProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Plays the kill-reward animation when a damage event leaves the target at zero or less HP
		/// and the attacker's unit is this actor.
		/// </summary>
		private void HandleDie(ArmyEvents.ArmyEvent a)
		{
			if (!this.HaveMagicData())
			{
				return;
			}
			Models.Dun.DunRecord dwk = a as Models.Dun.DunRecord;
			if (dwk.Actor.GetBattleData().Unit.Hp <= 0 && dwk.DamageEffect.attacker != null && dwk.DamageEffect.attacker.GetBattleData().Unit == this.Actor)
			{
				if (this.m_runSkillCoroutine == null || (this.m_runSkillCoroutine != null && this.m_runSkillCoroutine.__n37f32c1df4678b7211424bea()))
				{
					this.m_runSkillCoroutine = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.HitActionTask(), 0u);
				}
			}
		}

		/// <summary>
		/// The search keeps the last list child whose DataContext is this view; with no match the
		/// task ends without showing anything.
		/// </summary>
		private System.Collections.IEnumerator HitActionTask()
		{
			BattleUi.BattleRoundPanel container = App.GameGlobals.GetInstance().GetGuiManager().GetPopup<BattleUi.BattleRoundPanel>();
			System.Collections.IEnumerable children = container.FindChildElementByType<App.Items2.ItemsControl>().GetChildren();
			Widgets.GuiElement killDamageElement = null;
			foreach (object obj in children)
			{
				Widgets.GuiElement element = obj as Widgets.GuiElement;
				if (element != null && element.DataContext == this)
				{
					killDamageElement = element;
				}
			}
			if (killDamageElement == null)
			{
				yield break;
			}
			this.SetValue(BattleActorView.DamageProperty, string.Concat(App.Text2.ColorPalette.CyanColor, "+300"));
			GameObject killDamageObject = killDamageElement.FindChildElement("KillDamage").GameObject;
			UnityEngine.Vector3 originalPosition = killDamageObject.transform.localPosition;
			this.SetValue(BattleActorView.ShowKillDamageProperty, App2.GuiCore.Visibility.Visible);
			// The KillDamage label starts at y -150 and rises 100 units per second for one second,
			// ending near y -50; at 50 frames per second that is 2 units a frame. Its x is forced
			// to 0, and only z is kept from the original position.
			killDamageObject.transform.localPosition = new UnityEngine.Vector3(0f, -150f, originalPosition.z);
			float remainingTime = 1f;
			float riseSpeed = 100f / remainingTime;
			float offsetY = -150f;
			while (remainingTime > 0f)
			{
				offsetY += riseSpeed * Time.deltaTime;
				killDamageObject.transform.localPosition = new UnityEngine.Vector3(0f, offsetY, originalPosition.z);
				remainingTime -= Time.deltaTime;
				yield return null;
			}
			this.SetValue(BattleActorView.ShowKillDamageProperty, App2.GuiCore.Visibility.Hidden);
		}

		/// <summary>
		/// The HP handle needs no null check because the constructor always sets it; the energy and
		/// kill-animation handles may be null.
		/// </summary>
		public void Release()
		{
			if (this.m_updateEpProgressCoroutine != null)
			{
				App.GameGlobals.GetInstance().TaskManager.StopTask(this.m_updateEpProgressCoroutine, null);
			}
			App.GameGlobals.GetInstance().TaskManager.StopTask(this.m_updateHpProgressCoroutine, null);
			if (this.m_skillStartEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillStartEffect);
			}
			if (this.m_skillHitEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillHitEffect);
			}
			if (m_skillEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillEffect);
			}
			if (this.m_runSkillCoroutine != null)
			{
				App.GameGlobals.GetInstance().TaskManager.StopTask(this.m_runSkillCoroutine, null);
			}
		}

		/// <summary>
		/// Hides the skill effects while a story dialogue window is open, and HandleWindowClose
		/// shows them again. The exact runtime type is compared, so subclasses of StoryTalkView do
		/// not count.
		/// </summary>
		private void HandleWindowOpen(ArmyEvents.ArmyEvent a)
		{
			Models.Skill.SkillRecord record = a as Models.Skill.SkillRecord;
			if ((record.Window.GetType()) == typeof(App.Story.StoryTalkView))
			{
				this.SetEffectsActive(false);
			}
		}

		private void HandleWindowClose(ArmyEvents.ArmyEvent a)
		{
			Models.Skill.SkillRecord record = a as Models.Skill.SkillRecord;
			if ((record.Window.GetType()) == typeof(App.Story.StoryTalkView))
			{
				this.SetEffectsActive(true);
			}
		}

		public void SetEffectsActive(bool show)
		{
			if (this.m_skillStartEffect != null)
			{
				this.m_skillStartEffect.SetActive(show);
			}
			if (this.m_skillHitEffect != null)
			{
				this.m_skillHitEffect.SetActive(show);
			}
			if (this.m_skillEffect != null)
			{
				this.m_skillEffect.SetActive(show);
			}
		}

		/// <summary>
		/// Only the view at the replaced unit's position reacts. It takes the new unit, reloads its
		/// static data, destroys the old effects and resets the bars through HandleActorReady,
		/// which ignores its null argument.
		/// </summary>
		private void HandleRefreshActor(ArmyEvents.ArmyEvent a)
		{
			Models.Award.AwardRecord dxp = a as Models.Award.AwardRecord;

			if (dxp.Award.Position != this.Actor.Position)
				return;

			this.Actor = dxp.Award;
			this.InitData();
			if (this.m_skillStartEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillStartEffect);
			}
			if (this.m_skillHitEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillHitEffect);
			}
			if (this.m_skillEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillEffect);
			}
			base.SetValue(BattleActorView.HeadAtlasProperty, "Head80");
			this.HandleActorReady(null);
		}

		/// <summary>
		/// Picks the portrait in this order: the unit's own icon name (quality 5), the player table
		/// with a gendered icon (quality 5), the monster table for monster roles (quality 1), and
		/// otherwise the partner table, whose quality comes from GetWisdom. A player-controlled
		/// partner with a level above 0 also shows its star text.
		/// </summary>
		private void InitData()
		{
			if (!string.IsNullOrEmpty(this.Actor.iconName))
			{
				base.SetValue(BattleActorView.IconProperty, this.Actor.iconName);
				base.SetValue(BattleActorView.QualityProperty, 5);
			}
			else
			{
				ItemWrappers.ItemRef<Game.Weapons.WeaponData> item = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(this.Actor.TemplateId);
				if (item != null)
				{
					string icon = item.Value.icon;
					base.SetValue(BattleActorView.IconProperty, Config.GameConstants2.ApplySex(icon, this.Actor.GenderId));
					base.SetValue(BattleActorView.QualityProperty, 5);
					base.SetValue(BattleActorView.HaveStarIconProperty, App2.GuiCore.Visibility.Hidden);
				}
				else if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
				{
					base.SetValue(BattleActorView.HaveStarIconProperty, App2.GuiCore.Visibility.Hidden);
					ItemWrappers.ItemRef<App.Characters3.Character> item2 = App.GameGlobals.GetInstance().GetDataManager().Monster().GetItem(this.Actor.TemplateId);
					if (item2 != null)
					{
						base.SetValue(BattleActorView.IconProperty, item2.Value.icon);
						base.SetValue(BattleActorView.QualityProperty, 1);
					}
				}
				else
				{
					ItemWrappers.ItemRef<GameData.HeroData> item3 = App.GameGlobals.GetInstance().GetDataManager().Partner().GetItem(this.Actor.TemplateId);
					if (item3 != null)
					{
						base.SetValue(BattleActorView.IconProperty, item3.Value.icon);
						base.SetValue(BattleActorView.QualityProperty, item3.Value.GetWisdom());
						if (this.isPlayerControlled)
						{
							App.Player.Profile.PlayerProfile2 profile = App.GameGlobals.GetInstance().GetLocalPlayerState().Partners[this.Actor.TemplateId];
							if (profile.GetLevel() > 0)
							{
								base.SetValue(BattleActorView.StarIconProperty, Client.Utilities.GameHelpers.GetStarText(profile.GetLevel()));
								base.SetValue(BattleActorView.HaveStarIconProperty, App2.GuiCore.Visibility.Visible);
							}
							else
							{
								base.SetValue(BattleActorView.HaveStarIconProperty, App2.GuiCore.Visibility.Hidden);
							}
						}
					}
				}
			}
			// Unlike HaveMagicData, this lookup runs for any SpecialSkillId; with no row, the name
			// falls back to a localized string and the skill block is hidden.
			ItemWrappers.ItemRef<Game.Cards.CardData> item4 = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(this.Actor.SpecialSkillId);
			if (item4 != null)
			{
				base.SetValue(BattleActorView.SkillNameProperty, item4.Value.name);
				base.SetValue(BattleActorView.RangeProperty, Client.Utilities.GameHelpers.GetSkillRangeText(item4.Value.GetSkillRange()));
				base.SetValue(BattleActorView.HaveSkillProperty, App2.GuiCore.Visibility.Visible);
			}
			else
			{
				base.SetValue(BattleActorView.SkillNameProperty, App.GameGlobals.GetInstance().GetCurrentUserData().Localize("zhandouui-wujineng"));
				base.SetValue(BattleActorView.HaveSkillProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// Only player-controlled, non-monster units react, and only the one whose position equals
		/// the event's Score; the hit effect is dropped before the short skill effect runs.
		/// </summary>
		private void HandleTriggerSkill(ArmyEvents.ArmyEvent a)
		{
			if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
			{
				return;
			}
			if (!this.isPlayerControlled)
			{
				return;
			}
			if (((a as Models.Score.ScoreRecord).Score) == (int)this.Actor.Position)
			{
				if (this.m_skillHitEffect != null)
				{
					UnityEngine.Object.Destroy(this.m_skillHitEffect);
					this.m_skillHitEffect = null;
				}

				App.GameGlobals.GetInstance().TaskManager.StartCoroutine(SkillEffectTask(), 0u);
			}
		}

		/// <summary>
		/// Shows the skill effect for half a second of frame time, removes it, and moves the skill
		/// state to End.
		/// </summary>
		private System.Collections.IEnumerator SkillEffectTask()
		{
			if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
			{
				yield break;
			}
			this.m_skillEffect = UiFactories.WidgetFactory.CreateEffect("Comm/Comm_Skill03", this.GetUnitElement(), new UnityEngine.Vector2(65f, 60f));
			float elapsed = 0f;
			while (elapsed < 0.5)
			{
				elapsed += Time.deltaTime;
				yield return null;
			}
			if (this.m_skillEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillEffect);
				this.m_skillEffect = null;
			}
			this.m_skillProgressType = SkillProgressType.End;
		}

		/// <summary>
		/// After the startup delay, sets the bar from current HP and then loops every frame until
		/// Release stops it, moving the shown HP toward the target by 3% of MaxHp per frame.
		/// </summary>
		private System.Collections.IEnumerator UpdateHpProgress()
		{
			while (this.m_hpChangeCount > 0)
			{
				this.m_hpChangeCount--;
				yield return null;
			}
			float hpRatio = (float)this.Actor.Hp / this.Actor.MaxHp;
			this.SetValue(BattleActorView.HpProperty, hpRatio);
			this.m_hpShowValue = this.Actor.MaxHp;
			this.m_hpTargetValue = this.Actor.MaxHp;
			// With MaxHp 1000 the step is 30, so a drop from 1000 to 400 takes 20 frames. A
			// decrease subtracts the float step, while an increase adds the step truncated to an
			// integer.
			float hpStep = this.Actor.MaxHp / 100f * 3f;
			while (true)
			{
				if (this.m_hpShowValue != this.m_hpTargetValue)
				{
					this.SetValue(BattleActorView.HaveHpProperty, App2.GuiCore.Visibility.Visible);
					float value = this.m_hpShowValue;
					if (this.m_hpShowValue > this.m_hpTargetValue)
					{
						value -= hpStep;
						// Max here and Min below stop the shown value at the target instead of
						// passing it.
						this.m_hpShowValue = System.Math.Max((int)value, this.m_hpTargetValue);
					}
					else if (this.m_hpShowValue < this.m_hpTargetValue)
					{
						value += (int)hpStep;
						this.m_hpShowValue = System.Math.Min((int)value, this.m_hpTargetValue);
					}
					// When both values fall below zero they are set to 0 and the bar is hidden; a
					// bar already resting at a target of zero or less is hidden in the branch
					// below.
					if (this.m_hpShowValue < 0 && this.m_hpTargetValue < 0)
					{
						this.m_hpShowValue = 0;
						this.m_hpTargetValue = 0;
						this.SetValue(BattleActorView.HaveHpProperty, App2.GuiCore.Visibility.Hidden);
					}
					else
					{
						hpRatio = (float)this.m_hpShowValue / this.Actor.MaxHp;
						this.SetValue(BattleActorView.HpProperty, hpRatio);
					}
				}
				else if (this.m_hpShowValue == this.m_hpTargetValue && this.m_hpTargetValue <= 0)
				{
					this.SetValue(BattleActorView.HaveHpProperty, App2.GuiCore.Visibility.Hidden);
				}
				yield return null;
			}
		}

		/// <summary>
		/// Runs each frame while the round panel is open. It first updates the skill state for
		/// player-controlled units, then eases the shown energy toward Actor.Energy, hiding the bar
		/// when the unit is dead or both values reach zero.
		/// </summary>
		private System.Collections.IEnumerator UpdateEpProgress()
		{
			this.m_skillShowValue = this.Actor.Energy;
			float epRatio = (float)this.m_skillShowValue / this.Actor.MaxEnergy;
			this.SetValue(BattleActorView.EpProperty, epRatio);
			// Step is 3% of maximum energy, with the hundredth truncated first and kept at least 1:
			// a maximum of 250 gives 2 * 3 = 6 per frame.
			float epStep = Mathf.Max(1, (int)(this.Actor.MaxEnergy / 100f)) * 3;
			while (App.GameGlobals.GetInstance().GetGuiManager().GetPopup<BattleUi.BattleRoundPanel>() != null)
			{
				if (this.isPlayerControlled)
				{
					this.UpdateSkillEvent();
				}
				if (this.Actor.Hp <= 0)
				{
					this.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
				}
				else
				{
					float value = this.m_skillShowValue;
					this.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Visible);
					if (this.m_skillShowValue != this.Actor.Energy)
					{
						if (this.m_skillShowValue > this.Actor.Energy)
						{
							value -= epStep;
							this.m_skillShowValue = System.Math.Max(this.Actor.Energy, (int)value);
						}
						else
						{
							value += epStep;
							this.m_skillShowValue = System.Math.Min(this.Actor.Energy, (int)value);
						}
						if (this.Actor.Energy <= 0 && this.m_skillShowValue <= 0)
						{
							this.m_skillShowValue = this.Actor.Energy;
							this.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
						}
						else
						{
							epRatio = (float)this.m_skillShowValue / this.Actor.MaxEnergy;
							this.SetValue(BattleActorView.EpProperty, epRatio);
						}
					}
					else if (this.Actor.Energy <= 0)
					{
						this.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
					}
				}
				yield return null;
			}
		}

		/// <summary>
		/// Removes the ready effect once energy falls below maximum. When a living unit's energy
		/// reaches maximum from below, for example 100 after 90 with a maximum of 100, it creates
		/// the ready effect and sets Start. In normal battles, for player-table units, it also
		/// shows the guide arrow while common value 2009 is missing or 0. m_oldSkillValue starts at
		/// 0, so a unit that begins at full energy also fires on the first call.
		/// </summary>
		private void UpdateSkillEvent()
		{
			if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
			{
				return;
			}
			if (this.Actor.Energy != this.Actor.MaxEnergy && this.m_skillStartEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_skillStartEffect);
				this.m_skillStartEffect = null;
			}
			if (this.Actor.Hp > 0 && this.Actor.Energy >= 0 && this.m_oldSkillValue < this.Actor.MaxEnergy)
			{
				if (this.Actor.Energy == this.Actor.MaxEnergy)
				{
					if (this.m_skillStartEffect == null)
					{
						this.m_skillStartEffect = UiFactories.WidgetFactory.CreateEffect("Comm/Comm_Skill01", this.GetUnitElement(), new UnityEngine.Vector2(65f, 60f));
					}
					this.m_skillProgressType = SkillProgressType.Start;
					ItemWrappers.ItemRef<Game.Weapons.WeaponData> item = App.GameGlobals.GetInstance().GetDataManager().Player().GetItem(this.Actor.TemplateId);
					if (this.m_battleType == x.Game.BattleType.Normal && item != null)
					{
						int num = 0;
						bool flag = App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2009, out num);
						if (!flag || (flag && num == 0))
						{
							this.m_playerEffect = this.PlayGuideAction();
						}
						else if (this.m_playerEffect != null)
						{
							UnityEngine.Object.Destroy(this.m_playerEffect);
						}
					}
				}
			}

			this.m_oldSkillValue = this.Actor.Energy;
		}

		/// <summary>
		/// Returns null when the round panel is absent. Otherwise it attaches a guide arrow with
		/// translated text under this unit's list element, 75 units below it, and sets the arrow's
		/// target, flip and depth.
		/// </summary>
		private GameObject PlayGuideAction()
		{
			BattleUi.BattleRoundPanel panel = App.GameGlobals.GetInstance().GetGuiManager().GetPopup<BattleUi.BattleRoundPanel>();
			if (panel == null)
			{
				return null;
			}
			System.Collections.IEnumerable children = panel.FindChildElementByType<App.Items2.ItemsControl>().GetChildren();
			Widgets.GuiElement bsd2 = null;
			foreach (object obj in children)
			{
				Widgets.GuiElement bsd3 = obj as Widgets.GuiElement;
				if (bsd3 != null && bsd3.DataContext == this)
				{
					bsd2 = bsd3;
				}
			}
			string text = App.GameGlobals.GetInstance().GetCurrentUserData().Translate("zhandouzhiyin-28", false);
			GameObject gameObject = UiFactories.WidgetFactory.CreateGuideArrow(App.Text2.ColorPalette.WhiteColor + text, 0, 0, false);
			gameObject.transform.parent = bsd2.GameObject.transform;
			gameObject.transform.localPosition = new UnityEngine.Vector3(0f, -75f, 0f);
			x.NGUI.MonoBehavior.GuideArrow component = gameObject.GetComponent<x.NGUI.MonoBehavior.GuideArrow>();
			component.m_mustShow = true;
			component.SetTargetPos(180, -75);
			component.SpriteTurnOver(35f, 180f);
			component.SetDepth(7);
			return gameObject;
		}

		/// <summary>
		/// Resets the display to full HP, with shown and target both at MaxHp, and sets the shown
		/// energy to current energy. The energy task is restarted only when one was started before,
		/// and units without a known skill hide the energy bar.
		/// </summary>
		private void HandleActorReady(ArmyEvents.ArmyEvent a)
		{
			this.m_hpTargetValue = this.Actor.MaxHp;
			this.m_hpShowValue = this.m_hpTargetValue;
			this.m_skillShowValue = this.Actor.Energy;
			base.SetValue(BattleActorView.HaveHpProperty, App2.GuiCore.Visibility.Visible);
			base.SetValue(BattleActorView.HpProperty, 1f);
			if (this.HaveMagicData())
			{
				if (this.m_updateEpProgressCoroutine != null)
				{
					App.GameGlobals.GetInstance().TaskManager.StopTask(this.m_updateEpProgressCoroutine, null);
					this.m_updateEpProgressCoroutine = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.UpdateEpProgress(), 0u);
				}
			}
			else
			{
				base.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
			}
		}

		/// <summary>
		/// A unit at zero or less HP gets the gray atlas, quality 1, hidden effects and hidden
		/// bars. In every case the target becomes current HP, which UpdateHpProgress then eases
		/// toward.
		/// </summary>
		private void HandleHpChange(ArmyEvents.ArmyEvent a)
		{
			if (this.Actor.Hp <= 0)
			{
				base.SetValue(BattleActorView.HeadAtlasProperty, "Head80_Gray");
				base.SetValue(BattleActorView.QualityProperty, 1);
				this.SetEffectsActive(false);
				base.SetValue(BattleActorView.HaveHpProperty, App2.GuiCore.Visibility.Hidden);
				base.SetValue(BattleActorView.HaveEpProperty, App2.GuiCore.Visibility.Hidden);
			}
			this.m_hpTargetValue = this.Actor.Hp;
		}

		/// <summary>
		/// Tutorials turn the skill button off and on again; while off, OnSkillUsed does nothing.
		/// </summary>
		public void SetInteractable(bool value)
		{
			this.interactable = value;
		}

		/// <summary>
		/// Returns without effect when locked, not interactable, not player-controlled, finished,
		/// or a monster. It fires only with full energy, HP above zero and state Start. It
		/// broadcasts the unit's position and id, swaps the ready effect for the hit effect and
		/// sets Ues, so another press waits until energy fills again.
		/// </summary>
		public void OnSkillUsed()
		{
			if (this.IsLocked || !this.interactable)
			{
				return;
			}
			if (!this.isPlayerControlled || this.isFinished)
			{
				return;
			}
			if (this.Actor.Role == Messages2.Actor2.Role.MONSTER)
			{
				return;
			}
			if (this.Actor.Energy == this.Actor.MaxEnergy && this.Actor.Hp > 0 && this.m_skillProgressType == SkillProgressType.Start)
			{
				App.Events.EventBus.Broadcast(Messages.MessageKeys.BattlePlayerTriggerSkill, new Models.Pair.PairRecord
				{
					Second = this.Actor.Id,
					First = (int)this.Actor.Position
				});
				if (this.m_skillStartEffect != null)
				{
					UnityEngine.Object.Destroy(this.m_skillStartEffect);
					this.m_skillStartEffect = null;
				}
				if (this.m_skillHitEffect == null)
				{
					this.m_skillHitEffect = UiFactories.WidgetFactory.CreateEffect("Comm/Comm_Skill02", this.GetUnitElement(), new UnityEngine.Vector2(65f, 60f));
				}
				this.m_skillProgressType = SkillProgressType.Ues;
				if (this.m_playerEffect != null)
				{
					UnityEngine.Object.Destroy(this.m_playerEffect);
				}
			}
		}

		/// <summary>
		/// Returns the child of the panel's "Skills" list whose DataContext is this view, or the
		/// list itself when none matches; skill effects are created under the result.
		/// </summary>
		private Widgets.GuiElement GetUnitElement()
		{
			Ui.BaseWindow bso = App.GameGlobals.GetInstance().GetGuiManager().GetPopup<BattleUi.BattleRoundPanel>();
			Widgets.GuiElement bsd = bso.FindChildElement("Skills");
			System.Collections.IEnumerable children = (bsd as App.Items2.ItemsControl).GetChildren();
			foreach (object obj in children)
			{
				Widgets.GuiElement bsd2 = obj as Widgets.GuiElement;
				if ((obj as Widgets.GuiElement).DataContext == this)
				{
					return bsd2;
				}
			}
			return bsd;
		}

		private enum SkillProgressType
		{
			Null = 0,
			Start = 1,
			Ues = 2,
			End = 3
		}
	}
}
