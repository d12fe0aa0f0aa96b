/*
 * Records quiz progress from two incoming messages: an answer packed into a color's channels, and
 * an explore result packed into a transform's components.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Colors;
using App.Transforms;
using AbstractModels;
using Logging;
using QuizModel;

namespace Quiz {
    public class QuestionLog: ModelBase {
        public AnswerInfo CurrentAnswer;
        public List<int> AnswerIds;
        public int QuestionIndex;

        public QuestionLog()
            : base()
        {
            AnswerIds = new List<int>();
        }

        public void RecordAnswer(ColorRgba message)
        {
            // Alpha gives the answer id, blue the explore id and green the question id; a green of
            // -1 is stored as 1, so (alpha 5, blue 2, green -1) gives AnswerInfo(5, 2, 1).
            if(message.GetGreen()== -1)
            {
                CurrentAnswer = new AnswerInfo(message.GetAlpha(), message.GetBlue(), 1);
            }
            else
            {
                CurrentAnswer = new AnswerInfo(message.GetAlpha(), message.GetBlue(), message.GetGreen());
            }
            DebugLog.LogError("info.answerId,info.exploreId,info.questionId  " + message.GetAlpha()+ "    " + message.GetBlue() +"   "+  message.GetGreen());
        }
        public void RecordExploreResult(Transform3D message)
        {
            // Clearing first leaves AnswerIds holding exactly Y, Z and pitch, with roll kept as
            // the question index.
            this.AnswerIds.Clear();
            this.AnswerIds.Add(message.GetY());
            this.AnswerIds.Add(message.GetZ());
            this.AnswerIds.Add(message.GetPitch());
            this.QuestionIndex = message.GetRoll();
        }
    }
}
