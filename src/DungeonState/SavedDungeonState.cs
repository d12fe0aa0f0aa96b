/*
 * Holds the dungeon window's mode and its normal and elite page numbers, starting at Normal, page
 * 1.
 */
using GameDefinitions;

namespace DungeonState
{
	internal class SavedDungeonState
	{
		public GameConstants2.InstanceType Mode;
		public int ElitePage;
		public int NormalPage;
		public SavedDungeonState()
		{
			Mode = GameConstants2.InstanceType.Normal;
			ElitePage = 1;
			NormalPage = 1;
		}
	}
}
