namespace App.Ui.InputValidation
{
    /// <summary>
    /// A handler of TextInput's Validate event: given the text so far, where the character goes
    /// and the character typed, it returns the character to accept (0 refuses it, as NGUI's
    /// input validators do).
    /// </summary>
    public delegate char ValidateHandler(App.Ui.Inputs.TextInput input, string text, int charIndex, char addedChar);
}
