/*
 * Holds one mount's data from the Animal table together with its stage, tier and slot. On request
 * it builds a list of the mount's skills from the AnimalSkill group for its id. LoadUniqueSkills
 * must be called before UniqueSkills holds anything.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.Mounts
{
    public class MountPanel
    {
        public ItemWrappers.ItemRef<App.Net.Items.ItemInfo> MountData;
        public List<ItemWrappers.ItemRef<Game.Protocol.Items.UpgradeRecord>> UniqueSkills;
        public int Stage;
        public int MountId;
        public int Tier;
        public int Slot;
        public MountPanel(int mountId, int stage, int tier, int slot)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            UniqueSkills = new List<ItemWrappers.ItemRef<Game.Protocol.Items.UpgradeRecord>>();
            this.MountId = mountId;
            this.MountData = App.GameGlobals.GetInstance().GetDataManager().Animal().GetItem(mountId);
            this.Stage = stage;
            this.Tier = tier;
            this.Slot = slot;
            return;
        }
        public void LoadUniqueSkills()
        {
            // Clearing first makes repeated calls rebuild the list rather than append to it.
            UniqueSkills.Clear();
            List<ItemWrappers.ItemRef<Game.Protocol.Items.UpgradeRecord>> skills = App.GameGlobals.GetInstance().GetDataManager().AnimalSkill().GetGroup(this.MountId);
            List<int> seenCosts = new List<int>();
            bool found = false;
            // Keeps the first skill for each cost, in group order. Costs 7, 9, 7 and 4 keep the
            // entries with 7, 9 and 4 and drop the second 7.
            for (int i = 0; i < skills.Count; i = i + 1)
            {
                foreach (int cost in seenCosts)
                {
                    if (cost == skills[i].Value.GetCost())
                    {
                        found = true;
                        break;
                    }
                }
                if(found == true)
                {
                    // The flag is reset before continuing so that the next skill starts unmatched.
                    found = false;
                    continue;
                }
                else
                {
                    seenCosts.Add(skills[i].Value.GetCost());
                    UniqueSkills.Add(skills[i]);
                }
            }
            return;
        }
        public App.Net.Items.ItemInfo CurrentMount()
        {
            return MountData.Value;
        }
    }
}
