namespace App.Ui.InputEvents
{
    /// <summary>
    /// A handler of TextInput's Submit and Change events; it gets the input and its text.
    /// </summary>
    public delegate void TextInputHandler(App.Ui.Inputs.TextInput input, string text);
}
