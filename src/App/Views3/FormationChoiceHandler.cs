namespace App.Views3
{
    /// <summary>
    /// A handler of FormationView's Choice event: the partner in the clicked slot, the slot
    /// number and its position type.
    /// </summary>
    public delegate void FormationChoiceHandler(int roleId, int pos, int posType);
}
