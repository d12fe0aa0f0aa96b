/*
 * Holds the cutscene until a named event arrives, a duration runs out, or whichever of the two
 * comes first, depending on which of them the data sets.
 */
using System;
using System.Collections;
using App.Cutscenes.Runtime;
using Cutscene.Action.Wait;
using Logging;
using UnityEngine;

namespace App.Cutscenes.Actions {
    internal class WaitEventAction : CutsceneAction {
        // Fields
        private bool eventReceived;

        // Methods

        public WaitEventAction(CutsceneRunner runner, WaitActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            WaitActionData eventData = this.actionData as WaitActionData;
            if (!string.IsNullOrEmpty(eventData.WaitEventName)) {
                DebugLog.LogInfo("wait for event: " + eventData.WaitEventName);
                this.runner.Cutscene.Subscribe(eventData.WaitEventName,
                   new Action(this.OnEvent));
            }
            float remainingTime = eventData.Duration;
            // A zero or negative duration with an event name waits only for the event; with no
            // name and no positive duration, the else loop runs zero times and the action ends at
            // once.
            if (remainingTime <= 0f && !string.IsNullOrEmpty(eventData.WaitEventName)) {
                while (!this.eventReceived) {
                    yield return null;
                }
            }
            else {
                // Example: with a duration of 2 and the event raised at 0.5 seconds, the wait ends
                // near 0.5 seconds.
                while (remainingTime > 0f && !this.eventReceived) {
                    remainingTime -= Time.deltaTime;
                    yield return null;
                }
            }
            this.runner.Cutscene.Unsubscribe(eventData.WaitEventName,
               new Action(this.OnEvent));
        }

        /// <summary>
        /// The flag is read by the wait loop on its next check, not here.
        /// </summary>
        private void OnEvent() {
            this.eventReceived = true;
        }
    }
}
