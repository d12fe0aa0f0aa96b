namespace App.Widgets.Radio
{
    /// <summary>Handler of a radio button's Click event: the button clicked.</summary>
    public delegate void RadioButtonClickHandler(App.Widgets.Radio.RadioButton sender);
}
