/*
 * One quest step, an item id and a count filled from server positions.
 */
using System;

namespace App.Quests.Requirements
{
    public class QuestRequirement : AbstractModels.ModelBase     
    {
        public System.Int32 RequiredItemId;
        public System.Int32 RequiredItemCount;
    }
}
