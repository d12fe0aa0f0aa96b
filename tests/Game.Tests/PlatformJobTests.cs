using System;
using System.IO;
using Player.Sdk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs of the Android path (the player's --device android): the platform SDK stand-in answers PlatformAgent.
    /// GameBoot boots to the login window, which the device shows in the SDK's init-ok state (3); the SDK then
    /// reports another state and the program's reset (GameGlobals.ResetSystem, as a switch of account does) boots again.
    /// </summary>
    [Collection("engine")]
    public class PlatformJobTests : IDisposable
    {
        public PlatformJobTests()
        {
            PlatformAgent.Reset();
            PlatformAgent.Install();
            PlayerLoop.Platform = RuntimePlatform.Android;
        }

        public void Dispose()
        {
            PlayerLoop.Platform = RuntimePlatform.WindowsEditor;
            PlatformAgent.Reset();
        }

        static void BootAgainInState(int state)
        {
            PlatformAgent.State = state;
            App.GameGlobals before = GameBoot.Globals;
            App.GameGlobals.ResetSystem();
            Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Globals.GetGuiManager() != null, 120), "no new boot");
        }

        static bool Logged(GameBoot boot, string prefix, string part)
        {
            return new System.Collections.Generic.List<string>(boot.Server.Log).Exists(l => l.StartsWith(prefix) && l.Contains(part));
        }

        static bool Called(string prefix)
        {
            lock (PlatformAgent.Calls) return PlatformAgent.Calls.Exists(c => c.StartsWith(prefix));
        }

        // Job "Platform login and user agreement": state 17 opens UILogin_QQWeixin; the agreement goes to the SDK, which
        // accepts it; the page's QQ button sets the platform and logs in through the SDK; the chooser follows.
        [Fact]
        public void QqWeixinPageShowsTheAgreementThenLogsInThroughTheSdk()
        {
            using (GameBoot boot = new GameBoot())
            {
                BootAgainInState(17);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("LoginPlatformUI.LoginPlatformPage") != null, 600), "UILogin_QQWeixin did not open");
                Assert.True(GameBoot.RunUntil(() => PlayerPrefs.GetInt("xml/contract", 0) == 1, 120), "the agreement was not accepted");
                string contract = Path.Combine(Application.persistentDataPath, "contract.html");
                Assert.Contains("showContract(file://" + contract + ")", PlatformAgent.Calls);
                Assert.Equal(Resources.Load<TextAsset>("tencent_contract").text, File.ReadAllText(contract));
                // The automatic login after the agreement finds no account signed in: the page stays for a button.
                GameBoot.Frames(10);
                Ui.BaseWindow page = GameBoot.Open("LoginPlatformUI.LoginPlatformPage");
                Assert.NotNull(page);

                boot.Click("StackPanel/QQ/Btn", page);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.UI.ChooseServerView") != null, 300), "the chooser did not open");
                Assert.Contains(PlatformAgent.Calls, c => c.StartsWith("callFunc(SetPlatformType,") && c.Contains("QQ"));
                Assert.Null(GameBoot.Open("LoginPlatformUI.LoginPlatformPage"));
                Assert.Equal(PlatformAgent.Uid, GameBoot.Globals.GetPlatformManager().Session.Uid);
            }
        }

        // Job "Log in on the Android path": the SDK login's session uid is the server-list request's platformID and the
        // login's account; the server's reply closes the chooser.
        [Fact]
        public void SdkLoginCarriesTheSessionUidToTheServer()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                BootAgainInState(1);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.UI.ChooseServerView") != null, 600), "the chooser did not open");
                Assert.True(Called("login("));
                Ui.BaseWindow chooser = GameBoot.Open("Login.UI.ChooseServerView");
                // The chooser asks the urls service again (its entryUrl, the server list's address) after the boot's notice request.
                Assert.True(GameBoot.RunUntil(() => new System.Collections.Generic.List<string>(boot.Server.Log).FindAll(l => l.StartsWith("web GET /urls") && l.Contains("platform=1")).Count >= 2, 300), "no server-list address request");
                // Its reply takes real time to come back.
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (clock.Elapsed.TotalSeconds < 2) GameBoot.Frames(1);
                boot.Click("StackPanel/StackPanel/Choose/Btn", chooser);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Server", chooser, false) != null, 300), "the server list did not show");
                Assert.True(Logged(boot, "web POST /servers", "platformID=hero"));
                boot.Click("Server/Btn");
                GameBoot.Frames(2);
                boot.Click("StackPanel/StackPanel/Join/Btn", chooser);
                Assert.True(GameBoot.RunUntil(() => Logged(boot, "send #17", ""), 300), "the login was not answered");
                Assert.True(Logged(boot, "recv Login", "platFormId=hero"));
            }
        }

        // A second display does not show the agreement again and the automatic login resumes the account signed in;
        // a login that the SDK answers with "desc" shows that text in a box and keeps the page.
        [Fact]
        public void AgreementOnceAutoLoginResumesAndDescIsShown()
        {
            using (GameBoot boot = new GameBoot())
            {
                BootAgainInState(18);
                Assert.True(GameBoot.RunUntil(() => PlayerPrefs.GetInt("xml/contract", 0) == 1, 600), "the agreement was not accepted");
                GameBoot.Frames(10);
                PlatformAgent.LoginDesc = "账号暂时无法登录";
                boot.Click("StackPanel/Weixin/Btn", GameBoot.Open("LoginPlatformUI.LoginPlatformPage"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 120), "no box");
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.Equal("账号暂时无法登录", GameBoot.Find("StackPanel/Label", box).GetComponent<UILabel>().text);
                Assert.NotNull(GameBoot.Open("LoginPlatformUI.LoginPlatformPage"));

                PlatformAgent.LoginDesc = null;
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                GameBoot.Frames(5);
                boot.Click("StackPanel/QQ/Btn", GameBoot.Open("LoginPlatformUI.LoginPlatformPage"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.UI.ChooseServerView") != null, 300), "the chooser did not open");

                lock (PlatformAgent.Calls) PlatformAgent.Calls.Clear();
                BootAgainInState(19);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.UI.ChooseServerView") != null, 600), "the automatic login did not lead to the chooser");
                Assert.False(Called("showContract("));
                Assert.Contains(PlatformAgent.Calls, c => c.StartsWith("callFunc(SetPlatformType,") && c.Contains("Auto"));
            }
        }
    }
}
