/*
 * Keeps a name label on an actor. On first use it creates a label under the target at the settings
 * offset. It then writes the actor's name with a colour prefix and, on a second yellow line, a
 * title in angle brackets. For other actors the text is written once and cached in settings.Label.
 * For the main player the title comes from the local player's profile, and the text is rewritten
 * only when it changes.
 */
using Actor;
using App;
using App.Text2;
using App.Ui.Base;
using Effects.Context;
using UiFactories;
using UnityEngine;
using Wire.Profile2;
using x.Game;

namespace Effects.NameLabel
{
	internal class NameLabelEffect : PartnerEventHandlerBase
	{
		private ActorController m_common;

		public NameLabelEffect(ActorController com)
		{
			this.m_common = com;
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (this.m_common == null)
			{
				return;
			}
			if (ctx.label == null)
			{
				UILabel uilabel = WidgetFactory.CreateLabel("txt", "font-normal", ctx.target);
				uilabel.transform.localPosition = ctx.settings.Offset;
				ctx.label = uilabel;
			}
			if (this.m_common.GetActorInfo().Uid != GameGlobals.GetMainPlayer().GetActorInfo().Uid)
			{
				// A non-empty settings.Label means this actor's text was already written, so later
				// calls return here.
				if (!string.IsNullOrEmpty(ctx.settings.Label))
				{
					return;
				}
				string str = "";
				// NPCs show orange; attackers with a zero Role value show purple; others get no
				// colour prefix.
				if (this.m_common.GetActorType() == ActorType.NPC)
				{
					str = ColorPalette.OrangeColor;
				}
				else if (this.m_common.GetBattleData() != null && this.m_common.GetBattleData().Unit.Role == 0 && this.m_common.GetBattleData().Unit.Side == BattleField.Side.Attacker)
				{
					str = ColorPalette.PurpleColor;
				}
				string str2 = "";
				if (!string.IsNullOrEmpty(this.m_common.GetActorInfo().Title))
				{
					str2 = "\n" + ColorPalette.YellowColor + "<" + this.m_common.GetActorInfo().Title + ">";
				}
				ctx.label.text = str + this.m_common.GetActorInfo().Name + str2;
				// The stored copy leaves out the colour prefix, which is the same form the
				// main-player branch compares against.
				ctx.settings.Label = this.m_common.GetActorInfo().Name + str2;
				return;
			}
			string result = "";
			if (this.m_common.GetActorType() == ActorType.NPC)
			{
				result = ColorPalette.OrangeColor;
			}
			else if (this.m_common.GetBattleData() != null && this.m_common.GetBattleData().Unit.Role == 0 && this.m_common.GetBattleData().Unit.Side == BattleField.Side.Attacker)
			{
				result = ColorPalette.PurpleColor;
			}
			string str3 = "";
			ProfileRecord profile = GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetArmyInfo();
			if (profile != null && profile.GetLevel() > 0)
			{
				str3 = "\n" + ColorPalette.YellowColor + "<" + profile.GetLabel() + ">";
			}
			string str4 = this.m_common.GetActorInfo().Name + str3;
			// The comparison leaves out the colour prefix, so an unchanged name and title skip
			// reassigning the label text.
			if (str4 != ctx.settings.Label)
			{
				ctx.label.text = result + this.m_common.GetActorInfo().Name + str3;
				ctx.settings.Label = this.m_common.GetActorInfo().Name + str3;
			}
		}
	}
}
