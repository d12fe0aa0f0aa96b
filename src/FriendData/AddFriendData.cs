/*
 * Holds the friend-request message. Each change of the bound Message property is copied, as a
 * string, into the public message field, which AddFriend reads when sending.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace FriendData
{
    class AddFriendData : ViewModelBase
    {
        public static BindableProperty MessageProperty;

        public string message;

        protected override void OnPropertyChanged(BindableProperty dp,object oldValue,object newValue)
        {
            base.OnPropertyChanged(dp,oldValue,newValue);
            if(dp == MessageProperty)
            {
                message = newValue.ToString();
            }
        }

        static AddFriendData()
        {
            MessageProperty = BindableProperty.Register("Message", typeof(string), typeof(AddFriendData), new PropertyMetadata(""));
        }
    }
}
