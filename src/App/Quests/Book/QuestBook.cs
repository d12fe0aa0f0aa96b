/*
 * Stores the quest list and a depth value that QuestManager writes on each update; the list starts
 * empty, so entries can be added at once.
 */
using System;
using System.Collections.Generic;

namespace App.Quests.Book
{
    public class QuestBook : AbstractModels.ModelBase     
    {
        public System.Int32 Version;
        ///<summary>
        ///任务队列
        ///</summary>
        public System.Collections.Generic.List<global::App.Quests.Entries.QuestEntry>  Quests;

        public QuestBook()
        {
            Quests = new System.Collections.Generic.List<global::App.Quests.Entries.QuestEntry>();
        }
    }
}
