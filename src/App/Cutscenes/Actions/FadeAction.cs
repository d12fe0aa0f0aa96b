/*
 * Sets the actor manager's monsters active and ends in the same step; it reads nothing from its
 * data.
 */
using System.Collections;
using App.Cutscenes.Runtime;
using Cutscene.Action.HideMonsters;

namespace App.Cutscenes.Actions {
    internal class FadeAction : CutsceneAction {
        // Methods

        public FadeAction(CutsceneRunner runner, HideMonstersActionData data) : base(runner, data) {
        }

        public override IEnumerator Run() {
            GameGlobals.GetInstance().GetActorManager().SetMonstersActive(true);
            yield break;
        }
    }
}
