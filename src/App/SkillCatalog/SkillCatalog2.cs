/*
 * Wraps each CardData record in a SkillDataRecord, translates its name and description, and stores
 * it through the base id lookup.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.SkillCatalog
{
    public class SkillCatalog2 : App.DataTables.DataTable<Game.Cards.CardData>
    {
        private Dictionary<int, App.SkillPrefabs.SkillDataRecord> skillsById;
        protected override ItemRef<Game.Cards.CardData> CreateDataItem(Game.Cards.CardData item)
        {
            // Creating the subclass here is what lets GetSkill cast the stored wrapper back to
            // SkillDataRecord.
            ItemRef<Game.Cards.CardData> dataItem = new App.SkillPrefabs.SkillDataRecord(item);
            dataItem.Value.name = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            dataItem.Value.des = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.des, false);
            return dataItem;
        }
        public App.SkillPrefabs.SkillDataRecord GetSkill(int id)
        {
            // Gives null for an unknown id, because GetItem returns null and the as-cast passes it
            // through.
            return ((object)GetItem(id)) as App.SkillPrefabs.SkillDataRecord;
        }
        public SkillCatalog2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            skillsById = new Dictionary<int, App.SkillPrefabs.SkillDataRecord>();
            return;
        }
    }
}
