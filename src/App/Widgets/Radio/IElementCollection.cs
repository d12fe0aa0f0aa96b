using App.Widgets.Radio;

namespace App.Widgets.Radio
{
    /// <summary>
    /// Holds the radio buttons below it (a window, a radio button group): a button adds itself
    /// when shown, and checking one unchecks the others of its group.
    /// </summary>
    public interface IElementCollection
    {
        void Add(RadioButton radioButton);
        void Remove(RadioButton radioButton);
        void Check(RadioButton radioButton);
    }
}
