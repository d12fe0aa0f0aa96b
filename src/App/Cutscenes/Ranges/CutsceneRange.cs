namespace App.Cutscenes.Ranges
{
    /// <summary>
    /// A cutscene played when the player enters an area of a scene: Label is the area's name,
    /// Description the cutscene's name, Start the scene id and End the scene phase.
    /// </summary>
    public class CutsceneRange
    {
        public string Label;
        public string Description;
        public int Start;
        public int End;
    }
}
