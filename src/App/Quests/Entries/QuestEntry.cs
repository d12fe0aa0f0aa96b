/*
 * Models one quest as QuestManager tracks it: its server state, the two NPC target ids read from
 * its mission record, its step requirements and a priority rank. ActiveTargetId uses the state to
 * pick which of the two NPCs the quest currently points at.
 */
using System;
using System.Collections.Generic;

namespace App.Quests.Entries
{
    public class QuestEntry : AbstractModels.ModelBase     
    {
        ///<summary>
        ///任务id
        ///</summary>
        public System.Int32 QuestId;
        ///<summary>
        ///对白活动ActionID
        ///</summary>
        public System.Int32 AcceptTargetId;
        ///<summary>
        ///进行中活动ActionID
        ///</summary>
        public System.Int32 CompleteTargetId;
        ///<summary>
        ///活动记录
        ///</summary>
        public System.Collections.Generic.List<global::App.Quests.Requirements.QuestRequirement>  Steps;
        ///<summary>
        ///任务状态
        ///</summary>
        public x.Game.QuestStateEnum State;
        ///<summary>
        ///任务类型
        ///</summary>
        public x.Game.QuestType Type;
        ///<summary>
        ///任务道具相关
        ///</summary>
        public global::ItemWrappers.ItemRef<global::App.Missions.MissionRecord>  Config;
        /// <summary>
        /// Rank set by QuestManager.AssignPriority, from 1 to 8. Lower values come first when the
        /// book is sorted by priority.
        /// </summary>
        public System.Int32 Priority;
        public System.Boolean IsHighLevel;
        /// <summary>
        /// CAN_ACCEPT and ACCEPT point at AcceptTargetId. CAN_COMPLETE, DONE and any other state
        /// point at CompleteTargetId.
        /// </summary>
        public int ActiveTargetId()
        {
            if ((this)  .State == x.Game.QuestStateEnum.CAN_ACCEPT || (this)  .State == x.Game.QuestStateEnum.ACCEPT)
            {
                return (this)  .AcceptTargetId;
            }
            return (this)  .CompleteTargetId;
        }

        public QuestEntry()
        {
            Steps = new System.Collections.Generic.List<global::App.Quests.Requirements.QuestRequirement>();
        }
    }
}
