/*
 * Raises the event named in the action data on the running cutscene and ends in the same step,
 * which can release any action waiting on that name.
 */
using System.Collections;
using App.Cutscenes.Runtime;
using Cutscene.Action.RaiseEvent;

namespace App.Cutscenes.Actions {
    internal class CallbackAction : CutsceneAction {
        // Methods

        public CallbackAction(CutsceneRunner runner, RaiseEventActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            RaiseEventActionData eventData = this.actionData as RaiseEventActionData;
            this.runner.Cutscene.RaiseEvent(eventData.EventName);
            yield break;
        }
    }
}
