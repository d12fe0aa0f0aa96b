/*
 * Answers list queries over LessonUnlock entries: entries with a nonzero required level, those of
 * one FunctionUnlockType, and those matching a quest id and QuestStateEnum by two different pairs
 * of fields. Each query builds a small filter object that holds its criteria and a new result
 * list, walks the table with the base ForEachWhile, and returns that list. Results are ItemRef
 * wrappers, not bare records, in walk order.
 */
using System;
using System.Collections.Generic;
using App.DataTables;
using App.Lessons;
using GameDefinitions;
using ItemWrappers;
using x.Game;

namespace App.Tables.Quests
{
    public class QuestTable : DataTable<LessonUnlock>
    {
        protected override ItemRef<LessonUnlock> CreateDataItem(LessonUnlock refItem)
        {
            return new ItemRef<LessonUnlock>(refItem);
        }

        public List<ItemRef<LessonUnlock>> GetAllQuests()
        {
            QuestTable.AllQuestFilter filter = new QuestTable.AllQuestFilter();
            filter.Results = new List<ItemRef<LessonUnlock>>();
            // No Accept ever returns false, whether or not the entry matched, so the walk is never
            // asked to stop and the result gathers all matches.
            base.ForEachWhile(new Func<int, ItemRef<LessonUnlock>, bool>(filter.Accept));
            return filter.Results;
        }

        public List<ItemRef<LessonUnlock>> GetByUnlockType(GameConstants2.FunctionUnlockType unlockType)
        {
            QuestTable.UnlockTypeFilter filter = new QuestTable.UnlockTypeFilter();
            filter.locktype = unlockType;
            filter.list = new List<ItemRef<LessonUnlock>>();
            base.ForEachWhile(new Func<int, ItemRef<LessonUnlock>, bool>(filter.Accept));
            return filter.list;
        }

        /// <summary>
        /// Matches an entry when GetRequiredStars equals questId and GetRequiredScore equals the
        /// state's integer value; for questId 4 and a state whose value is 2, only entries holding
        /// 4 and 2 in those fields come back.
        /// </summary>
        public List<ItemRef<LessonUnlock>> GetByQuestState(int questId, QuestStateEnum questState)
        {
            QuestTable.QuestStateFilter filter = new QuestTable.QuestStateFilter();
            filter.questId = questId;
            filter.st = questState;
            filter.list = new List<ItemRef<LessonUnlock>>();
            base.ForEachWhile(new Func<int, ItemRef<LessonUnlock>, bool>(filter.Accept));
            return filter.list;
        }

        /// <summary>
        /// Same shape as GetByQuestState, but compares GetRequiredGold with questId and
        /// GetRequiredGems with the state's integer value.
        /// </summary>
        public List<ItemRef<LessonUnlock>> GetByQuestProgress(int questId, QuestStateEnum questState)
        {
            QuestTable.QuestProgressFilter filter = new QuestTable.QuestProgressFilter();
            filter.questId = questId;
            filter.st = questState;
            filter.list = new List<ItemRef<LessonUnlock>>();
            base.ForEachWhile(new Func<int, ItemRef<LessonUnlock>, bool>(filter.Accept));
            return filter.list;
        }

        /// <summary>
        /// Keeps entries whose GetRequiredLevel is anything but 0, so an entry with level 0 is left
        /// out of GetAllQuests.
        /// </summary>
        private sealed class AllQuestFilter
        {
            public List<ItemRef<LessonUnlock>> Results;

            public bool Accept(int id, ItemRef<LessonUnlock> itm)
            {
                if (itm.Value.GetRequiredLevel() != 0)
                {
                    Results.Add(itm);
                }
                return true;
            }
        }

        private sealed class UnlockTypeFilter
        {
            public List<ItemRef<LessonUnlock>> list;

            public GameConstants2.FunctionUnlockType locktype;

            public bool Accept(int id, ItemRef<LessonUnlock> itm)
            {
                if (itm.Value.GetFunctionUnlockType() == locktype)
                {
                    list.Add(itm);
                }
                return true;
            }
        }

        private sealed class QuestStateFilter
        {
            public List<ItemRef<LessonUnlock>> list;

            public int questId;

            public QuestStateEnum st;

            public bool Accept(int id, ItemRef<LessonUnlock> itm)
            {
                if (itm.Value.GetRequiredStars() == questId && itm.Value.GetRequiredScore() == (int)st)
                {
                    list.Add(itm);
                }
                return true;
            }
        }

        private sealed class QuestProgressFilter
        {
            public List<ItemRef<LessonUnlock>> list;

            public int questId;

            public QuestStateEnum st;

            public bool Accept(int id, ItemRef<LessonUnlock> itm)
            {
                if (itm.Value.GetRequiredGold() == questId && itm.Value.GetRequiredGems() == (int)st)
                {
                    list.Add(itm);
                }
                return true;
            }
        }
    }
}
