/*
 * Wraps another effect and holds back its updates until a delay, counted down by Time.deltaTime
 * after each refresh, has run out. With postpone set and a positive delay, the inner refresh is
 * also deferred until then.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;

namespace Effects.Delay
{
	public class DelayEffect : PartnerEventHandlerBase
	{
		private PartnerEventHandlerBase inner;
		private float delay;
		private float remaining;
		private bool postpone;

		public DelayEffect(PartnerEventHandlerBase scp, float seconds, bool bpostp)
		{
			this.inner = scp;
			this.delay = seconds;
			this.postpone = bpostp;
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			if (!this.postpone || this.delay <= 0f)
			{
				this.inner.OnPartnerRefresh(ctx);
			}
			this.remaining = this.delay;
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.remaining > 0f)
			{
				this.remaining -= Time.deltaTime;
				// Example: with a delay of 0.3 and steps of 0.2, the first call leaves 0.1 and the
				// second leaves -0.1 and refreshes the inner effect. The third call forwards the
				// update.
				if (this.postpone && this.remaining < 0f)
				{
					this.inner.OnPartnerRefresh(ctx);
				}
			}
			else
			{
				this.inner.OnPartnerSelected(ctx);
			}
		}
	}
}
