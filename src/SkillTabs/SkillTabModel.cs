/*
 * Holds one skill tab kind taken from SkillPanel2.TabType.
 */
namespace SkillTabs
{
	public class SkillTabModel
	{
		public SkillPanels.SkillPanel2.TabType TabKind;
	}
}
