/*
 * Wraps card data and derives a skill's cost and slot from it. Stamina decides both whether the
 * skill is free and which slot it takes.
 */
namespace Game.Battle.Skills
{
	public class SkillState : App.Holders.Holder<Game.Cards.CardData>
	{
		public SkillState(Game.Cards.CardData card) : base(card)
		{
		}
		
		public int GetSkillCost(int level)
		{
			// Level 0 or below uses the card's energy value; any positive level uses its drain
			// value.
			if (level <= 0)
			{
				return this.GetValue().energy;
			}
			
			return this.GetValue().GetDrain();
		}
		
		public int GetCostValue()
		{
			return this.GetValue().GetStamina();
		}
		
		public bool IsFree()
		{
			return this.GetValue().GetStamina() == 0;
		}
		
		public bool IsHealHpSkill()
		{
			return this.GetValue().GetSkillType() == GameDefinitions.GameConstants2.SkillType.Heal && this.GetValue().GetSkillRule() == GameDefinitions.GameConstants2.SkillRule.Hp;
		}
		
		public int GetSkillSlot()
		{
			// A nonzero stamina gives slot 1 and a free skill gives slot 2, so slot 2 matches
			// IsFree.
			return (this.GetValue().GetStamina() != 0) ? 1 : 2;
		}
	}
}
