using System.Collections.Generic;

namespace App.Data
{
    /// <summary>
    /// A buff a battle side carries into the fight: the buff (Index), the link count it applies
    /// under (Count) and whom it applies to (TargetIds: first 2 everyone, 1 players, else ids).
    /// </summary>
    public class Slot2
    {
        public int Index;
        public int Count;
        public List<int> TargetIds = new List<int>();
    }
}
