using ArmyEvents;

using UnityEngine;

namespace Models.Move
{
    /// <summary>
    /// Event payload for a move: where to go, how to remove, and whether to force quit.
    /// </summary>
    public class MoveRecord : ArmyEvent
    {
        public Vector3 position;

        public int removeType;

        public bool forceQuit;

        // The input controller fills the fields under these names (same order and types: the
        // pointer position, the button, and whether the click repeats while held).
        public Vector3 Position { get { return position; } set { position = value; } }
        public int Button { get { return removeType; } set { removeType = value; } }
        public bool bIsContinue { get { return forceQuit; } set { forceQuit = value; } }

    }
}
