/*
 * Shared state passed to each effect call: the object effects move, tint or label, the anchor it
 * follows, a lazily created label and an opacity value.
 */
using AbstractModels;
using App.Ui.Base;
using App.Ui.Models;
using UnityEngine;

namespace Effects.Context
{
	public class EffectContext : ModelBase
	{
		public const int DepthBase = 2000;

		public const int DepthTop = 3000;

		public ModelViewData settings;

		public PartnerEventHandlerBase effect;

		public GameObject target;

		public GameObject anchor;

		public UILabel label;

		public float opacity;

		public EffectContext()
		{
		}
	}
}
