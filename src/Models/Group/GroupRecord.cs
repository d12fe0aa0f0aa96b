using System.Collections.Generic;
using alt;
using ArmyEvents;
using Battle;

namespace Models.Group
{
    /// <summary>
    /// Task list starts empty, not null, so handlers can add to it at once.
    /// </summary>
    public class GroupRecord : ArmyEvent
    {
        public BattleController Controller;
        public List<TaskHandle> Tasks = new List<TaskHandle>();

        // Callers name the fields by their obfuscated names (abej, abek, in declaration order)
        // and Controller Battle as well.
        public BattleController abej { get { return Controller; } set { Controller = value; } }
        public List<TaskHandle> abek { get { return Tasks; } }
        public BattleController Battle { get { return Controller; } set { Controller = value; } }
    }
}
