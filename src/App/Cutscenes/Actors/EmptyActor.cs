/*
 * Keeps every base default: no target, no camera, and no-op enter and exit.
 */
namespace App.Cutscenes.Actors {
    public class EmptyActor : CutsceneActor {
        // Methods

        public EmptyActor() {
        }
    }
}
