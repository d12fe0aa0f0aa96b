/*
 * Groups effects and forwards each refresh and each update to the grouped effects in the order
 * they were added. They therefore run side by side rather than one after another. When two of them
 * write the same property, the later one's value is what stays on the object.
 */
using System.Collections.Generic;
using App.Ui.Base;
using Effects.Context;

namespace Effects.Sequence
{
	public class SequenceEffect : PartnerEventHandlerBase
	{
		private List<PartnerEventHandlerBase> effects;

		public SequenceEffect()
		{
			this.effects = new List<PartnerEventHandlerBase>();
		}

		public SequenceEffect(params PartnerEventHandlerBase[] lst)
		{
			this.effects = new List<PartnerEventHandlerBase>();
			this.effects.AddRange(lst);
		}

		public void AddEffects(params PartnerEventHandlerBase[] eff)
		{
			this.effects.AddRange(eff);
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			foreach (PartnerEventHandlerBase effect in this.effects)
			{
				effect.OnPartnerRefresh(ctx);
			}
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			foreach (PartnerEventHandlerBase effect in this.effects)
			{
				effect.OnPartnerSelected(ctx);
			}
		}
	}
}
