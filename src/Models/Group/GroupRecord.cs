/*
 * ArmyEvent payload with a BattleController and task handles; Tasks starts empty, not null.
 */
using System.Collections.Generic;
using TaskRuntime;
using ArmyEvents;
using Battle;

namespace Models.Group
{
    public class GroupRecord : ArmyEvent
    {
        public BattleController Controller;
        public List<TaskHandle> Tasks = new List<TaskHandle>();
        /// <summary>
        /// Battle is a second name that reads and writes Controller.
        /// </summary>
        public BattleController Battle { get { return Controller; } set { Controller = value; } }
    }
}
