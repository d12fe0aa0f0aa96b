/*
 * Base for battle actions, holding a type, ordering values and an executed callback. The custom
 * subclass sets the type to Custom and leaves a coroutine to implement against a BattleController.
 */
using Battle;
using BattleActions;

namespace BattleActions
{
	public abstract class BattleAction
	{
		protected x.Game.BattleActionType actionType;

		public int sortOrder;

		public int sequence;

		public System.Action<BattleController, BattleAction> OnExecuted;

        public x.Game.BattleActionType GetActionType()
		{
			return actionType;
		}

		/// <summary>
		/// Yields once per frame and subtracts each frame's time until the seconds run out. A value
		/// of zero or less ends at once.
		/// </summary>
		public System.Collections.IEnumerator WaitSeconds(float remainingTime)
		{
			while (remainingTime > 0f)
			{
				remainingTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
		}
	}
}
namespace CustomBattleActions
{
	// =========== Abstract
	public abstract class CustomBattleAction : BattleAction
	{
		public CustomBattleAction()
		{
			actionType = x.Game.BattleActionType.Custom;
		}

		public abstract System.Collections.IEnumerator ExecuteRoutine(BattleController battle);
	}
}
