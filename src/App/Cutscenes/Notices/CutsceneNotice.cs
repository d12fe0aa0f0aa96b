namespace App.Cutscenes.Notices
{
    /// <summary>
    /// A cutscene played when a quest is finished: Message is the cutscene's name and Code the
    /// quest id.
    /// </summary>
    public class CutsceneNotice
    {
        public string Message;
        public int Code;
    }
}
