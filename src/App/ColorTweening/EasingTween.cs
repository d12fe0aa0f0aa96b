/*
 * Eases a Unity Color by running four independent scalar EaseTweens, one each for red, green, blue
 * and alpha, all with the same duration and easing type. Evaluate samples every channel at the
 * same time and recombines them, and GetValue makes the same call.
 */
using UnityEngine;

namespace App.ColorTweening
{
	public class EasingTween : AbstractModels.ModelBase
	{
		private App.Tweening.EaseTween redTween;

		private App.Tweening.EaseTween greenTween;

		private App.Tweening.EaseTween blueTween;

		private App.Tweening.EaseTween alphaTween;

		public EasingTween(Color from, Color to, float duration, x.Game.EasingType easingType)
		{
			redTween = new App.Tweening.EaseTween(from.r, to.r, duration, easingType);
			greenTween = new App.Tweening.EaseTween(from.g, to.g, duration, easingType);
			blueTween = new App.Tweening.EaseTween(from.b, to.b, duration, easingType);
			alphaTween = new App.Tweening.EaseTween(from.a, to.a, duration, easingType);
		}

		public Color GetValue(float time)
		{
			return Evaluate(time);
		}

		public Color Evaluate(float time)
		{
			return new Color(redTween.Evaluate(time), greenTween.Evaluate(time), blueTween.Evaluate(time), alphaTween.Evaluate(time));
		}
	}
}
