/*
 * An actor with no target whose camera is the camera controller's main camera; its object data is
 * not used.
 */
using Cutscene.Object.Camera;

namespace App.Cutscenes.Actors {
    public class CameraActor : CutsceneActor {
        // Methods

        public CameraActor(CameraObjectData data) {
        }

        public override UnityEngine.Camera ActiveCamera() {
            return GameGlobals.GetInstance().GetCameraController().MainCamera;
        }
    }
}
