/*
 * Eases one float from a start value over a duration with the function chosen by EasingType; start
 * and change are stored, so SetEndValue keeps the start and recomputes only the change.
 */
namespace App.Tweening
{
	public class EaseTween : AbstractModels.ModelBase
	{
		private float start;

		private float change;

		private float duration;

		private App.Easing.EasingFunction easing;

		public EaseTween(float from, float to, float duration, x.Game.EasingType easingType)
		{
			start = from;
			change = to - from;
			this.duration = duration;
			easing = App.Easing2.EasingLookup.GetEasingFunction(easingType);
		}

		public void SetEndValue(float to)
		{
			change = to - start;
		}

		public float Evaluate(float time)
		{
			// A zero or negative duration jumps straight to the end value and never calls the
			// easing function, whose formulas divide by duration.
			if (duration <= 0f)
			{
				return start + change;
			}
			return easing(time, start, change, duration);
		}
	}
}
