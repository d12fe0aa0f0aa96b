/*
 * Plain data pairing a question event type with an int choice.
 */
using AbstractModels;
using x.Game;

namespace Models.QuestionEventData
{
	public class QuestionEventData2 : ModelBase
	{
		public QuestionEventType EventType;

		public int Choice;

		public QuestionEventData2()
		{
		}
	}
}
