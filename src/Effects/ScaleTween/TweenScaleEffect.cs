/*
 * Scales the target uniformly on all three axes from one factor to another. Refresh sets the start
 * factor. Each later call, once the delay is counted down by Time.deltaTime, eases the factor from
 * the start by the precomputed change.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using App.Easing2;
using App.Easing;

namespace Effects.ScaleTween
{
	public class TweenScaleEffect : PartnerEventHandlerBase
	{
		private EasingFunction easing;
		private float from;
		private float to;
		private float delta;
		private float duration;
		private float delay;
		private float current;
		private float elapsed;

		public TweenScaleEffect(float s0, float s1, float t, float delay, x.Game.EasingType easingtype)
		{
			this.from = s0;
			this.to = s1;
			this.delta = this.to - this.from;
			this.duration = t;
			this.delay = delay;
			this.elapsed = 0f;
			this.easing = EasingLookup.GetEasingFunction(easingtype);
		}

		private void SetScale(EffectContext ctx, float s)
		{
			ctx.target.transform.localScale = new Vector3(s, s, s);
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.current = this.from;
			this.SetScale(ctx, this.from);
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
				return;
			}
			// With <, updates stop once elapsed reaches duration. Example: with duration 0.5,
			// elapsed 0.45 and a step of 0.1, elapsed is clamped to 0.5 and that call is the last
			// update.
			if (this.elapsed < this.duration)
			{
				this.elapsed += Time.deltaTime;
				this.elapsed = Mathf.Min(this.elapsed, this.duration);
				this.current = this.easing(this.elapsed, this.from, this.delta, this.duration);
				this.SetScale(ctx, this.current);
			}
		}
	}
}
