/*
 * ArmyEvent payload carrying a TextCollection, null until assigned.
 */
using ArmyEvents;
using Text;

namespace Models.Badge
{
    public class BadgeRecord : ArmyEvent
    {
        public TextCollection Texts;
    }
}
