/*
 * Sound settings window: its constructor binds a new SoundSettingsViewModel, and the Close button
 * handler releases the window.
 */
namespace App.Sound2
{
    using App.Attributes;
    using global::Ui;
    using App.Sound.Models;

    [Name("UI_SetSound")]
    internal class SoundSettingsView : BaseWindow
    {
        public static void Dummy()
        {
        }

        public SoundSettingsView()
        {
            this.DataContext = new SoundSettingsViewModel();
        }

        private void Close(global::Controls.StateButton btn)
        {
            Release();
        }
        
    }
}
