/*
 * Base for every cutscene step: it keeps the runner and the step's data, and each subclass casts
 * the data to its own type and drives the step as a coroutine.
 */
using System.Collections;
using App.Cutscenes.Actors;
using App.Cutscenes.Runtime;
using Cutscene.Action.Base;

namespace App.Cutscenes.Actions {
    public abstract class CutsceneAction {
        // Fields
        protected CutsceneRunner runner;
        protected CutsceneActionBase actionData;

        // Methods

        public abstract IEnumerator Run();

        public CutsceneAction(CutsceneRunner runner, CutsceneActionBase actionData) {
            this.runner = runner;
            this.actionData = actionData;
        }

        public CutsceneActor Actor() {
            return this.runner.Actor();
        }
    }
}
