/*
 * Plays one attack phase of a battle skill: it times melee hits, fires projectiles and chained
 * sputter projectiles, sends a weighted hit message for every landed hit, and then lets each
 * target that can react counterattack. Initialize adds up the hit count and weight total and
 * creates the DealAttack coroutine without starting it. Each TriggerDecorations call then advances
 * projectile movement, steps DealAttack once, and steps every queued child coroutine for hits,
 * impacts and animation replays. DealAttack ends once the skill animation has ended, m_hitTimes
 * equals m_allHitCounts, and all reactions are done; only then does IsFinished return true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSkillAttack
{
    class SkillAttackPhase : SkillEffects.SkillEffectBase
    {
        /// <summary>
        /// Main coroutine, stepped once per TriggerDecorations call; it is set to null once
        /// DealAttack has run to its end, and IsFinished reports exactly that.
        /// </summary>
        IEnumerator m_callerCoroutine = null;
        /// <summary>
        /// Projectiles still in flight toward their own targets; created in Initialize only when
        /// the phase has projectile hits, and only code paths that loop over those hits add to it.
        /// </summary>
        List<ProjectileHit> m_projInstList;
        /// <summary>
        /// Chained or nearby sputter projectiles in flight; created in Initialize only for
        /// sputtering phases.
        /// </summary>
        List<ProjectileHit> m_sputterProjInstList;

        /// <summary>
        /// Child coroutines are queued into these four lists and stepped by TriggerDecorations.
        /// Finished ones stay in their list, where MoveNext just returns false.
        /// m_targetFlashCoroutines holds both impact coroutines from DealTargetFlash and launch
        /// coroutines from SpawnProj.
        /// </summary>
        List<IEnumerator> m_targetFlashCoroutines = new List<IEnumerator>();
        List<IEnumerator> m_sputterFlashCoroutines = new List<IEnumerator>();
        List<IEnumerator> m_hitCoroutines = new List<IEnumerator>();
        List<IEnumerator> m_addHitDelayCoroutines = new List<IEnumerator>();

        /// <summary>
        /// Number of counted hit events the phase waits for: melee hits plus projectile hits, plus
        /// one per extra target when sputtering. DealAttack keeps looping until m_hitTimes equals
        /// this exactly.
        /// </summary>
        int m_allHitCounts = 0;
        int m_notifyHitCounts = 0;
        int m_hitCounts = 0;
        /// <summary>
        /// Counted hit events so far; compared with m_allHitCounts, and also sent as the skillId of
        /// each hit message.
        /// </summary>
        int m_hitTimes = 0;
        /// <summary>
        /// Projectile impacts on all targets, used to count a whole volley only after every target
        /// has been struck.
        /// </summary>
        int m_hitTimesBeforeAttackTime = 0;
        /// <summary>
        /// Melee plus projectile hit count, without sputter extras; used for the even weight share
        /// and for spotting each target's last hit.
        /// </summary>
        int m_caculateHitCounts = 0;
        int m_outEffectCounter = 0;

        /// <summary>
        /// Sum of all hit weights; each hit message carries its weight divided by this sum.
        /// </summary>
        float m_allRates = 0.0f;
        float m_allProjRates = 0.0f;
        /// <summary>
        /// Largest m_time among projectile hits, used to space per-target volleys when
        /// m_isAddProjTime is set.
        /// </summary>
        float m_allProjRateTime = 0.0f;

        /// <summary>
        /// -1 means no sputter has started; otherwise it holds the effect time from which sputter
        /// projectile times are measured.
        /// </summary>
        float m_timerSputteringHit = -1f;

        /// <summary>
        /// Set when the weights add up to about zero, so every hit gets an equal share instead.
        /// </summary>
        bool m_isEvenHitRate = false;
        /// <summary>
        /// While true, each projectile impact on a sputtering phase moves m_timerSputteringHit to
        /// the current time; CreateSputterProj clears it.
        /// </summary>
        bool m_isCheckSputterBehaviourEnd = true;
        GameObject m_ghostLayer;
        /// <summary>
        /// Set by either animation callback; DealAttack keeps looping until this is set.
        /// </summary>
        bool m_isSkillAnimEnd = false;
        
        /// <summary>
        /// Prepares the hit totals, weight sum, projectile timing and lists from the phase data,
        /// then creates the DealAttack coroutine. Skill.GetTargets() must hold at least one target,
        /// since index 0 is read without a check.
        /// </summary>
        public override void Initialize(Phases.Sequencing.SkillPhaseSequencer battleSkill, x.Game.SkillPhaseData skillData)
        {
            var skillAttackData = skillData.m_Attack;
            // With no melee or projectile hits the count of expected hits would be zero, so one
            // default hit at time 0.5 with weight 1 is inserted before base.Initialize runs.
            if (skillAttackData.m_hits.Length == 0 && skillAttackData.m_projectileHits.Length == 0)
            {
                Debug.LogError("skill phase attack need hits: " + battleSkill.GetSkillData());
                skillAttackData.m_hits = new x.Game.SkillHitInfo[1];
                skillAttackData.m_hits[0] = new x.Game.SkillHitInfo();
                skillAttackData.m_hits[0].m_hitTime = 0.5f;
                skillAttackData.m_hits[0].m_hitWeight = 1.0f;
            }
            base.Initialize(battleSkill, skillData);

            var casterCell2 = battleSkill.GetContext().Owner.GetBattleData().Unit;
            var targetCell2 = Skill.GetTargets()[0].GetBattleData().Unit;
            // The caster turns to face the first target only when Side differs between the two
            // units.
            if (casterCell2.Side != targetCell2.Side)
            {
                battleSkill.GetContext().Owner.SetRotation(Quaternion.LookRotation(Skill.GetTargets()[0].GetPosition() - battleSkill.GetContext().Owner.GetPosition()));
            }
            if (skillData.m_Attack.m_projectileHits.Length > 0)
            {
                m_projInstList = new List<ProjectileHit>();
            }
            if (skillData.m_Attack.m_isSputtering)
            {
                m_sputterProjInstList = new List<ProjectileHit>();
            }

            // Worked example: two melee hits of weight 1 and 3 plus one projectile of weight 0
            // give m_allHitCounts 3, m_caculateHitCounts 3 and m_allRates 4.
            var attackData = skillData.m_Attack;
            m_allRates = 0;
            m_allHitCounts = 0;
            if (attackData.m_hits != null)
            {
                m_allHitCounts = attackData.m_hits.Length;
                m_caculateHitCounts = attackData.m_hits.Length;
                foreach (var one in attackData.m_hits)
                {
                    m_allRates += one.m_hitWeight;
                }
            }
            if (attackData.m_projectileHits != null)
            {
                m_allHitCounts += attackData.m_projectileHits.Length;
                m_caculateHitCounts += attackData.m_projectileHits.Length;
                foreach (var one in attackData.m_projectileHits)
                {
                    m_allRates += one.m_hitWeight;
                }
            }
            if (attackData.m_isSputtering)
            {
                // Each target after the first gets one sputter projectile, and each of those
                // counts as one more hit event.
                m_allHitCounts += Skill.GetTargets().Length - 1;
            }
            
           
            // Negative totals are clamped to 0; a zero total switches to even shares and sets the
            // divisor to 1 so the later division stays finite.
            m_allRates = Mathf.Max(m_allRates, 0);
            m_isEvenHitRate = false;
            if (Mathf.Approximately(m_allRates, 0))
            {
                m_isEvenHitRate = true;
                m_allRates = 1;
            }

            //range
            m_hitTimes = 0;
            // m_allProjRates is a plain sum of the times, while m_allProjRateTime keeps the
            // largest one.
            foreach (x.Game.SkillProjectileInfo attackItem in attackData.m_projectileHits)
            {
                m_allProjRates += attackItem.m_time;
                if (attackItem.m_time > m_allProjRateTime)
                {
                    m_allProjRateTime = attackItem.m_time;
                }
            }
            
            // Only the iterator is created here; none of DealAttack's body runs until
            // TriggerDecorations first calls MoveNext.
            m_callerCoroutine = DealAttack();
        }

        /// <summary>
        /// Per-frame driver. The order matters: cleanup turns arrived projectiles into impact
        /// coroutines, the main coroutine queues new child coroutines, and only then are the lists
        /// walked. Adding to a List during its own foreach would throw, and no step inside these
        /// loops adds to the list being walked.
        /// </summary>
        public override void TriggerDecorations()
        {
            base.TriggerDecorations();

            CleanupProjectiles();

            CleanupSputter();

            // Once DealAttack returns false it is dropped, which makes IsFinished true; later
            // calls skip it.
            if (m_callerCoroutine != null && !m_callerCoroutine.MoveNext())
            {
                m_callerCoroutine = null;
            }

            // Each queued hit, impact, replay and sputter-impact coroutine advances by one step
            // per call, in that list order.
            if (m_hitCoroutines != null && m_hitCoroutines.Count > 0)
            {
                foreach (var one in m_hitCoroutines)
                {
                    one.MoveNext();
                }
            }
            if (m_targetFlashCoroutines != null && m_targetFlashCoroutines.Count > 0)
            {
                foreach (var one in m_targetFlashCoroutines)
                {
                    one.MoveNext();
                }
            }
            if (m_addHitDelayCoroutines != null && m_addHitDelayCoroutines.Count > 0)
            {
                foreach (var one in m_addHitDelayCoroutines)
                {
                    one.MoveNext();
                }
            }
            if (m_sputterFlashCoroutines != null && m_sputterFlashCoroutines.Count > 0)
            {
                foreach (var one in m_sputterFlashCoroutines)
                {
                    one.MoveNext();
                }
            }
            // Phase-wide flashes: each entry whose time passes IsInWindow flashes every target or
            // the caster for 0.1 seconds.
            var data = CurPhase.m_Attack;
            for (int i = 0; i < data.m_targetFlash.Length; ++i)
            {
                var oneFlash = data.m_targetFlash[i];
                if (IsInWindow(oneFlash.m_time))
                {
                    for (int k = 0; k < Skill.GetTargets().Length; ++k)
                    {
                        var one = Skill.GetTargets()[k];
                        one.GetStateMachine().StartFlash(oneFlash.m_color, 0.1f);
                    }
                }
            }
            for (int i = 0; i < data.m_selfFlash.Length; ++i)
            {
                var oneFlash = data.m_selfFlash[i];
                if (IsInWindow(oneFlash.m_time))
                {
                    Skill.GetContext().Owner.GetStateMachine().StartFlash(oneFlash.m_color, 0.1f);
                }
            }
        }

        public override bool IsFinished()
        {
            return m_callerCoroutine == null;
        }

        /// <summary>
        /// Waits for the hit delay after an impact, then counts and reports one projectile hit on
        /// proj.target. timerHit is the effect time at which the projectile arrived. The loop does
        /// the hit work once and ends on the step after it.
        /// </summary>
        IEnumerator DealTargetFlash(x.Game.SkillPhaseData_Attack skillAttackData, ProjectileHit proj, float timerHit, bool isSputtering)
        {
            bool isHit = false;
            while (!isHit)
            {
                // The hit lands when the window reaches the arrival time plus the projectile's
                // m_hitDelay.
                if (IsInWindow(timerHit + proj.projectileInfo.m_hitDelay))
                {
                    isHit = true;
                    if (isSputtering)
                    {
                        // Each sputter projectile that lands is one counted hit event.
                        m_hitTimes++;
                    }
                    else
                    {
                        if (skillAttackData.m_attackIntervalTime > 0.0f && skillAttackData.m_targetType != x.Game.AttackTargetType.All)
                        {
                            m_hitCounts++;
                            m_hitTimesBeforeAttackTime++;
                            // A volley counts only after every target has taken every projectile:
                            // with 2 targets and 3 projectiles, the sixth impact adds 3 to
                            // m_hitTimes and the first five add nothing.
                            if (m_hitTimesBeforeAttackTime == Skill.GetTargets().Length *
                                skillAttackData.m_projectileHits.Length)
                            {
                                m_hitTimes += skillAttackData.m_projectileHits.Length;
                            }
                        }
                        else
                        {
                            m_hitCounts++;
                            m_hitTimesBeforeAttackTime++;
                            if (m_hitTimesBeforeAttackTime == Skill.GetTargets().Length *
                                skillAttackData.m_projectileHits.Length)
                            {
                                m_hitTimes += skillAttackData.m_projectileHits.Length;
                            }
                        }
                        // For projectile-based sputter skills, the impact time sets the sputter
                        // start, so sputter projectiles follow the primary impact.
                        if (skillAttackData.m_isSputtering && m_isCheckSputterBehaviourEnd)
                        {
                            m_timerSputteringHit = CurEffectTime;
                        }
                    }
                    // HitCount rises before NotifySkillHit so that the last-hit check there
                    // includes this hit.
                    proj.target.GetBattleData().Unit.HitCount++;
                    NotifySkillHit(proj.projectileInfo.m_hitWeight, Skill.GetContext().Owner, proj.target);
                    //effect
                    if (proj.target != null)
                    {
                        proj.target.GetStateMachine().StartFlash(proj.projectileInfo.m_flashColor, 0.1f);
                    }

                    PlayHitSingleEffect(skillAttackData.m_hitSingleEffect, proj.target);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Advances each projectile's flight by one step, then takes out those whose flight
        /// coroutine has ended. Each one removed gets an impact coroutine stamped with the current
        /// effect time, and its effect is deactivated.
        /// </summary>
        public void CleanupProjectiles()
        {
            if (m_projInstList != null)
            {
                foreach (var one in m_projInstList)
                {
                    CheckProjectileEffectMove(one);
                }
                // A moveRoutine of null, set by CheckProjectileEffectMove, is the signal that a
                // projectile has arrived.
                m_projInstList.RemoveAll((ProjectileHit obj) =>
                {
                    if (obj.moveRoutine == null)
                    {
                        var skillData = CurPhase.m_Attack;
                        var coroutine = DealTargetFlash(skillData, obj, CurEffectTime, false);
                        m_targetFlashCoroutines.Add(coroutine);
                        App.GameGlobals.GetInstance().GetEffectManager().Deactivate(obj.effectInstance);
                        return true;
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// Does the same as CleanupProjectiles for sputter projectiles, but queues the impact with
        /// isSputtering true, so each one counts as its own hit event.
        /// </summary>
        public void CleanupSputter()
        {
            if (m_sputterProjInstList != null)
            {
                foreach (var one in m_sputterProjInstList)
                {
                    CheckProjectileEffectMove(one);
                }
                m_sputterProjInstList.RemoveAll((ProjectileHit obj) =>
                {
                    if (obj.moveRoutine == null)
                    {
                        var skillData = CurPhase.m_Attack;
                        var coroutine = DealTargetFlash(skillData, obj, CurEffectTime, true);
                        m_sputterFlashCoroutines.Add(coroutine);
                        App.GameGlobals.GetInstance().GetEffectManager().Deactivate(obj.effectInstance);
                        return true;
                    }
                    return false;
                });
            }
        }
        
        /// <summary>
        /// Applies melee hit hitIndex to target targetIndex: plays the single-hit effect, raises
        /// the target's HitCount and sends the hit message, all on the first MoveNext.
        /// </summary>
        IEnumerator DealHit(x.Game.SkillPhaseData_Attack skillAttackData, int targetIndex, int hitIndex)
        {
            var myself = Skill.GetContext().Owner;

            //effect
            PlayHitSingleEffect(skillAttackData.m_hitSingleEffect, Skill.GetTargets()[targetIndex]);

            m_hitCounts++;

            Skill.GetTargets()[targetIndex].GetBattleData().Unit.HitCount++;
            NotifySkillHit(skillAttackData.m_hits[hitIndex].m_hitWeight, myself, Skill.GetTargets()[targetIndex]);

            // Only the last target's hit adds to m_hitTimes, so a staggered hit over several
            // targets counts as one event, the same as the non-staggered path.
            if (targetIndex == (Skill.GetTargets().Length - 1))
            {
                m_hitTimes += 1;
                yield return null;
            }
        }

        /// <summary>
        /// Replays the skill animation for a staggered hit on a target after the first. The
        /// replay's callback sets m_isSkillAnimEnd too.
        /// </summary>
        IEnumerator DelayAttack(x.Game.SkillPhaseData_Attack skillAttackData)
        {
            var myself = Skill.GetContext().Owner;
            var attackerAnimEffectLet = myself.GetAnimation();
            if (skillAttackData.m_isAnimAgain && skillAttackData.m_attackIntervalTime > 0.0f && skillAttackData.m_targetType != x.Game.AttackTargetType.All)
            {
                attackerAnimEffectLet.PlaySkill(skillAttackData.m_skillAnimId, 
                    new App.Animation.ActorAnimator.SkillCallback(OnSkillAnimDelayAction));
                yield return null;
            }
        }

        /// <summary>
        /// Main attack sequence: waits for the attacker to be idle, starts the skill animation and
        /// an optional rush toward the first target, fires hits and projectiles frame by frame
        /// until every counted hit has landed, then runs counterattacks for targets that can react.
        /// </summary>
        IEnumerator DealAttack()
        {
            x.Game.SkillPhaseData_Attack skillAttackData = CurPhase.m_Attack;
            var selfAllAffect = skillAttackData.m_hitAllEffect;
            CacheSpeeds();
            ApplySpeedScales();

            var myself = Skill.GetContext().Owner;

            var attackerAnimEffectLet = myself.GetAnimation();
            float attackIntervalTime = skillAttackData.m_attackIntervalTime;

            // The skill animation starts only after any running animation has returned to idle.
            while (!attackerAnimEffectLet.IsIdle)
            {
                yield return null;
            }

            attackerAnimEffectLet.PlaySkill(skillAttackData.m_skillAnimId, new App.Animation.ActorAnimator.SkillCallback(OnSkillAnimEnd));

            global::App.VectorTweening.EaseTween actorMove = null;
            var actor = Skill.GetContext().Owner;
            if (skillAttackData.m_animMoveToTarget)
            {
                var target = Skill.GetTargets()[0];
                Vector3 moveDir = target.GetPosition() - actor.GetPosition();
                moveDir.Normalize();
                
                // The rush stops short by both model radii: for a target 10 units away with radii
                // 0.5 and 0.7, the caster ends 8.8 units along the line, 1.2 from the target's
                // centre.
                Vector3 tarPos = target.GetPosition() - moveDir * (actor.GetModelConfig().m_radius + target.GetModelConfig().m_radius);
                float moveDuration = 1.0f;
                actorMove = new global::App.VectorTweening.EaseTween(actor.GetPosition(), tarPos, moveDuration, x.Game.EasingType.Default);
            }
            ResetTime();

            // Both conditions must hold to leave the loop. Every path that raises m_hitTimes has
            // to add up exactly to m_allHitCounts, because the test is for equality.
            while ((m_isSkillAnimEnd == false) || (m_hitTimes != m_allHitCounts))
            {
                // The rush is evaluated with the animation's rush speed each frame and stops
                // moving once the animation ends.
                if (actorMove != null && !m_isSkillAnimEnd)
                {
                    Vector3 newPos = actorMove.Evaluate(actor.GetAnimation().GetRushSpeed());
                    actor.SetPosition(newPos);
                }

                for (int i = 0; i < skillAttackData.m_hits.Length; i++)
                {
                    if (!skillAttackData.m_isSputtering)
                    {
                        if (attackIntervalTime > 0.0f)
                        {
                            for (int j = 0; j < Skill.GetTargets().Length; j++)
                            {
                                // Staggered hits: hit i reaches target j at m_hitTime plus
                                // interval times j. With a hit time of 0.4 and an interval of
                                // 0.25, three targets are struck at 0.4, 0.65 and 0.9.
                                if (IsInWindow(skillAttackData.m_hits[i].m_hitTime +
                                              attackIntervalTime * j))
                                {
                                    var coroutine = DealHit(skillAttackData, j, i);
                                    m_hitCoroutines.Add(coroutine);
                                    if (j != 0)
                                    {
                                        var coroutineAddHit = DelayAttack(skillAttackData);
                                        m_addHitDelayCoroutines.Add(coroutineAddHit);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without an interval, every target takes the hit on the same frame
                            // and the hit counts once.
                            if (IsInWindow(skillAttackData.m_hits[i].m_hitTime))
                            {
                                for (int j = 0; j < Skill.GetTargets().Length; j++)
                                {
                                    //effect
                                    PlayHitSingleEffect(skillAttackData.m_hitSingleEffect, Skill.GetTargets()[j]);
                            
                                    m_hitCounts++;

                                    Skill.GetTargets()[j].GetBattleData().Unit.HitCount++;
                                    NotifySkillHit(skillAttackData.m_hits[i].m_hitWeight, myself,
                                        Skill.GetTargets()[j]);
                                }
                                m_hitTimes += 1;
                            }
                        }
                    }
                    else
                    {
                        // Sputtering phases strike only the first target with melee hits; the
                        // other targets are reached by sputter projectiles.
                        if (IsInWindow(skillAttackData.m_hits[i].m_hitTime))
                        {
                            //effect
                            PlayHitSingleEffect(skillAttackData.m_hitSingleEffect, Skill.GetTargets()[0]);

                            Skill.GetTargets()[0].GetBattleData().Unit.HitCount++;
                            NotifySkillHit(skillAttackData.m_hits[i].m_hitWeight, myself,
                                Skill.GetTargets()[0]);
                            // The last melee hit starts the sputter clock, which makes
                            // CreateSputterProj active from the next line on.
                            if (i == (skillAttackData.m_hits.Length - 1))
                            {
                                m_timerSputteringHit = CurEffectTime;
                            }
                            m_hitTimes += 1;
                        }
                    }
                }

                // Projectile launch checks run every frame, after the melee checks.
                CreateProj(skillAttackData, attackIntervalTime);

                // Sputter launch checks start only once m_timerSputteringHit has left its -1
                // value.
                if (!Mathf.Approximately(m_timerSputteringHit, -1f))
                {
                    CreateSputterProj(skillAttackData, attackIntervalTime);
                }
               
                // The whole-area hit effect is checked here only for target types other than All.
                if (skillAttackData.m_targetType != x.Game.AttackTargetType.All)
                {
                    OnHitAllEffect(myself, selfAllAffect);
                }
                
                yield return null;
            }

            // Battle time is sped up to 1.5 during counterattacks and the earlier multiplier is
            // restored after the loop.
            float timeCur = App.GameGlobals.GetInstance().GetBattleManager().TimeMultiplier;
            App.GameGlobals.GetInstance().GetBattleManager().TimeMultiplier = 1.5f;

            Phases.Base.SkillPhaseBase skillEndRecover = null;
            for (int i = 0; i < Skill.GetTargets().Length; ++i)
            {
                var target = Skill.GetTargets()[i];
                // Only units flagged by CanReact counterattack. Each one is marked with IsReacting before
                // its skill starts, and that flag is sent as the reactor flag in later hit
                // messages.
                if (!target.GetBattleData().Unit.CanReact)
                {
                    continue;
                }
                var msgDamageSkillEnd = new Models.Base.RecordBase();
                msgDamageSkillEnd.Actor = target;
                App.Events.EventBus.Broadcast(Messages.MessageKeys.ActorReactor, msgDamageSkillEnd);
                target.GetBattleData().Unit.IsReacting = true;

                // The caster's current ReactValue is saved before the target's skill is started
                // against it.
                myself.GetBattleData().Unit.SavedReactValue = myself.GetBattleData().Unit.ReactValue;
                // The reacting target's own skill runs with the caster as its only target; the
                // returned phase is waited on below.
                skillEndRecover = target.StartSkill(target.GetBattleData().Unit.SkillId, new Actor.ActorController[]{myself}, Skill.GetState());

                // A floating marker over the reacting target's FX_Top point, with a color fade
                // from alpha 1 to 0, is shown while this reaction runs.
                var lineConnectAll = new App.Ui.Models.ModelViewData();
                lineConnectAll.Scale = 0.0f;
                lineConnectAll.Offset = new Vector3(0, 15, 0);
                //layer
                var layerGo = UiFactories.WidgetFactory.CreateMark("fj", null);
                lineConnectAll.Root = layerGo;
                lineConnectAll.Level = 3000;
                //color
                var flashJobData = new Effects.ColorTween.TweenColorEffect(
                    new Color(-1, -1, -1, 1.0f),
                    new Color(-1, -1, -1, 0.0f),
                    0.5f, 0.5f,
                    x.Game.EasingType.Default);
                //宿主
                var host = new Effects.Visibility.VisibilityEffect(target, "FX_Top");

                var attackInstCom = new Effects.Sequence.SequenceEffect();

                attackInstCom.AddEffects(new App.Ui.Base.PartnerEventHandlerBase[]
                {
                    flashJobData,
                    host,
                });
                var lineConnectAllCom = App.GameGlobals.GetInstance().GetGuiManager().AddFloatingText(lineConnectAll, null, attackInstCom);
                //包裹的时间
                float wrapJobTime = 0.3f;
                // Waits about 0.3 seconds of frame time. With 0.1-second frames the timer reads
                // 0.2, 0.1, 0.0 and then -0.1, so the loop runs four frames.
                while (wrapJobTime >= 0.0f)
                {
                    wrapJobTime -= Time.deltaTime;
                    yield return null;
                }
                // Reactions run one after another: the next target's reaction begins only after
                // this one's phase reports finished.
                if (skillEndRecover != null)
                {
                    while (!skillEndRecover.IsFinished())
                    {
                        yield return null;
                    }
                }
                App.GameGlobals.GetInstance().GetGuiManager().RemoveFloatingText(lineConnectAllCom);
            }
            App.GameGlobals.GetInstance().GetBattleManager().TimeMultiplier = timeCur;
        }

        /// <summary>
        /// Spawns the phase's whole-area hit effect and sound. It returns true whenever a prefab is
        /// set, even if the effect itself is not spawned.
        /// </summary>
        public bool PlayHitAllEffect(x.Game.SkillHitAllEffect hitAllEffect)
        {
            if (hitAllEffect.m_effectData.m_effectPrefab != null)
            {
                App.Effects.EffectSpawnInfo info = new App.Effects.EffectSpawnInfo();
                // Only the All target type attaches the effect to a skill spawn point; other types
                // place it by world offset alone.
                if (CurPhase.m_Attack.m_targetType == x.Game.AttackTargetType.All)
                {
                    info.parent = Skill.GetSpawnTransform(hitAllEffect.m_effectData.m_effectSpawnPoint);
                }
                info.followParent = hitAllEffect.m_effectData.m_bind;
                info.lifetime = hitAllEffect.m_effectData.m_effectDuration;
                info.LocalOffset = hitAllEffect.m_effectData.m_localOffset;
                // The world offset adds the target-area centre from CalcTargetCenter, so Column,
                // Row and All effects sit over the struck cells.
                info.WorldOffset = hitAllEffect.m_effectData.m_worldOffset + CalcTargetCenter(CurPhase.m_Attack, Skill.GetTargets());
                info.Prefab = hitAllEffect.m_effectData.m_effectPrefab;
                info.Rotation = Skill.GetTargets()[0].GetRotation();
                info.layer = x.Game.Layers.BattleEffect;
                // On a device spec of 0 the visual effect is skipped, but the sound below still
                // plays.
                if (global::Client.Platform.PlatformInfo.GetDeviceSpec() != 0)
                {
                    App.Effects.Handles.EffectHandle effect = App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(info);
                    activeEffects.Add(effect);
                }
                if (hitAllEffect.m_effectData.m_sound != null)
                {
                    // The sound plays at the world offset, shifted by the parent's position when a
                    // parent was set.
                    Vector3 soundPos = info.WorldOffset;
                    if (info.parent != null)
                    {
                        soundPos += info.parent.position;
                    }
                    App.GameGlobals.GetInstance().GetInteractionManager().PlayClipAt(hitAllEffect.m_effectData.m_sound, soundPos);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the point the whole-area effect is centred on, based on the target type and the
        /// first target's side and cell.
        /// </summary>
        public Vector3 CalcTargetCenter(x.Game.SkillPhaseData_Attack attackData, Actor.ActorController[] targets)
        {
            Actor.ActorController caster = Skill.GetContext().Owner;
            Quaternion rotation;
            switch (attackData.m_targetType)
            {
                case x.Game.AttackTargetType.All:
                {
                    Quaternion rightRotation;
                    CastRequests.CastRequest casterRequest = caster.GetBattleData();
                    Vector3 leftPos = casterRequest.Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.L2, out rotation);
                    Vector3 rightPos = casterRequest.Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.M2R, out rightRotation);
                    // All: midpoint between the L2 and M2R cells on the first target's side.
                    return (rightPos + leftPos) / 2f;
                }
                // Column: the first target's local position, not its world position.
                case x.Game.AttackTargetType.Column:
                    return targets[0].GetTransform().localPosition;
                case x.Game.AttackTargetType.Row:
                {
                    // Row targets: a Position of 3 or below maps to row L1, a Position from 6 to 8 maps
                    // to row L3, and any other value uses the midpoint between L1 and L3.
                    if ((int)targets[0].GetBattleData().Unit.Position <= 3)
                    {
                        return targets[0].GetBattleData().Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.L1, out rotation);
                    }
                    if ((int)targets[0].GetBattleData().Unit.Position >= 6 && (int)targets[0].GetBattleData().Unit.Position <= 8)
                    {
                        return targets[0].GetBattleData().Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.L3, out rotation);
                    }
                    CastRequests.CastRequest targetRequest = targets[0].GetBattleData();
                    Vector3 backPos = targetRequest.Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.L3, out rotation);
                    Vector3 frontPos = targetRequest.Battle.BattleField.GetCellPosition(targets[0].GetBattleData().Unit.Side, x.Game.BattleField.Position.L1, out rotation);
                    return (backPos + frontPos) / 2f;
                }
                // Normal and any other type add no offset.
                case x.Game.AttackTargetType.Normal:
                    return Vector3.zero;
                default:
                    return Vector3.zero;
            }
        }

        /// <summary>
        /// Spawns the single-hit effect at a transform resolved for the given target, with identity
        /// rotation, and plays its sound at the target's position. It returns true whenever a
        /// prefab is set, even when a device spec of 0 skips the visual.
        /// </summary>
        public bool PlayHitSingleEffect(x.Game.SkillHitSingleEffect hitSingleEffect, Actor.ActorController target)
        {
            if (hitSingleEffect.m_effectData.m_effectPrefab != null)
            {
                App.Effects.EffectSpawnInfo info = new App.Effects.EffectSpawnInfo();
                info.parent = Skill.ResolveEffectTransform(hitSingleEffect.m_effectData, target);
                info.followParent = hitSingleEffect.m_effectData.m_bind;
                info.lifetime = hitSingleEffect.m_effectData.m_effectDuration;
                info.LocalOffset = hitSingleEffect.m_effectData.m_localOffset;
                info.WorldOffset = hitSingleEffect.m_effectData.m_worldOffset;
                info.Prefab = hitSingleEffect.m_effectData.m_effectPrefab;
                info.Rotation = Quaternion.identity;
                info.layer = x.Game.Layers.BattleEffect;
                if (global::Client.Platform.PlatformInfo.GetDeviceSpec() != 0)
                {
                    App.Effects.Handles.EffectHandle effect = App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(info);
                    activeEffects.Add(effect);
                }
                if (hitSingleEffect.m_effectData.m_sound != null)
                {
                    App.GameGlobals.GetInstance().GetInteractionManager().PlayClipAt(hitSingleEffect.m_effectData.m_sound, target.GetPosition());
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plays the whole-area effect on the frame whose window holds its m_time; DealAttack calls
        /// this every frame, so the window check decides when it fires.
        /// </summary>
        public void OnHitAllEffect(Actor.ActorController attacker, x.Game.SkillHitAllEffect hitAllEffect)
        {
            if (IsInWindow(hitAllEffect.m_time))
            {
                PlayHitAllEffect(hitAllEffect);
            }
        }

        /// <summary>
        /// A one-step coroutine that launches one projectile at target targetIndex. It is queued in
        /// m_targetFlashCoroutines by the main coroutine and runs in the same TriggerDecorations
        /// call.
        /// </summary>
        IEnumerator SpawnProj(x.Game.SkillPhaseData_Attack attackData, int targetIndex, x.Game.SkillProjectileInfo projInfo)
        {
            if (projInfo.m_effectPrefab != null)
            {
                ProjectileHit projInst = CreateProj(projInfo, Skill.GetTargets()[targetIndex]);
                m_projInstList.Add(projInst);
            }
            yield return null;
        }

        /// <summary>
        /// Launch checks for every projectile hit, run once per DealAttack frame. They either
        /// stagger launches per target, fire at every target at once, or fire one projectile at the
        /// first target for sputtering phases.
        /// </summary>
        void CreateProj(x.Game.SkillPhaseData_Attack attackData, float attackIntervalTime)
        {
            for (int i = 0; i < attackData.m_projectileHits.Length; i++)
            {
                var projInfo = attackData.m_projectileHits[i];
                if (!attackData.m_isSputtering)
                {
                    if (attackIntervalTime > 0.0f)
                    {
                        for (int j = 0; j < Skill.GetTargets().Length; j++)
                        {
                            float time;
                            if (attackData.m_isAddProjTime)
                            {
                                // With m_isAddProjTime, each later target also waits the longest
                                // projectile time: projectile times 0.2 and 0.5 with an interval
                                // of 0.3 put the first projectile's launch at target 2 at 0.2 +
                                // 0.6 + 1.0 = 1.8.
                                time = projInfo.m_time + attackIntervalTime * j + m_allProjRateTime * j;
                            }
                            else
                            {
                                time = projInfo.m_time + attackIntervalTime * j;
                            }
                            // Each staggered launch after the first target also queues an
                            // animation replay.
                            if (j != 0 && IsInWindow(time))
                            {
                                var coroutineAddHit = DelayAttack(attackData);
                                m_addHitDelayCoroutines.Add(coroutineAddHit);
                            }
                            if (IsInWindow(time))
                            {
                                var coroutine = SpawnProj(attackData, j, projInfo);
                                m_targetFlashCoroutines.Add(coroutine);
                            }
                        }
                    }
                    else if (IsInWindow(projInfo.m_time))
                    {
                        m_outEffectCounter++;
                        // A projectile hit without a prefab launches nothing, so its volley is
                        // never completed by impacts.
                        if (projInfo.m_effectPrefab != null)
                        {
                            for (int j = 0; j < Skill.GetTargets().Length; ++j)
                            {
                                ProjectileHit projInst = CreateProj(projInfo, Skill.GetTargets()[j]);
                                m_projInstList.Add(projInst);
                            }
                        }
                    }
                }
                else if (IsInWindow(projInfo.m_time))
                {
                    if (projInfo.m_effectPrefab != null)
                    {
                        // For sputtering, the single projectile targets only the first target.
                        // With one target, the impact path reaches targets times projectiles and
                        // counts it at impact; with more targets it is counted here at launch.
                        ProjectileHit projInst = CreateProj(projInfo, Skill.GetTargets()[0]);
                        m_projInstList.Add(projInst);
                    }
                    // With more than one target, this projectile is counted at
                    // launch instead of at impact.
                    if (Skill.GetTargets().Length > 1)
                    {
                        m_hitTimes++;
                    }
                }
            }
        }

        /// <summary>
        /// Launches sputter projectiles once the sputter clock is set. Nearby sends one projectile
        /// from the first target to each other target, and any other sputter type chains from
        /// target i to target i+1.
        /// </summary>
        void CreateSputterProj(x.Game.SkillPhaseData_Attack attackData, float attackIntervalTime)
        {
            if (!attackData.m_isSputtering)
            {
                return;
            }
            //多段效果
            var projInfo = attackData.m_sputterProjectile;
            // A missing prefab only logs a warning and launches nothing for that target.
            if (projInfo.m_sputterType == x.Game.SputterType.Nearby)
            {
                if (attackIntervalTime > 0.0f)
                {
                    for (int j = 1; j < Skill.GetTargets().Length; j++)
                    {
                        if (IsInInclusiveWindow(projInfo.m_time + m_timerSputteringHit
                                          + attackIntervalTime * j))
                        {
                            if (projInfo.m_effectPrefab != null)
                            {
                                var projInst2 = CreateSputterProj(projInfo, Skill.GetTargets()[0],
                                    Skill.GetTargets()[j]);
                                m_sputterProjInstList.Add(projInst2);
                            }
                            else
                            {
                                Logging.DebugLog.LogWarning("no effect prefab for sputtering: " + Skill.GetSkillData());
                            }
                        }
                    }
                    // For Nearby, the flag is cleared on the first call whether or not anything
                    // launched, so later impacts no longer move the sputter clock.
                    m_isCheckSputterBehaviourEnd = false;
                }
                else
                {
                    if (IsInInclusiveWindow(projInfo.m_time + m_timerSputteringHit))
                    {
                        for (int j = 1; j < Skill.GetTargets().Length; j++)
                        {
                            if (projInfo.m_effectPrefab != null)
                            {
                                var projInst = CreateSputterProj(projInfo, Skill.GetTargets()[0],
                                    Skill.GetTargets()[j]);
                                m_sputterProjInstList.Add(projInst);
                            }
                            else
                            {
                                Logging.DebugLog.LogWarning("no effect prefab for sputtering: " + Skill.GetSkillData());
                            }
                        }                         
                    }
                    m_isCheckSputterBehaviourEnd = false;
                }
            }
            else
            {
                for (int i = 0; i < Skill.GetTargets().Length - 1; ++i)
                {
                    // Chain timing: leg i starts after i+1 delays, i full flights (the last key
                    // time of the forward curve) and i+1 intervals. With a clock of 1.0, m_time
                    // 0.2, a flight of 0.5 and interval 0, legs start at 1.2 and 1.9.
                    var time = m_timerSputteringHit + projInfo.m_time * (i + 1)
                        + projInfo.m_forwardCurve.keys[projInfo.m_forwardCurve.length - 1].time * i
                               + attackIntervalTime * (i + 1);
                    if (IsInWindow(time))
                    {
                        if (projInfo.m_effectPrefab != null)
                        {
                            var projInst = CreateSputterProj(projInfo, Skill.GetTargets()[i],
                                Skill.GetTargets()[i + 1]);
                            m_sputterProjInstList.Add(projInst);
                        }
                        else
                        {
                            Logging.DebugLog.LogWarning("no effect prefab for sputtering: " + Skill.GetSkillData());
                        }
                        // In the chain branch the flag clears only once a leg has reached its
                        // time.
                        m_isCheckSputterBehaviourEnd = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Sends one BattleHit message for a hit, carrying this hit's share of the total weight and
        /// whether it is the target's last hit of the phase.
        /// </summary>
        void NotifySkillHit(float hitWeight, Actor.ActorController attacker, Actor.ActorController target)
        {
            // Weights 1 and 3 give shares 0.25 and 0.75. With even shares and m_caculateHitCounts
            // 4, every hit gets 0.25 whatever its weight.
            float rate = hitWeight / m_allRates;
            if (m_isEvenHitRate)
            {
                rate = 1.0f / m_caculateHitCounts;
            }
            BattleCore.HitMessage msgParam = new BattleCore.HitMessage();
            // The message fields are filled as they are used here: skillId takes the current
            // counted hit total, delay takes the weight share, and isCritical takes the attacker's
            // IsReacting flag.
            msgParam.skillId = m_hitTimes;
            msgParam.attacker = attacker;
            msgParam.target = target;
            msgParam.phase = Skill;
            msgParam.isCritical = attacker.GetBattleData().Unit.IsReacting;
            msgParam.userData = Skill.GetState();
            msgParam.delay = rate;
            msgParam.isLastHit = false;
            Logging.DebugLog.LogFormatted("Battle", "m_notifyHitCounts: {0}, m_allHitCounts: {1}, isReactor: {2}.",
                new object[] { m_notifyHitCounts, m_caculateHitCounts, msgParam.isCritical });
            // HitCount counts the hits one target has taken during this phase. When it reaches
            // m_caculateHitCounts, the message is flagged as that target's last hit and the count
            // resets to 0. A target that takes more or fewer hits than m_caculateHitCounts never
            // gets the flag.
            if(target.GetBattleData().Unit.HitCount == m_caculateHitCounts)
            {
                msgParam.isLastHit = true;
                target.GetBattleData().Unit.HitCount = 0;
            }
            App.Events.EventBus.Broadcast(Messages.MessageKeys.BattleHit, msgParam);
        }

        /// <summary>
        /// Builds a sputter projectile that starts at startTarget's transform and aims at
        /// nextTarget's resolved target point. Its flight coroutine is created but not started.
        /// </summary>
        ProjectileHit CreateSputterProj(x.Game.SkillProjectileInfo projInfo, Actor.ActorController startTarget, Actor.ActorController nextTarget)
        {
            ProjectileHit projInst = new ProjectileHit();
            projInst.projectileInfo = projInfo;
            projInst.target = nextTarget;
            projInst.effectTarget = Skill.ResolveSpawnTransform(projInfo.m_effectTargetPoint,
                projInfo.m_customEffectTargetPoint, nextTarget);
            projInst.progress = 0.0f;
            App.Effects.EffectSpawnInfo info = new App.Effects.EffectSpawnInfo();
            info.parent = startTarget.GetTransform();
            info.followParent = false;
            info.lifetime = 0.0f;
            info.LocalOffset = projInfo.m_spawnLocalOffset;
            info.WorldOffset = projInfo.m_spawnWorldOffset;
            info.Prefab = projInfo.m_effectPrefab;
            // The facing uses the parent and target positions without the spawn offsets.
            Vector3 dir = projInst.effectTarget.position - info.parent.position;
            info.Rotation = Quaternion.LookRotation(dir.normalized);
            info.layer = x.Game.Layers.BattleEffect;
            projInst.effectInstance = App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(info);
            activeEffects.Add(projInst.effectInstance);
            // The flight begins on the next CleanupSputter step, which calls
            // CheckProjectileEffectMove.
            projInst.moveRoutine = UpdateProjEffectMove(projInst);
            return projInst;
        }

        /// <summary>
        /// Builds a projectile that starts at the skill's spawn point for this projectile and flies
        /// to projTarget's resolved target point. Its effect handle is added to activeEffects.
        /// </summary>
        ProjectileHit CreateProj(x.Game.SkillProjectileInfo projInfo, Actor.ActorController projTarget)
        {
            ProjectileHit projInst = new ProjectileHit();
            projInst.projectileInfo = projInfo;
            projInst.target = projTarget;
            projInst.effectTarget = Skill.ResolveSpawnTransform(projInfo.m_effectTargetPoint,
                projInfo.m_customEffectTargetPoint, projTarget);
            projInst.progress = 0.0f;

            Transform startTransform = Skill.GetSpawnTransform(
                projInfo.m_effectSpawnPoint, projInfo.m_customEffectSpawnPoint);

            App.Effects.EffectSpawnInfo info = new App.Effects.EffectSpawnInfo();
            info.parent = startTransform;
            info.followParent = false;
            info.lifetime = 0.0f;
            info.LocalOffset = projInfo.m_spawnLocalOffset;
            info.WorldOffset = projInfo.m_spawnWorldOffset;
            info.Prefab = projInfo.m_effectPrefab;
            Vector3 dir = projInst.effectTarget.position - info.parent.position;
            info.Rotation = Quaternion.LookRotation(dir.normalized);
            info.layer = x.Game.Layers.BattleEffect;
            projInst.effectInstance = App.GameGlobals.GetInstance().GetEffectManager().SpawnEffect(info);
            activeEffects.Add(projInst.effectInstance);

            projInst.moveRoutine = UpdateProjEffectMove(projInst);

            return projInst;
        }

        /// <summary>
        /// Advances one projectile's flight by one step and sets moveRoutine to null when the
        /// flight has ended; the cleanup methods use that null as the arrival signal.
        /// </summary>
        void CheckProjectileEffectMove(ProjectileHit projInst)
        {
            if (projInst.moveRoutine == null)
            {
                return;
            }

            if (!projInst.moveRoutine.MoveNext())
            {
                projInst.moveRoutine = null;
            }
        }

        /// <summary>
        /// Moves the projectile along curves measured in seconds of progress. The forward curve
        /// scales the straight-line distance to the target, and the horizontal and vertical curves
        /// add sideways and upward offsets.
        /// </summary>
        IEnumerator UpdateProjEffectMove(ProjectileHit projInst)
        {
            var skillProj = projInst.projectileInfo;
            // The end point is taken once when the flight starts, so a target that moves during
            // the flight is not followed.
            Vector3 tarPos = projInst.effectTarget.TransformPoint(skillProj.m_targetLocalOffset);
            tarPos += skillProj.m_targetWorldOffset;
            Vector3 startPos = projInst.effectInstance.GetPosition();
            Vector3 localDir = tarPos - startPos;
            float localLength = localDir.magnitude;
            localDir.Normalize();

            projInst.progress = 0.0f;
            // The sideways axis comes from world up and the flight direction; for a flight
            // straight up or down it is zero, and the horizontal curve then has no effect.
            Vector3 crossDir = Vector3.Cross(Vector3.up, localDir);

            // The flight lasts until progress passes the time of the forward curve's last key.
            float time = skillProj.m_forwardCurve.keys[skillProj.m_forwardCurve.keys.Length - 1].time;
            Vector3 lastFrameTargetPos = startPos;
            while (projInst.progress <= time)
            {
                // The forward value is a fraction of the distance: over 10 units, a curve value of
                // 0.5 puts the projectile 5 units along the line, before the curve offsets are
                // added.
                float forward = skillProj.m_forwardCurve.Evaluate(projInst.progress) * localLength;
                float horizontal = skillProj.m_horizontalCurve.Evaluate(projInst.progress);
                float vertical = skillProj.m_verticalCurve.Evaluate(projInst.progress);

                Vector3 ret = startPos + localDir * forward;
                ret += crossDir * horizontal;
                ret += Vector3.up * vertical;

                Vector3 dir = ret - lastFrameTargetPos;
                dir.Normalize();

                lastFrameTargetPos = ret;
                projInst.Position = ret;
                // With m_isRotate the projectile faces its motion since the last frame; otherwise
                // it keeps facing along the straight line.
                if(skillProj.m_isRotate)
                {
                    projInst.Rotation = Quaternion.LookRotation(dir);
                }
                else
                {
                    projInst.Rotation = Quaternion.LookRotation(localDir);
                }
                
                // Progress advances by frame time after the position is set, so the frame at
                // progress 0 sits at the curve's start.
                projInst.progress += Time.deltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// The callback of a replayed animation also marks the skill animation as ended; its
        /// argument is not used.
        /// </summary>
        void OnSkillAnimDelayAction(int idResult)
        {
            m_isSkillAnimEnd = true;
        }

        void OnSkillAnimEnd(int idResult)
        {
            m_isSkillAnimEnd = true;
        }

        /// <summary>
        /// State of one flying projectile: its data, effect handle, aimed transform, flight
        /// progress, flight coroutine and the unit it will hit.
        /// </summary>
        private class ProjectileHit
        {
            public x.Game.SkillProjectileInfo projectileInfo;
            public App.Effects.Handles.EffectHandle effectInstance;
            public Transform effectTarget;
            public float progress;
            public IEnumerator moveRoutine = null;
            public Actor.ActorController target;

            /// <summary>
            /// Position and Rotation read from and write straight to the effect handle.
            /// </summary>
            public Vector3 Position
            {
                get
                {
                    return effectInstance.GetPosition();
                }
                set
                {
                    effectInstance.SetPosition(value);
                }
            }
            public Quaternion Rotation
            {
                get
                {
                    return effectInstance.GetRotation();
                }
                set
                {
                    effectInstance.SetRotation(value);
                }
            }
        }
    }
}
