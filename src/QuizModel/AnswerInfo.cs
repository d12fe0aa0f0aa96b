/*
 * Holds one answer record; the constructor sets the answer, explore and question ids in that
 * parameter order.
 */
using UnityEngine;
using AbstractModels;

namespace QuizModel
{
    public class AnswerInfo : ModelBase
    {
        public int AnswerId;
        public int ExploreId;
        public int QuestionId;

        public AnswerInfo(int answerId, int exploreId, int questionId)
            : base()
        {
            this.AnswerId = answerId;
            this.ExploreId = exploreId;
            this.QuestionId = questionId;
        }
    }
}
