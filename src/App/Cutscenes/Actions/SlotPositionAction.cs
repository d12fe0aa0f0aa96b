/*
 * Places the cutscene's target straight onto a spawner slot, using the slot's angle as its yaw,
 * and ends in the same step with no travel.
 */
using System.Collections;
using Actor;
using App.Cutscenes.Runtime;
using Cutscene.Action.Teleport;
using SceneManagement;
using UnityEngine;

namespace App.Cutscenes.Actions {
    public class SlotPositionAction : CutsceneAction {
        // Methods

        public SlotPositionAction(CutsceneRunner runner, TeleportActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            TeleportActionData data = this.actionData as TeleportActionData;
            Vector2 position;
            float angle;
            SceneManager.GetInstance().GetMainSpawner().GetSlotTransform(data.Slot,
               out position, out angle);
            ActorController target = this.runner.Actor().Target();
            if (target != null) {
                // Slot x and y map to ground x and z at height 0; a null target leaves everything
                // unmoved.
                Vector3 groundPosition = new Vector3(position.x, 0f, position.y);
                target.SetPosition(groundPosition);
                target.SetRotation(Quaternion.Euler(0f, angle, 0f));
            }
            yield break;
        }
    }
}
