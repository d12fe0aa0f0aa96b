/*
 * Bindable account state. On construction it loads the name stored under the xml/username
 * PlayerPrefs key (empty when none is stored) into the Username property, which the read-only
 * Username accessor returns.
 */
using UnityEngine;
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Session.Account
{
    internal class AccountSession : ViewModelBase
    {
        //账号;
        public static readonly BindableProperty SavedUsername;

        public AccountSession()
        {
            string username = PlayerPrefs.GetString("xml/username", "");
            SetValue(SavedUsername, username);
        }

        public string Username
        {
            get
            {
                return (string)GetValue(SavedUsername);
            }
        }

        static AccountSession()
        {
            SavedUsername = BindableProperty.Register("Username", typeof(string), typeof(AccountSession), new PropertyMetadata("", null));
        }
    }
}
