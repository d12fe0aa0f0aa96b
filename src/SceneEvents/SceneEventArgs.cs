/*
 * Event payload carrying the terrain info whose map cell OnSceneEvent reads.
 */
using ArmyEvents;
using Protocol.Terrain;

namespace SceneEvents
{
    public class SceneEventArgs : ArmyEvent
    {
		public TerrainInfo SceneInstance;

	}
}
