using AbstractModels;
namespace Models.StatBlock
{
	public class StatBlock2 : ModelBase
	{
		public int Primary;

		public int Secondary;

		public int Tertiary;

		public StatBlock2()
		{
		}

		// As the dungeon's progress (DungeonManager.GetProgress, filled by the dungeon settings
		// message): Tertiary is the furthest normal scene cleared, Primary the furthest elite
		// scene; 0 means none yet.
		public int NormalSceneId { get { return Tertiary; } }
		public int LastNormalSceneId { get { return Tertiary; } }
		public int LastNormalStageId { get { return Tertiary; } }
		public int EliteSceneId { get { return Primary; } }
		public int LastEliteSceneId { get { return Primary; } }
		public int LastEliteStageId { get { return Primary; } }
		// The furthest normal scene cleared, as the map lesson waits on it (any cleared scene id is at least 2).
		public int MaxMapId { get { return Tertiary; } }
	}
}
