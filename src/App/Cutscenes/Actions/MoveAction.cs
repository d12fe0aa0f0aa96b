/*
 * Walks the cutscene's target to a spawner slot and turns it to the slot's angle once it arrives,
 * holding the cutscene until the move reports back.
 */
using System.Collections;
using Actor;
using App.Cutscenes.Runtime;
using Cutscene.Action.Move;
using Logging;
using SceneManagement;
using UnityEngine;

namespace App.Cutscenes.Actions {
    public class MoveAction : CutsceneAction {
        // Methods

        public MoveAction(CutsceneRunner runner, MoveActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            MoveActionData moveData = this.actionData as MoveActionData;
            Vector2 targetPosition;
            float targetAngle;
            SceneManager.GetInstance().GetMainSpawner().GetSlotTransform(moveData.Slot,
               out targetPosition, out targetAngle);
            ActorController subject = this.runner.Actor().Target();
            DebugLog.LogInfo(string.Format(
               "[cutscene]move: {0} to: {1}", subject, targetPosition));
            if (subject != null) {
                bool end = false;
                // The slot's 2D x and y become the ground plane's x and z, at height 0.
                Vector3 targetPoint = new Vector3(targetPosition.x, 0f, targetPosition.y);
                subject.MoveToGround(targetPoint,
                   new System.Action<global::x.Game.MoveResult>(result => { end = true; }));
                // Only the MoveToGround callback ends this wait, whatever result it passes; if it
                // never calls back, the action never ends.
                while (!end) {
                    yield return null;
                }
                subject.SetRotation(Quaternion.Euler(0f, targetAngle, 0f));
            }
            DebugLog.LogInfo("[cutscene]move end");
        }
    }
}
