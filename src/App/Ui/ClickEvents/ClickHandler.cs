namespace App.Ui.ClickEvents
{
    /// <summary>
    /// A handler of HyperLinkLabel's Click event; it gets the clicked label.
    /// </summary>
    public delegate void ClickHandler(App.Ui.HyperLinks.HyperLinkLabel label);
}
