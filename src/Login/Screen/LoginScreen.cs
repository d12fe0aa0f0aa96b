/*
 * Login window bound to an AccountSession that holds the last saved user name. The Login button
 * stores that name as the uid in a fresh platform session payload and opens the chooser through
 * the GUI manager; the result then arrives as a NetLoginReturn event. When the event's major
 * version equals either of two game constants, the name is saved to PlayerPrefs and the window is
 * released; other values leave it open. OnDestroy removes the subscription.
 */
using UnityEngine;
using App;
using App.Attributes;
using App.Events;
using ArmyEvents;
using Jobs;
using Logging;
using Messages;
using Session.Account;
using Ui;
using global::Controls;

namespace Login.Screen
{
    [Name("UI_Login")]
    internal class LoginScreen : BaseWindow
    {
        private AccountSession session;
        private EventSubscription message;

        public LoginScreen()
        {
            session = new AccountSession();
            DataContext = session;

            message = EventBus.Subscribe(MessageKeys.NetLoginReturn);
            message.Handler = OnMessage;
        }

        void Login(StateButton btn)
        {
            // Login only asks the GUI manager to act; the outcome comes back as a NetLoginReturn
            // event. The typed account name is the session's uid (the server list and the login carry it).
            GameGlobals.GetInstance().GetPlatformManager().Session.Payload = new App.Yaml.Mappings.YamlMapping();
            GameGlobals.GetInstance().GetPlatformManager().Session.Payload.AddScalar("uid", session.Username);
            GameGlobals.GetInstance().GetGuiManager().OpenChoose();
        }

        void SaveUserName()
        {
            // This is the same key AccountSession reads on construction, so the next login screen
            // shows this name.
            PlayerPrefs.SetString("xml/username", session.Username);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (message != null)
            {
                message.Unsubscribe();
            }
        }

        public static string PassThrough(string key)
        {
            return key;
        }

        private void OnMessage(ArmyEvent msg)
        {
            PrimaryTask task = msg as PrimaryTask;
            DebugLog.LogError("cor: " + task.PrimaryExecutor.GetVersionMajor());
            // Both branches do the same work; the early return only skips the second comparison.
            if (task.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.qdj)
            {
                SaveUserName();
                Release();
                return;
            }
            if (task.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.qdl)
            {
                SaveUserName();
                Release();
            }
        }
    }
}
