using bc;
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
	}
}
