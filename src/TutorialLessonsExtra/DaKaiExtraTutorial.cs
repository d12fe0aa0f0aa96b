/*
 * Reuses every step of XinShouTutorial unchanged under its own lesson name and lesson type.
 */
using App.Attributes;
using GameDefinitions;

namespace TutorialLessonsExtra
{
	[Name("Lesson_DAKAIXINSHOULIBAO2")]
	class DaKaiExtraTutorial : TutorialLessons.XinShouTutorial
	{
		public override GameConstants2.LessonType GetLessonType()
		{
			return GameConstants2.LessonType.LESSON_DAKAIXINSHOULIBAO2;
		}
	}
}
