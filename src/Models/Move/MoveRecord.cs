/*
 * ArmyEvent payload with a Vector3 position, integer removeType and forceQuit flag.
 */
using ArmyEvents;

using UnityEngine;

namespace Models.Move
{
    public class MoveRecord : ArmyEvent
    {
        public Vector3 position;

        public int removeType;

        public bool forceQuit;

    }
}
