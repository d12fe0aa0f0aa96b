namespace App.Cutscenes.Options
{
    /// <summary>
    /// A cutscene played before or after one battle of a scene: Tag is the cutscene's name,
    /// Priority the scene id and Level the battle id.
    /// </summary>
    public class CutsceneOption
    {
        public string Tag;
        public int Priority;
        public int Level;
    }
}
