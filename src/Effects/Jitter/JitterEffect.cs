/*
 * Shakes the target around the local position captured at refresh. After an optional delay, each
 * call places it at that position plus a random offset drawn per axis between min and max. This
 * goes on until the duration, counted down by Time.deltaTime, is used up.
 */
using System;
using App.Ui.Base;
using Effects.Context;
using UnityEngine;

namespace Effects.Jitter
{
	public class JitterEffect : PartnerEventHandlerBase
	{
		private Vector2 min;
		private Vector2 max;
		private Vector3 origin;
		private float duration;
		private float delay;
		private float remaining;

		public JitterEffect(Vector2 p0, Vector2 p1, float t, float delay)
		{
			this.min = p0;
			this.max = p1;
			this.duration = t;
			this.delay = delay;
			// Set here and not on refresh, so the countdown starts from the full duration only
			// once.
			this.remaining = this.duration;
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.origin = ctx.target.transform.localPosition;
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
				return;
			}
			// Once the time is used up, the target keeps its last offset.
			if (this.remaining > 0f)
			{
				this.ApplyOffset(ctx, new Vector2(UnityEngine.Random.Range(this.min.x, this.max.x), UnityEngine.Random.Range(this.min.y, this.max.y)));
				this.remaining -= Time.deltaTime;
			}
		}

		private void ApplyOffset(EffectContext ctx, Vector2 p)
		{
			Vector3 vector = this.origin + new Vector3(p.x, p.y, 0f);
			ctx.target.transform.localPosition = vector;
		}
	}
}
