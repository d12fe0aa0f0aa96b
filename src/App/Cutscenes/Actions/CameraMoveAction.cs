/*
 * Starts a camera shake with the data's duration and amplitude, then keeps the action alive frame
 * by frame until that duration has passed.
 */
using System.Collections;
using App.Cutscenes.Runtime;
using Cutscene.Action.CameraShake;

namespace App.Cutscenes.Actions {
    internal class CameraMoveAction : CutsceneAction {
        // Methods

        public CameraMoveAction(CutsceneRunner runner, CameraShakeActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            CameraShakeActionData moveData = this.actionData as CameraShakeActionData;
            GameGlobals.GetInstance().GetCameraController().StartShake(moveData.Duration, moveData.Amplitude);
            float remainingTime = moveData.Duration;
            // At 60 frames a second, a duration of 0.5 lasts about 30 frames; a duration of zero
            // or less ends at once.
            while (remainingTime > 0f) {
                remainingTime -= UnityEngine.Time.deltaTime;
                yield return null;
            }
        }
    }
}
