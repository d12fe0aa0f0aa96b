/*
 * ArmyEvent payload with an integer Id and a string dictionary that starts empty.
 */
using System.Collections.Generic;
using ArmyEvents;

namespace Models.Properties
{
    public class PropertiesRecord : ArmyEvent
    {
        public int Id;
        public Dictionary<string, string> Properties = new Dictionary<string, string>();
        /// <summary>
        /// NoticeType and Params read and write Id and Properties; setting Params replaces the
        /// dictionary object itself.
        /// </summary>
        public int NoticeType { get { return Id; } set { Id = value; } }
        public Dictionary<string, string> Params { get { return Properties; } set { Properties = value; } }
    }
}
