/*
 * Loads a fixed scene on construction and, when the scene-loaded event arrives, spawns one monster
 * at each slot of the scene's main spawner. It then tunes the AI created for each monster. A
 * static flag records that construction has happened.
 */
namespace Spawning
{
    using App.Events;
    using SceneManagement;
    using App;
    using Actor;
    using Messages;
    using Ai;
    using ArmyEvents;
    using System;
    using UnityEngine;
    using x.Game;

    internal class SpawnerController
    {
        private static bool initialized;
        private EventSubscription subscription;

        public SpawnerController()
        {
            // The subscription and its handler are in place before LoadScene runs, so the
            // scene-loaded message is handled whenever it is published.
            this.subscription = EventBus.SubscribeWithPriority(MessageKeys.SceneLoaded, 100);
            this.subscription.Handler = new Action<ArmyEvent>(this.OnSceneLoaded);
            GameGlobals.Instance().GetGameFlow().LoadScene("DongSheng001");
            initialized = true;
        }

        public static bool IsInitialized()
        {
            return initialized;
        }

        private void OnSceneLoaded(ArmyEvent armyEvent)
        {
            SceneManager sceneManager = GameGlobals.Instance().GetGameFlow();
            Spawner spawner = sceneManager.GetMainSpawner();
            for (int i = 0; i < spawner.NumSlots; i++)
            {
                Vector2 position = Vector2.zero;
                float angle;
                spawner.GetSlotTransform(i, out position, out angle);
                ActorController player = GameGlobals.Instance().GetActorManager().CreateMonster(i, "lyf_sc_lingyu02");
                // The slot's 2D position maps to x and z, with y set to 0.
                player.SetPosition(new Vector3(position.x, 0f, position.y));
                LocalModeAi ai = GameGlobals.Instance().GetAiManager().Create<LocalModeAi>(player) as LocalModeAi;
                // Create's result is cast with as, so the AI settings apply only when a
                // LocalModeAi came back; otherwise the monster is placed but its AI is not tuned.
                if (ai != null)
                {
                    ai.Controller().arriveDistance = 10f;
                    ai.Controller().patrolRadius = 10f;
                    ai.Controller().followTimeout = 3f;
                }
            }
        }
    }
}
