/*
 * Eases a Vector3 with one scalar EaseTween per axis, all sharing a duration and easing type.
 * SetTarget moves only the end values and keeps each axis's start, so a running tween can be
 * retargeted; Evaluate (and GetValue) samples all three axes at the same time.
 */
using UnityEngine;

namespace App.VectorTweening
{
	public class EaseTween : AbstractModels.ModelBase
	{
		public App.Tweening.EaseTween XTween;

		public App.Tweening.EaseTween YTween;

		public App.Tweening.EaseTween ZTween;

		public EaseTween(Vector3 from, Vector3 to, float duration, x.Game.EasingType easingType)
		{
			XTween = new App.Tweening.EaseTween(from.x, to.x, duration, easingType);
			YTween = new App.Tweening.EaseTween(from.y, to.y, duration, easingType);
			ZTween = new App.Tweening.EaseTween(from.z, to.z, duration, easingType);
		}

		public void SetTarget(Vector3 target)
		{
			XTween.SetEndValue(target.x);
			YTween.SetEndValue(target.y);
			ZTween.SetEndValue(target.z);
		}

		public Vector3 GetValue(float time)
		{
			return Evaluate(time);
		}

		public Vector3 Evaluate(float time)
		{
			return new Vector3(XTween.Evaluate(time), YTween.Evaluate(time), ZTween.Evaluate(time));
		}
	}
}
