/*
 * Runs a bot's roaming state as a coroutine loop that repeatedly picks a random behaviour and runs
 * it to completion: an idle pause, a walk back near home, or a walk to a random patrol point.
 * Behaviours run only while the main player is within the controller's battle range and no battle
 * is active. Enter starts the loop through the task manager and Exit stops it. Update runs
 * separately each frame and hands the bot to the follow state once the player comes within arrive
 * distance. Every distance here is measured on the horizontal plane, with y zeroed.
 */
namespace Bots
{
    using System;
    using System.Collections;
    using UnityEngine;
    using BotStates;

    public class RoamingBot : IBotState
    {
        private BotControl.BotController controller;
        private Func<IEnumerator>[] behaviours;
        /// <summary>
        /// Handle of the running WanderLoop; it stays null until Enter runs, which is why Exit
        /// checks it.
        /// </summary>
        private TaskRuntime.TaskHandle task;

        public RoamingBot(BotControl.BotController controller)
        {
            this.controller = controller;
            // Order matters: PickBehaviour indexes this array, so slot 0 is IdlePause, 1 is
            // ReturnHome and 2 is RandomWalk.
            this.behaviours = new Func<IEnumerator>[] { new Func<IEnumerator>(this.IdlePause), new Func<IEnumerator>(this.ReturnHome), new Func<IEnumerator>(this.RandomWalk) };
        }

        public void Enter(x.Game.BotStateType state)
        {
            this.task = TaskRuntime.TaskManager.Instance().StartCoroutine(this.WanderLoop(), 0u);
        }

        public void Exit(x.Game.BotStateType state)
        {
            if (this.task != null)
            {
                TaskRuntime.TaskManager.Instance().StopTask(this.task, null);
            }
        }

        // The state interface's names: entering and leaving are Enter and Exit, and the
        // per-frame update checks the distance to the player.
        public void OnEnter(x.Game.BotStateType oldState)
        {
            this.Enter(oldState);
        }

        public void OnExit(x.Game.BotStateType newState)
        {
            this.Exit(newState);
        }

        public void Update()
        {
            this.CheckPlayerDistance();
        }

        public void CheckPlayerDistance()
        {
            Actor.ActorController mainPlayer = App.GameGlobals.Instance().GetActorManager().MainPlayer;
            Vector3 vector = this.controller.bot.GetPosition() - mainPlayer.GetPosition();
            vector.y = 0f;
            float magnitude = vector.magnitude;
            if (magnitude <= this.controller.GetArriveDistance())
            {
                this.controller.ChangeState(x.Game.BotStateType.State_Follow);
            }
        }

        private IEnumerator WanderLoop()
        {
            while (true)
            {
                Actor.ActorController player = App.GameGlobals.Instance().GetActorManager().MainPlayer;
                Vector3 offset = this.controller.bot.GetPosition() - player.GetPosition();
                offset.y = 0f;
                float distance = offset.magnitude;
                if ((distance < this.controller.GetBattleRange()) && !App.GameGlobals.Instance().GetBattleManager().IsBattleActive)
                {
                    IEnumerator behaviour = this.PickBehaviour();
                    // Calling the iterator method runs none of its body; each MoveNext advances it
                    // to its next yield. The behaviour is stepped to its end before distance and
                    // battle state are checked again, and each step costs exactly one frame
                    // whatever the behaviour itself yields.
                    while (behaviour.MoveNext())
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return null;
                }
            }
        }

        protected IEnumerator PickBehaviour()
        {
            // Range(0, 10000) yields 0 through 9999. Below 1000 (10%) idles, 1000 through 2999
            // (20%) returns home, and 3000 and up (70%) walks randomly.
            int num = UnityEngine.Random.Range(0, 0x2710);
            if (num < 0x3e8)
            {
                return this.behaviours[0].Invoke();
            }
            if (num < 0xbb8)
            {
                return this.behaviours[1].Invoke();
            }
            return this.behaviours[2].Invoke();
        }

        private IEnumerator ReturnHome()
        {
            bool reach = false;
            Vector3 homePosition = this.controller.homePosition;
            Vector3 direction = homePosition - this.controller.bot.GetPosition();
            direction.y = 0f;
            direction.Normalize();
            // Aims 2 units short of home along the line from the bot. For example, a bot at
            // (0,0,10) with home at the origin gets the target (0,0,2). If the bot already stands
            // at home, the direction normalizes to zero and the target is home itself.
            homePosition -= direction * 2f;
            this.controller.bot.MoveToGround(homePosition, result => reach = true);
            while (!reach)
            {
                yield return null;
            }
            // The int overload of Random.Range excludes its maximum, so the wait is 3 or 4 whole
            // seconds.
            float timer = UnityEngine.Random.Range(3, 5);
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
        }

        private IEnumerator RandomWalk()
        {
            bool availablePath = false;
            bool reach = false;
            Vector3 target = this.GetRandomPatrolPoint();
            Action<x.Game.MoveResult> callback = result =>
            {
                if (result == x.Game.MoveResult.NoPath)
                {
                    availablePath = false;
                }
                else
                {
                    availablePath = true;
                }
                reach = true;
            };
            // Keeps picking new patrol points until a move finishes with any result other than
            // NoPath; reach is cleared before each attempt so the wait restarts.
            while (!availablePath)
            {
                reach = false;
                this.controller.bot.MoveToGround(target, callback);
                while (!reach)
                {
                    yield return null;
                }
                if (!availablePath)
                {
                    target = this.GetRandomPatrolPoint();
                }
            }
            float timer = UnityEngine.Random.Range(3, 5);
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
        }

        private IEnumerator IdlePause()
        {
            float timer = UnityEngine.Random.Range(3, 5);
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            yield return null;
        }

        private Vector3 GetRandomPatrolPoint()
        {
            // A normalized random direction puts the target's x and z on the circle of patrol
            // radius around home, not inside it.
            Vector2 direction = UnityEngine.Random.insideUnitCircle.normalized;
            Vector2 offset = direction * this.controller.GetPatrolRadius();
            return new Vector3(offset.x, this.controller.homePosition.y, offset.y) + this.controller.homePosition;
        }
    }
}
