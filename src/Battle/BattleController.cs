using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleCore;
using TaskRuntime;
using App;
using BattleActions;
using CustomBattleActions;
using UnityEngine;
using x.Game;

namespace Battle
{
    /// <summary>
    /// Plays one battle of a BattleContext: its actions one after another, each to the end. The
    /// TaskManager ticks it. It advances only while neither stopped (isStopRequested) nor paused;
    /// when the actions are done, or the battle is skipped, it raises BattleEnded, and it counts
    /// as finished once nothing holds it (isHoldRequested).
    /// </summary>
    public class BattleController : TaskHandle, BattleBehaviour
    {
        public bool isStopRequested;
        public bool isHoldRequested;

        private BattleContext context;
        private IEnumerator routine;
        private bool ready;
        private bool paused;
        private bool skipRequested;
        private bool routineFinished;
        private Action battleEnded;
        private App.Events.EventSubscription hitSubscription;

        public BattleController(BattleContext context)
        {
            this.context = context;
        }

        public event Action BattleEnded
        {
            add { battleEnded = (Action)Delegate.Combine(battleEnded, value); }
            remove { battleEnded = (Action)Delegate.Remove(battleEnded, value); }
        }

        public BattleContext BattleContext
        {
            get { return context; }
        }

        public BattleContext GetContext()
        {
            return context;
        }

        /// <summary>
        /// Sets a unit's energy to the value an action reports for it (Game.Battle.Buffs.BuffEffect) and tells
        /// the battle's listener; an id no unit has changes nothing but is still reported.
        /// </summary>
        public void SetUnitValue(int unitId, int energy)
        {
            if (context.units != null)
            {
                foreach (BattleUnitConfig unit in context.units)
                {
                    if (unit.Id == unitId)
                    {
                        unit.Energy = energy;
                        // A battle beast's energy window shows the change (AnimalEpBar).
                        if (unit.Role == Messages2.Actor2.Role.ANIMAL)
                        {
                            App.Events.EventBus.Broadcast(Messages.MessageKeys.AnimalEpChange, new Models.Bonus.BonusRecord { Bonus = unit });
                        }
                    }
                }
            }
            if (context.listener != null)
            {
                context.listener.OnEnergyChanged(unitId);
            }
        }

        public BattleContext GetHow()
        {
            return context;
        }

        /// <summary>True once the battle has been set up and can be shown.</summary>
        public bool IsReady
        {
            get { return ready; }
        }

        /// <summary>True once the battle's actions have all been played (or skipped).</summary>
        public bool IsRoutineFinished
        {
            get { return routineFinished; }
        }

        public bool IsFinished
        {
            get { return routineFinished && !isHoldRequested; }
        }

        public object GetResult()
        {
            return context;
        }

        public void OnStart()
        {
            routine = Run();
            // Each unit is played by a battle actor of its id at its cell of the battle field; the skills' hits and
            // OnDamage read its battle data. They leave with the battle (RemoveActors). A battle beast is its totem.
            foreach (BattleUnitConfig unit in context.Units ?? new List<BattleUnitConfig>())
            {
                if (unit.Role == Messages2.Actor2.Role.ANIMAL)
                {
                    continue;
                }
                global::Actor.ActorController actor = Players.PlayerManager.GetInstance().CreateBattleActor(unit.id, unit.modelName);
                Quaternion rotation;
                actor.SetPosition(context.BattleField.GetCellPosition(unit.side, unit.position, out rotation));
                actor.SetRotation(rotation);
                actor.SetBattleData(new CastRequests.CastRequest { Unit = unit, Battle = context });
                s_actors[unit.id] = actor;
            }
            // A skill's hit (SkillAttackPhase's BattleHit) reaches its target here.
            hitSubscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.BattleHit);
            hitSubscription.Handler = OnHit;
            // Set up once started: the sequencer waits for this while it holds the battle (isStopRequested).
            ready = true;
        }

        public void Tick()
        {
            if (routine == null || paused || isStopRequested)
            {
                return;
            }
            if (!routine.MoveNext())
            {
                routine = null;
            }
        }

        public void Finish()
        {
        }

        public void Stop(object reason)
        {
            if (hitSubscription != null)
            {
                RemoveActors();
            }
            routine = null;
            routineFinished = true;
        }

        public void PauseBattle()
        {
            paused = true;
        }

        public void ResumeBattle()
        {
            paused = false;
        }

        /// <summary>
        /// Ends the battle after the action now playing: the rest are not played, only their
        /// results applied.
        /// </summary>
        public void SkipToEnd()
        {
            skipRequested = true;
        }

        /// <summary>Plays the rest of the battle at the fastest battle speed.</summary>
        public void EnableFastForward()
        {
            Time.timeScale = Mathf.Max(Time.timeScale, 2f);
        }

