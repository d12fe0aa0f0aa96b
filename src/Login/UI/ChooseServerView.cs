/*
 * The server choice window creates a ServerListViewModel as its data context and forwards button
 * clicks to it. On Join it saves the recent-login map, connects to the chosen host and sends a
 * login request. It subscribes to the login-return event in its constructor and unsubscribes in
 * OnDestroy; the handler releases the window on two result codes and shows a ban message on a
 * third.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Login.UI
{
	// UIChoose
	[App.Attributes.NameAttribute("UIChoose")]
	public class ChooseServerView : Ui.BaseWindow
	{


		// Member variables
		private Login.ServerList.ServerListViewModel viewModel;
		private App.Events.EventSubscription loginSubscription;

		// Dummy方法
		public static new void Dummy()
		{
		}


		public ChooseServerView() // UIChoose
			: base()
		{
            loginSubscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.NetLoginReturn);
            loginSubscription.Handler = new Action<ArmyEvents.ArmyEvent>(OnLoginReturn);

			// Content root construction
            viewModel = new Login.ServerList.ServerListViewModel();

            DataContext = viewModel;
        }

        public override void OnDisplay()
        {
        }

        private void Logout(global::Controls.StateButton btn) // 退出
        {
            App.GameGlobals.GetInstance().GetPlatformManager().ShowSdkToolbar();
            Release();
            App.GameGlobals.ResetSystem();
        }
        
        private void JoinClick(global::Controls.StateButton btn) // 进入游戏
        {
            // The view model sets SelectedServerId to the string "null", so Join does nothing
            // until a server is chosen or a last server is returned.
            if (!string.Equals(viewModel.SelectedServerId, "null"))
            {
                App.GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(new float?(0f), App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
                App.Net.NetManager netMgr = App.GameGlobals.GetInstance().GetNetManager();
                string serHost = viewModel.Host;
                int serPort = viewModel.Port;

                // Records the choice under the platform type key, then writes every entry as
                // comma-joined key:value pairs, the format the view model's constructor parses;
                // e.g. entries 3→12 and 5→7 become "3:12,5:7".
                viewModel.RecentLogins[viewModel.PlatformType.ToString()] = viewModel.SelectedServerId;
                string recentlyLogin = "";

                List<string> list = new List<string>();
                foreach (var item in viewModel.RecentLogins)
                {
                    list.Add(item.Key + ":" + item.Value);
                }
                recentlyLogin = string.Join(",", list.ToArray());
                PlayerPrefs.SetString("xml/RecentlyLogin", recentlyLogin);

                // The connection is started before the login request goes out.
                netMgr.Connect(serHost, serPort);           

                string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
                string session = App.GameGlobals.GetInstance().GetPlatformManager().Session.session;
                Logging.DebugLog.LogInfo("session: " + (string.IsNullOrEmpty(session) ? "empty" : "set"));
                // The session string is passed through CompressToBase64 before it goes into the
                // login request.
                session = ProcessSessionKey(session);

                Game.Client.RequestSender dataMgr = Game.Client.RequestSender.GetInstance();
                dataMgr.SendLogin(deviceUniqueIdentifier, viewModel.PlatformId, session, 1, "");
            }
        }
        
        private void ChooseClick(global::Controls.StateButton btn) // 选择服务器
        {
            viewModel.SetChooseServerVisible(true);
        }

        //选择服务器选项1
        private void ChooseOneClick(global::Controls.StateButton btn)
        {          
            // Takes the id, name and status from the Last* fields that ApplyLastServer fills;
            // LastPlayerNum is parsed here, so those fields must already be set.
            viewModel.SelectedServerId = viewModel.LastServerId;
            viewModel.ServerName = viewModel.LastServerName;
            viewModel.SetServerSelection(viewModel.ServerName, int.Parse(viewModel.LastPlayerNum));
            viewModel.SetChooseServerVisible(false);
        }

        //选择服务器选项2
        private void ChooseTwoClick(global::Controls.StateButton btn)
        {
            viewModel.SetChooseServerVisible(false);
        }

        public static string ProcessSessionKey(string source)
        {
            return global::Client.Platform.PlatformInfo.CompressToBase64(source);
        }



        /// <summary>
        /// base.OnDestroy runs first, then the subscription, if any, is removed so that
        /// OnLoginReturn is no longer called for this window.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (loginSubscription != null)
                loginSubscription.Unsubscribe();
        }



        // 收到LoginRet消息
		private void OnLoginReturn(ArmyEvents.ArmyEvent evt)
		{
            Jobs.PrimaryTask arg = evt as Jobs.PrimaryTask;
            
            // GetVersionMajor on the event's executor gives the result code compared with three
            // constants; any other code only hides the loading indicator.
            if (arg.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.qdj) // 登录成功
            {
                Release();
            }
            else if (arg.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.qdl) // 登录失败
            {
                Release();
            }
            else if (arg.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.LoginBanned)
            {
                string message = arg.PrimaryExecutor.GetExtra();
                message = message.Substring(1, message.Length - 2);
                App.Yaml.Documents.YamlDocument json = App.Yaml.Documents.YamlDocument.Parse(arg.PrimaryExecutor.GetExtra());
                // The extra text is parsed as a sequence in which item 0 is the start timestamp,
                // item 1 the end and item 2 the reason.
                App.Yaml.Sequences.YamlSequence objLock = json.GetRoot() as App.Yaml.Sequences.YamlSequence;
                DateTime startTime = Client.Utilities.GameHelpers.ConvertTimestamp(int.Parse(objLock.GetItems()[0].ToString()));
                DateTime endTime = Client.Utilities.GameHelpers.ConvertTimestamp(int.Parse(objLock.GetItems()[1].ToString()));
                int totalSeconds;
                string content;
                {
                    TimeSpan timeSpan = endTime - startTime;
                    // The duration is end minus start in whole seconds, e.g. 3600 for one hour,
                    // which FormatSeconds turns into the "time" argument.
                    totalSeconds = (Int32)timeSpan.TotalSeconds;
                    content = App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("idipwarning-fenghao", new object[] {
                    "reason", objLock.GetItems()[2].ToString(), "starttime", startTime.ToString("MM/dd HH:mm"), "endtime", endTime.ToString("MM/dd HH:mm"), "time", Client.Utilities.GameHelpers.FormatSeconds(totalSeconds) });
                }
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(content, Game.MessageBox.MessageBox2.ButtonType.OK, null, null, null);
            }

            // Every path ends by hiding the loading indicator that JoinClick showed.
            App.GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();

            return;
			
		}
    }
}
