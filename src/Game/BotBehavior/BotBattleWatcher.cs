/*
 * Drives one actor's bot behaviour from how far it is from the main player. Attach binds the
 * actor, builds a BotController for it and hooks the actor's destruction. Tick, called repeatedly,
 * keeps an in-range flag and pushes the controller into the battle state while that flag holds.
 * When the actor is destroyed, the watcher leaves the AI manager and forces the controller free,
 * and Detach unhooks that handler.
 */
namespace Game.BotBehavior
{
    using x.Game;
    using Actor;
    using App;
    using App.Battle;
    using BotControl;

    public class BotBattleWatcher
    {
        public ActorController Actor;

        /// <summary>
        /// Set by Tick when the gap drops below 0.5, and cleared only once the gap rises above 0.5.
        /// At exactly 0.5 it keeps its value.
        /// </summary>
        public bool isInRange;

        private BotController controller;

        public BotBattleWatcher()
        {
        }

        public virtual void Attach(ActorController _me)
        {
            this.Actor = _me;
            this.controller = new BotController(this.Actor);
            this.Actor.Destroyed += new ActorDestroyedHandler(this.OnActorDestroyed);
        }

        private void OnActorDestroyed(ActorController _actor)
        {
            GameGlobals.Instance().GetAiManager().Remove(this);
            this.controller.ForceFreeState();
        }

        public virtual void Detach()
        {
            this.Actor.Destroyed -= new ActorDestroyedHandler(this.OnActorDestroyed);
        }

        public virtual void Tick()
        {
            // During a battle or a cutscene the whole tick is skipped, so neither the flag nor the
            // controller state advances.
            if (BattleManager.Instance().CurrentBattle() != null)
            {
                return;
            }
            if (GameGlobals.Instance().GetCutsceneManager().CurrentCutscene() != null)
            {
                return;
            }
            ActorController mainPlayer = GameGlobals.Instance().GetActorManager().MainPlayer;
            float time = this.GetDistanceBetween(mainPlayer, this.Actor);
            if (!this.isInRange && time < 0.5f)
            {
                this.isInRange = true;
                this.OnEnterRange();
            }
            else if (this.isInRange && time > 0.5f)
            {
                this.isInRange = false;
            }
            this.controller.UpdateCurrentState();
            if (this.isInRange)
            {
                // This is requested again on every tick while the flag holds, not only on entry.
                this.controller.ChangeState(BotStateType.State_Battle);
            }
        }

        protected virtual void OnEnterRange()
        {
        }

        public BotController Controller()
        {
            return this.controller;
        }

        /// <summary>
        /// Gives the gap between the actors' surfaces when both have a model config, otherwise the
        /// distance between their centres. For example, centres 3 apart with radii 1 and 1.5 give
        /// 0.5, which Tick does not count as in range. Overlapping actors give a negative value.
        /// </summary>
        public float GetDistanceBetween(ActorController _e1, ActorController _e2)
        {
            float num = (_e1.GetTransform().position - _e2.GetTransform().position).magnitude;
            if (_e1.GetModelConfig() != null && _e2.GetModelConfig() != null)
            {
                num = num - _e1.GetModelConfig().m_radius - _e2.GetModelConfig().m_radius;
            }
            return num;
        }

        public virtual void Pause()
        {
            this.controller.SwitchToFollow();
        }

        public virtual void Reset()
        {
            this.controller.ResetToFree();
            this.isInRange = false;
        }
    }
}
