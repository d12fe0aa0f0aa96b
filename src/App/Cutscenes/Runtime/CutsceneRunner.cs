/*
 * Runs one cutscene entry. The constructor builds the entry's actor, and Run calls its OnEnter,
 * waits a frame, then runs each action to the end in order. The runner is passed to every action
 * so it can reach the actor and the cutscene's events.
 */
using System.Collections;
using App.Cutscenes.Actions;
using App.Cutscenes.Actors;
using AbstractModels;
using Cutscene.Action.Base;
using Cutscene.Entries;
using Logging;

namespace App.Cutscenes.Runtime {
    public class CutsceneRunner : ModelBase {
        // Fields
        private Cutscene2 cutscene;
        private CutsceneObjectEntry entry;
        private CutsceneActor actor;

        // Methods

        public CutsceneRunner(CutsceneObjectEntry entry, Cutscene2 cutscene) {
            this.cutscene = cutscene;
            this.entry = entry;
            this.actor = this.entry.Object.CreateEntity();
        }

        public IEnumerator Run() {
            this.actor.OnEnter(this);
            yield return null;
            foreach (CutsceneActionBase action in this.entry.Actions) {
                CutsceneAction actionInstance = action.CreateRunner(this);
                DebugLog.LogInfo("run action: " + actionInstance);
                IEnumerator actionEnumerator = actionInstance.Run();
                // Each step of the action becomes a one-frame wait, and what it yields is dropped.
                // With the frame after the loop, an action that yields twice takes three frames,
                // and one that ends at once takes one.
                while (actionEnumerator.MoveNext()) {
                    yield return null;
                }
                yield return null;
            }
        }

        public CutsceneActor Actor() {
            return this.actor;
        }

        // Properties
        public Cutscene2 Cutscene {
            get {
                return this.cutscene;
            }
        }
    }
}
