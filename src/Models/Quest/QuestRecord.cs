/*
 * ArmyEvent payload carrying a Manifest2 in its Manifest field.
 */
using App.Manifests;
using ArmyEvents;

namespace Models.Quest
{
    public class QuestRecord : ArmyEvent
    {
        public Manifest2 Manifest;
    }
}
