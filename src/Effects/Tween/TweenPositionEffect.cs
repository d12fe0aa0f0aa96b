/*
 * Moves the target in world space from one 2D point to another. Refresh places it at the start
 * point. Each later call, once the delay is counted down by Time.deltaTime, eases x and y
 * separately from the start by the precomputed change.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using x.Game;
using App.Easing2;
using App.Easing;

namespace Effects.Tween
{
	public class TweenPositionEffect : PartnerEventHandlerBase
	{
		private EasingFunction easing;
		private Vector2 from;
		private Vector2 to;
		private Vector2 delta;
		private float duration;
		private float delay;
		private Vector2 current;
		private float elapsed;

		public TweenPositionEffect(Vector2 p0, Vector2 p1, float t, float delay, EasingType easingtype)
		{
			this.from = p0;
			this.to = p1;
			this.delta = this.to - this.from;
			this.duration = t;
			this.delay = delay;
			this.elapsed = 0f;
			this.easing = EasingLookup.GetEasingFunction(easingtype);
		}

		private void SetPosition(EffectContext ctx, Vector2 p)
		{
			// z comes from the settings position rather than from the tween, and the world
			// position is set rather than the local one.
			Vector3 position = new Vector3(p.x, p.y, ctx.settings.Position.z);
			ctx.target.transform.position = position;
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.current = this.from;
			this.SetPosition(ctx, this.current);
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
				return;
			}
			// Clamping keeps the last step at exactly duration, and the branch stays active
			// afterwards, re-applying the end point.
			if (this.elapsed <= this.duration)
			{
				this.elapsed += Time.deltaTime;
				this.elapsed = Mathf.Min(this.elapsed, this.duration);
				this.current.x = this.easing(this.elapsed, this.from.x, this.delta.x, this.duration);
				this.current.y = this.easing(this.elapsed, this.from.y, this.delta.y, this.duration);
				this.SetPosition(ctx, this.current);
			}
		}
	}
}
