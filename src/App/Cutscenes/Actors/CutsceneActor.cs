/*
 * Base for whatever a cutscene entry acts on: by default there is no target and no camera, and
 * entering or leaving does nothing.
 */
using Actor;
using App.Cutscenes.Runtime;

namespace App.Cutscenes.Actors {
    public abstract class CutsceneActor {
        // Methods

        protected CutsceneActor() {
        }

        public virtual ActorController Target() {
            return null;
        }

        public virtual UnityEngine.Camera ActiveCamera() {
            return null;
        }

        public virtual void OnEnter(CutsceneRunner runner) {
        }

        public virtual void OnExit() {
        }
    }
}
