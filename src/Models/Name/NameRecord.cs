/*
 * ArmyEvent payload pairing a name string with a boolean flag.
 */
using ArmyEvents;

namespace Models.Name
{
    public class NameRecord : ArmyEvent
    {
        public string Name;
        public bool Flag;
    }
}
