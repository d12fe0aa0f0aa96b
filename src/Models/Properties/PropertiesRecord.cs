using System.Collections.Generic;
using ArmyEvents;

namespace Models.Properties
{
    public class PropertiesRecord : ArmyEvent
    {
        public int Id;
        /// <summary>
        /// Starts empty, not null, so handlers can read it at once.
        /// </summary>
        public Dictionary<string, string> Properties = new Dictionary<string, string>();
    }
}
