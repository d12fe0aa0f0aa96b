/*
 * Abstract model base whose subclasses must handle partner refresh and partner selection, each
 * given an effect context.
 */
using AbstractModels;
using Effects.Context;

namespace App.Ui.Base
{
	public abstract class PartnerEventHandlerBase : ModelBase
	{
		public abstract void OnPartnerRefresh(EffectContext context);

		public abstract void OnPartnerSelected(EffectContext context);
	}
}
