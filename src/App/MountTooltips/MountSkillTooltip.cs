/*
 * Builds one line of mount skill text for a rider of a given level. The record's cost picks the
 * source: a cost of 40000 or more means a passive skill from the AnimalPassiveSkill table, and
 * anything lower means a skill card from the Skill table. In both cases the level label is
 * followed by a green color code when the required level is at most RiderLevel and by red
 * otherwise. The text that follows takes that color.
 */
using ItemWrappers;

namespace App.MountTooltips
{
    public class MountSkillTooltip
    {
        public int RiderLevel;
        public MountSkillTooltip(int riderLevel)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            RiderLevel = riderLevel;
            return;
        }
        public string BuildSkillText(ItemRef<Game.Protocol.Items.UpgradeRecord> SkillData)
        {
            Game.Protocol.Items.UpgradeRecord record = SkillData.Value;
            // This default header uses the record's own level and serves the card branch; the
            // passive branch rebuilds it with the passive's level.
            string header = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-level") + SkillData.Value.Level + "：";
            if (record.GetCost() >= 40000)
            {
                ItemRef<Game.Protocol.Skills.PassiveSkill> passive = App.GameGlobals.GetInstance().GetDataManager().AnimalPassiveSkill().GetItem(record.GetCost());
                if (passive.Value.Level <= RiderLevel)
                {
                    header = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-level") + passive.Value.Level + "：" + App.Text2.ColorPalette.GreenColor;
                }
                else
                {
                    header = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("zuoqi-level") + passive.Value.Level + "：" + App.Text2.ColorPalette.RedColor;
                }
                // The attribute kind's enum name is used directly as the translation key.
                string attrName = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(passive.Value.GetAttrKind().ToString(), false);
                int extraLevels = RiderLevel - passive.Value.Level;
                if (RiderLevel < passive.Value.Level)
                {
                    extraLevels = 0;
                }
                // The value grows by the max value for each level above the requirement, with
                // negative level differences counted as zero. With min 10, max 2 and requirement
                // 5, rider level 8 gives 10 + 2*3 = 16, and rider level 4 gives 10.
                int value = passive.Value.GetMinValue() + passive.Value.GetMaxValue() * extraLevels;
                string valueText = value.ToString();
                return header + attrName + "+" + valueText;
            }
            else
            {
                if (SkillData.Value.Level <= RiderLevel)
                {
                    header = header + App.Text2.ColorPalette.GreenColor;
                }
                else
                {
                    header = header + App.Text2.ColorPalette.RedColor;
                }
                ItemRef<Game.Cards.CardData> card = App.GameGlobals.GetInstance().GetDataManager().Skill().GetItem(record.GetCost());
                string name = card.Value.name;
                string template = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("shenshou-jineng", false);
                // The localized template's skill placeholder is filled with the card name.
                string skillText = global::Localization.LocaleHelper.FormatPlaceholders(template, new string[]
                {
                "skill",
                name
                });
                return header + skillText;
            }
        }
    }
}