        /// <summary>
        /// Runs while the screen is covered before the battle is shown: waits until the battle
        /// actors' models have finished loading.
        /// </summary>
        public IEnumerator CreateSkipWaitRoutine()
        {
            if (context == null || context.Units == null)
            {
                yield break;
            }
            foreach (BattleUnitConfig unit in context.Units)
            {
                global::Actor.ActorController actor = FindActor(unit.id);
                while (actor != null && !actor.IsModelReady())
                {
                    yield return null;
                }
            }
        }

        /// <summary>Plays the battle field's opening camera animation on the main camera.</summary>
        public static IEnumerator RunCameraIntro(BattleField field)
        {
            if (field == null || field.m_startCameraAnim == null)
            {
                yield break;
            }
            GameObject cameraObject = GameGlobals.GetInstance().GetCameraController().MainCamera.gameObject;
            Animation animation = cameraObject.GetComponent<Animation>();
            if (animation == null)
            {
                animation = cameraObject.AddComponent<Animation>();
            }
            string clipName = field.m_startCameraAnim.name;
            animation.AddClip(field.m_startCameraAnim, clipName);
            animation.Play(clipName);
            yield return null;
            while (animation != null && animation.isPlaying)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Plays one action: a custom action runs its own routine; a skill action has its caster
        /// cast the skill at its targets, then changes each target's hit points by the amount the
        /// action reports.
        /// </summary>
        public static IEnumerator ExecuteAction(BattleController battle, BattleAction action)
        {
            CustomBattleAction custom = action as CustomBattleAction;
            if (custom != null)
            {
                IEnumerator customRoutine = custom.ExecuteRoutine(battle);
                while (customRoutine.MoveNext())
                {
                    yield return null;
                }
            }
            else
            {
                BattleActorData skill = action as BattleActorData;
                if (skill != null)
                {
                    IEnumerator skillRoutine = PlaySkill(skill);
                    while (skillRoutine.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            if (action.OnExecuted != null)
            {
                action.OnExecuted(battle, action);
            }
        }

        private static IEnumerator PlaySkill(BattleActorData skill)
        {
            // The caster's id is carried in sortOrder (BattleManager.ConvertAction and the report path set it there).
            global::Actor.ActorController caster = FindActor(skill.sortOrder);
            List<global::Actor.ActorController> targets = new List<global::Actor.ActorController>();
            int[] targetIds = skill.targetIds ?? new int[0];
            foreach (int id in targetIds)
            {
                global::Actor.ActorController target = FindActor(id);
                if (target != null)
                {
                    targets.Add(target);
                }
            }
            // What the action's hits do to buffs (ActorController.OnDamage): each target gets the buff the action puts
            // on it (displayDamage, as the skill preview fills it), the caster the buff it puts on itself (skillSource).
            for (int i = 0; i < targetIds.Length && skill.displayDamage != null && i < skill.displayDamage.Length; i++)
            {
                global::Actor.ActorController target = FindActor(targetIds[i]);
                if (target != null && target.GetBattleData() != null)
                {
                    target.GetBattleData().Unit.HitBuffId = skill.displayDamage[i];
                    // The buffs the hit takes off: in a simulated battle those its target shows that its fighter no longer
                    // holds after the hit (parameters1, the simulator's TargetResult.Buffs): they ran out. Reports name none.
                    target.GetBattleData().Unit.RemovedBuffIds = target.GetBattleData().Battle.IsBattleBackup && skill.parameters1 != null && i < skill.parameters1.Length
                        ? target.GetBuffIds().Except(skill.parameters1[i]).ToList() : new List<int>();
                    if (target.GetBattleData().Unit.RemovedBuffIds.Count > 0)
                    {
                        Logging.DebugLog.LogInfo("buffs ended on " + targetIds[i] + ": " + string.Join(",", target.GetBattleData().Unit.RemovedBuffIds));
                    }
                }
            }
            if (caster != null && caster.GetBattleData() != null)
            {
                caster.GetBattleData().Unit.AttackBuffId = skill.skillSource;
            }
            Phases.Base.SkillPhaseBase phase = null;
            // Only the battle's own actors (with its battle data) play its skills.
            if (caster != null && caster.GetBattleData() != null && skill.skillId != 0 && targets.Count > 0)
            {
                phase = caster.StartSkill(skill.skillId, targets.ToArray(), skill);
                while (phase != null && !phase.IsFinished())
                {
                    yield return null;
                }
            }
            // A played skill's hits have changed its targets' hit points (OnHit).
            if (phase == null)
            {
                ApplyResults(skill);
            }
        }

        /// <summary>
        /// A hit of a skill action on one of its targets: the target takes its share (the hit's weight) of the
        /// amount the action reports for it, with its hit type; the last hit leaves it in its state, sets the
        /// energies the action reports and the caster's energy.
        /// </summary>
        private void OnHit(ArmyEvents.ArmyEvent e)
        {
            BattleCore.HitMessage hit = (BattleCore.HitMessage)e;
            BattleActorData skill = hit.userData as BattleActorData;
            int i = skill == null || skill.damages == null ? -1 : Array.IndexOf(skill.targetIds, hit.target.GetBattleData().Unit.Id);
            if (i < 0)
            {
                return;
            }
            BattleCore.DamageEffect damage = new BattleCore.DamageEffect(this);
            damage.attacker = hit.attacker;
            damage.skillId = skill.skillId;
            damage.phase = hit.phase;
            damage.damage = (int)(skill.damages[i] * hit.delay);
            damage.hitIndex = skill.state[i];
            if (hit.isLastHit)
            {
                // A skill preview's action reports no states and no energies.
                damage.State = skill.states != null ? (int)skill.states[i] : 0;
                if (skill.parameterBuffs != null && skill.parameterBuffs[i] != null)
                {
                    damage.buffs = skill.parameterBuffs[i];
                }
                damage.targetId = skill.energy;
            }
            hit.target.OnDamage(damage);
        }

        /// <summary>Changes the hit points of each target of a skill action by the amount the action reports (damage, negative for a hit).</summary>
        private static void ApplyResults(BattleActorData skill)
        {
            int[] targetIds = skill.targetIds ?? new int[0];
            if (skill.damages == null)
            {
                return;
            }
            for (int i = 0; i < targetIds.Length && i < skill.damages.Length; i++)
            {
                global::Actor.ActorController target = FindActor(targetIds[i]);
                if (target != null && target.GetBattleData() != null)
                {
                    target.GetBattleData().Unit.hp = System.Math.Max(0, target.GetBattleData().Unit.hp + skill.damages[i]);
                }
            }
        }

        // The battle actors of the battle playing now, by unit id: an id may also be another actor's (the main player's).
        private static Dictionary<int, global::Actor.ActorController> s_actors = new Dictionary<int, global::Actor.ActorController>();

        private static global::Actor.ActorController FindActor(int id)
        {
            global::Actor.ActorController actor;
            return s_actors.TryGetValue(id, out actor) ? actor : Players.PlayerManager.GetInstance().FindActor(id);
        }

        private void RemoveActors()
        {
            hitSubscription.Unsubscribe();
            foreach (global::Actor.ActorController actor in s_actors.Values)
            {
                Players.PlayerManager.GetInstance().DeleteActor(actor);
            }
            s_actors.Clear();
        }

        private IEnumerator Run()
        {
            yield return null;
            // Each battle counts its rounds from the first (RoundCount is the highest round started).
            App.GameGlobals.GetInstance().GetBattleManager().RoundCount = 0;
            IEnumerator<BattleAction> actions = context != null && context.Actions != null ? context.Actions.GetEnumerator() : null;
            if (actions != null)
            {
                while (!skipRequested)
                {
                    BattleAction action;
                    try
                    {
                        if (!actions.MoveNext())
                        {
                            break;
                        }
                        action = actions.Current;
                    }
                    catch (Exception e)
                    {
                        Logging.DebugLog.LogError(e.ToString());
                        break;
                    }
                    // An action of a later round (its sequence) starts that round: the battle's round
                    // count, the round shown and the battle's listener follow it.
                    if (action != null && action.sequence > App.GameGlobals.GetInstance().GetBattleManager().RoundCount)
                    {
                        App.GameGlobals.GetInstance().GetBattleManager().RoundCount = action.sequence;
                        App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleRoundChanged, new RoundMessage { round = action.sequence });
                        if (context.listener != null)
                        {
                            context.listener.OnRoundStart();
                        }
                    }
                    IEnumerator actionRoutine = ExecuteAction(this, action);
                    bool failed = false;
                    while (true)
                    {
                        bool more;
                        // An action that fails ends the battle; the rest are not played.
                        try
                        {
                            more = actionRoutine.MoveNext();
                        }
                        catch (Exception e)
                        {
                            Logging.DebugLog.LogError(e.ToString());
                            failed = true;
                            break;
                        }
                        // A skip stops a custom action at once: the skill preview's replays its skill until stopped.
                        if (!more || (skipRequested && action is CustomBattleAction))
                        {
                            break;
                        }
                        yield return null;
                    }
                    if (failed)
                    {
                        break;
                    }
                }
            }
            // A skipped battle still ends in its final state: the results of the actions not
            // played are applied at once.
            if (skipRequested && actions != null)
            {
                try
                {
                    while (actions.MoveNext())
                    {
                        BattleActorData skipped = actions.Current as BattleActorData;
                        if (skipped != null)
                        {
                            ApplyResults(skipped);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logging.DebugLog.LogError(e.ToString());
                }
            }
            routineFinished = true;
            RemoveActors();
            if (battleEnded != null)
            {
                battleEnded();
            }
        }
    }
}
