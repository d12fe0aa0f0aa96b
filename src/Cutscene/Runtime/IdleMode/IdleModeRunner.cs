/*
 * Plays an IdleModeActionData by setting the battle mode on the animation of the actor's target,
 * then finishing.
 */
using App.Cutscenes.Actions;
using App.Cutscenes.Runtime;
using Cutscene.Action.IdleMode;
using System.Collections;

namespace Cutscene.Runtime.IdleMode
{
	class IdleModeRunner : CutsceneAction
	{
		public IdleModeRunner(CutsceneRunner runner, IdleModeActionData data) : base(runner, data)
		{
		}

		public override IEnumerator Run() {
            IdleModeActionData data = actionData as IdleModeActionData;
            Actor().Target().GetAnimation().SetBattleMode(data.BattleMode);
            // Ends the coroutine on its first step, so the change takes effect with no waiting.
            yield break;
		}
	}
}
