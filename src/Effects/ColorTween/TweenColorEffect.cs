/*
 * Fades the colour of every UIWidget under the context's target from one colour to another. The
 * constructor precomputes the per-channel change, and OnPartnerRefresh snaps the widgets to the
 * start colour. Each OnPartnerSelected call first counts the delay down by Time.deltaTime. After
 * that it advances the elapsed time and eases all four channels from the start value by that
 * change.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using App.Easing2;
using App.Easing;

namespace Effects.ColorTween
{
	public class TweenColorEffect : PartnerEventHandlerBase
	{
		private EasingFunction easing;
		private Color from;
		private Color to;
		private Color delta;
		private float duration;
		private float delay;
		private Color current;
		private float elapsed;

		public TweenColorEffect(Color c0, Color c1, float t, float delay, x.Game.EasingType easingtype)
		{
			this.from = c0;
			this.to = c1;
			this.delta.r = this.to.r - this.from.r;
			this.delta.g = this.to.g - this.from.g;
			this.delta.b = this.to.b - this.from.b;
			this.delta.a = this.to.a - this.from.a;
			this.duration = t;
			this.delay = delay;
			this.elapsed = 0f;
			this.easing = EasingLookup.GetEasingFunction(easingtype);
		}

		private void SetColor(EffectContext ctx, Color c)
		{
			UIWidget[] componentsInChildren = ctx.target.GetComponentsInChildren<UIWidget>();
			Color color;
			foreach (UIWidget uiwidget in componentsInChildren)
			{
				color = uiwidget.color;
				// A negative channel in c leaves that channel of the widget's own colour as it is,
				// while the other channels are overwritten.
				if (c.r >= 0f)
				{
					color.r = c.r;
				}
				if (c.g >= 0f)
				{
					color.g = c.g;
				}
				if (c.b >= 0f)
				{
					color.b = c.b;
				}
				if (c.a >= 0f)
				{
					color.a = c.a;
				}
				uiwidget.color = color;
			}
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.current = this.from;
			this.SetColor(ctx, this.from);
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
				return;
			}
			// Elapsed is clamped to duration, so the last step passes exactly duration to the
			// easing. Because the test is <=, the branch keeps running after that and re-applies
			// the end colour on each call.
			if (this.elapsed <= this.duration)
			{
				this.elapsed += Time.deltaTime;
				this.elapsed = Mathf.Min(this.elapsed, this.duration);
				this.current.r = this.easing(this.elapsed, this.from.r, this.delta.r, this.duration);
				this.current.g = this.easing(this.elapsed, this.from.g, this.delta.g, this.duration);
				this.current.b = this.easing(this.elapsed, this.from.b, this.delta.b, this.duration);
				this.current.a = this.easing(this.elapsed, this.from.a, this.delta.a, this.duration);
				this.SetColor(ctx, this.current);
			}
		}
	}
}
