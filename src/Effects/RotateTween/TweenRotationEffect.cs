/*
 * Rotates the target about its local z axis from one angle to another. Refresh snaps it to the
 * start angle. Each later call, once the delay is counted down by Time.deltaTime, advances the
 * elapsed time and eases the angle from the start by the precomputed change.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using App.Easing2;
using App.Easing;

namespace Effects.RotateTween
{
	public class TweenRotationEffect : PartnerEventHandlerBase
	{
		private EasingFunction easing;
		private float from;
		private float to;
		private float delta;
		private float duration;
		private float delay;
		private float current;
		private float elapsed;

		public TweenRotationEffect(float a0, float a1, float t, float delay, x.Game.EasingType easingtype)
		{
			this.from = a0;
			this.to = a1;
			this.delta = this.to - this.from;
			this.duration = t;
			this.delay = delay;
			this.elapsed = 0f;
			this.easing = EasingLookup.GetEasingFunction(easingtype);
		}

		private void SetAngle(EffectContext ctx, float a)
		{
			ctx.target.transform.localRotation = Quaternion.Euler(0f, 0f, a);
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.current = this.from;
			this.SetAngle(ctx, this.from);
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
				return;
			}
			// Elapsed is clamped to duration, and because the test is <=, the end angle keeps
			// being re-applied on every later call.
			if (this.elapsed <= this.duration)
			{
				this.elapsed += Time.deltaTime;
				this.elapsed = Mathf.Min(this.elapsed, this.duration);
				this.current = this.easing(this.elapsed, this.from, this.delta, this.duration);
				this.SetAngle(ctx, this.current);
			}
		}
	}
}
