/*
 * Tracks the player's passive skill ranks and levels and derives slot counts and bonuses from
 * them. UpdateSkills applies an invoice message to Skills, either replacing the list or merging by
 * rank. It then recomputes TotalSlots and FreeSlots from the main player's level. GetSpeedBonus
 * and GetEffectValue read the current Skills against the talent, attribute and effect tables.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Config.Items;
using Game.Effects;
using Game.Passives;
using Game.Ranks;
using GameDefinitions;
using ItemWrappers;
using Sales.Products;

namespace App.PassiveSkills
{
    public class PassiveSkillCalculator : AbstractModels.ModelBase
    {
		public List<Rank2> Skills;        //玩家有经验的经脉
		public int TotalSlots;                  //玩家经脉上限
		public int FreeSlots;

		public void UpdateSkills(InvoiceMessage message)
		{
			// Customer id 1 carries a full list, so Skills is replaced. Any other id merges: an
			// existing rank takes the new lv in place, and an unseen rank is appended.
			if (message.GetCustomerId() == 1)
			{
				Skills.Clear();
				foreach (var item in message.GetCharges())
				{
					Skills.Add(item);
				}
			}
			else
			{
				if (Skills.Count == 0)
				{
					for(int i=0;i<message.GetCharges().Count;i++)
					{
						Skills.Add(message.GetCharges()[i]);
					}
				}
				else
				{
					for (int i = 0; i < message.GetCharges().Count; i++)
					{
						int j = 0;
						for (j = 0; j < Skills.Count; j++)
						{
							if (message.GetCharges()[i].GetRank() == Skills[j].GetRank())
							{
								Skills[j].lv = message.GetCharges()[i].lv;
								break;
							}
						}
						// j reaches Skills.Count only when the inner loop found no matching rank.
						if (j >= Skills.Count)
						{
							Skills.Add(message.GetCharges()[i]);
						}
					}
				}	
			}
			RecalculateSlots();
		}
		private const int BaseLevel = 20;
		/// <summary>
		/// There is one slot per two levels above BaseLevel, plus one, minus the levels already
		/// spent. At level 35 with skills at lv 3 and 2, TotalSlots = 15/2 + 1 = 8 and FreeSlots =
		/// 3.
		/// </summary>
		private void RecalculateSlots()
		{
			int sum = 0;
			for(int i=0;i< Skills.Count;i++)
			{
				sum += Skills[i].lv;
			}
			TotalSlots = (GameGlobals.GetMainPlayer().GetActorInfo().Level - BaseLevel) / 2 + 1;
			FreeSlots = (GameGlobals.GetMainPlayer().GetActorInfo().Level - BaseLevel) / 2 + 1 - sum;
		}

		/// <summary>
		/// Sums the speed attribute values of skills whose talent entry has GetStat4() == 0 and
		/// whose attribute range equals the requested range; ranges other than Player and Partner
		/// give 0.
		/// </summary>
		public float GetSpeedBonus(GameConstants2.PassiveSkillRange range)
		{
			float bonus = 0f;
			switch (range)
			{
				case GameConstants2.PassiveSkillRange.Player:
					for (int i = 0; i < Skills.Count; i++)
					{
						if (GameGlobals.Instance().GetDataManager().GetTalentTable().GetItem(Skills[i].GetRank()).Value.GetStat4() == 0)
						{
							AttributeEntry temp = GameGlobals.Instance().GetDataManager().GetAttributeTable().GetAttribute(Skills[i].GetRank(), Skills[i].lv);
							if (temp.GetPassiveRange() == GameConstants2.PassiveSkillRange.Player && temp.type == GameConstants2.AttrType.EXTATTR_SPEED)
							{
								bonus += temp.value.ToFloat();
							}
						}
							
					}
					break;
				case GameConstants2.PassiveSkillRange.Partner:
					for (int i = 0; i < Skills.Count; i++)
					{
						if (GameGlobals.Instance().GetDataManager().GetTalentTable().GetItem(Skills[i].GetRank()).Value.GetStat4() == 0)
						{
							AttributeEntry temp = GameGlobals.Instance().GetDataManager().GetAttributeTable().GetAttribute(Skills[i].GetRank(), Skills[i].lv);
							if (temp.GetPassiveRange() == GameConstants2.PassiveSkillRange.Partner && temp.type == GameConstants2.AttrType.EXTATTR_SPEED)
							{
								bonus += temp.value.ToFloat();
							}
						}
					}
					break;
				default:
					break;
			}
			return bonus;
		}

		/// <summary>
		/// Takes the first talent of the player's class whose level-1 effect has this type. If the
		/// player owns that rank, it returns the effect value at the owned level; otherwise it
		/// returns 0.
		/// </summary>
		public float GetEffectValue(GameConstants2.EffectType effectType)
		{
			EffectRecord temp = FindClassEffect(effectType);
			if (temp != null)
			{
				Rank2 data = Skills.Find(_ => _.GetRank() == temp.id);
				if (data != null)
				{
					EffectRecord conf = GameGlobals.Instance().GetDataManager().GetEffectTable().GetEffect(data.GetRank(), data.lv);
					return conf.value.ToFloat();
				}
			}
			return 0;
		}

		private EffectRecord FindClassEffect(GameConstants2.EffectType effectType)
		{
			List<ItemRef<ItemConfig>> temp = GameGlobals.Instance().GetDataManager().GetTalentTable().GetItemsByClass(GameGlobals.GetMainPlayer().GetActorInfo().ClassId);		//获取玩家当前秘图的经脉
			for (int i = 0; i < temp.Count; i++)
			{
				EffectRecord effect = GameGlobals.Instance().GetDataManager().GetEffectTable().GetEffect(temp[i].Value.id, 1);
				if (effect != null)
				{
					if(effect.type == effectType)
					{
						return effect;
					}
				}
			}
			return null;
		}
		public PassiveSkillCalculator()
		{
			Skills = new List<Rank2>();
		}
    }
}
