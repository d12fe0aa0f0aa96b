/*
 * Rotates between two quaternions by easing a progress value from 0 to 1 and passing it to
 * Quaternion.Slerp; SetEndRotation changes the target without touching the progress curve.
 */
using UnityEngine;

namespace App.QuaternionTweening
{
	public class QuaternionTween : AbstractModels.ModelBase
	{
		private Quaternion fromRotation;

		private Quaternion toRotation;

		public App.Tweening.EaseTween progressTween;

		public QuaternionTween(Quaternion from, Quaternion to, float duration, x.Game.EasingType easingType)
		{
			progressTween = new App.Tweening.EaseTween(0f, 1f, duration, easingType);
			fromRotation = from;
			toRotation = to;
		}

		public void SetEndRotation(Quaternion to)
		{
			toRotation = to;
		}

		public Quaternion Evaluate(float time)
		{
			float t = progressTween.Evaluate(time);
			// Slerp clamps t to 0..1, so overshooting curves such as Back or Elastic stop at the
			// end rotations.
			return Quaternion.Slerp(fromRotation, toRotation, t);
		}
	}
}
