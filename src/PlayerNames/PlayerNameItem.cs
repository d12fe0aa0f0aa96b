/*
 * Wraps one player name as a bindable view model. The name is kept both in the bound PlayerName
 * property and in the plain Name field, and the line id is stored as PlayerId.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace PlayerNames
{
    class PlayerNameItem : ViewModelBase
    {
        public static BindableProperty PlayerNameProperty;
        public int PlayerId;
        public string Name;

        static PlayerNameItem()
        {
            PlayerNameProperty = BindableProperty.Register("PlayerName", typeof(string), typeof(PlayerNameItem), new PropertyMetadata(null));
        }

        public PlayerNameItem(string playerName, int lineId)
        {
            SetValue(PlayerNameProperty, playerName);
            PlayerId = lineId;
            Name = playerName;
        }
    }
}
