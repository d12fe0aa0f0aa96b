using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tutorial, story and settings jobs (sound settings, ...) driven on the booted program from the login against the
    /// server stand-in (stubs/Server/scripts/lessons.yaml).
    /// </summary>
    [Collection("engine")]
    public class LessonJobTests
    {
        // The tappable part of a markup control (its object with NGUI's listener).
        static void Tap(Ui.BaseWindow window, string name)
        {
            UICamera.Notify(GameBoot.Find(name, window).GetComponentsInChildren<UIEventListener>(true)[0].gameObject, "OnClick", null);
            GameBoot.Frames(1);
        }

        static Ui.BaseWindow Opened(string typeName)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open(typeName) != null, 120), typeName + " did not open");
            return GameBoot.Open(typeName);
        }

        // The HUD's Sound opens UI_SetSound at the kept volumes (0.7 at first) with the music and effects names; a drag
        // of the music slider sets the music volume, the switch, on as the login told it (#227), sends its saved value (CommpairItem 2005: 0 off), and Close
        // keeps the volumes (PlayerPrefs), which the next start's sound manager reads.
        [Fact]
        public void SoundSettingsKeepAChangedVolumeAndSendTheSwitch()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                GameBoot.OpenDock();
                global::Player.PlayerInput.Click("Dock/Sound/StackPanel/Button/Btn");
                Ui.BaseWindow sound = Opened("App.Sound2.SoundSettingsView");
                Assert.EndsWith("音乐", GameBoot.Find("SoundText", sound).GetComponentInChildren<UILabel>().text);
                UISlider music = GameBoot.Find("Music/Music", sound).GetComponentInChildren<UISlider>();
                Assert.Equal(0.7f, music.value, 3);
                UICamera.Notify(music.gameObject, "OnDrag", new Vector2(-music.foregroundWidget.width / 2f, 0));
                GameBoot.Frames(1);
                Assert.Equal(0.2f, GameBoot.Globals.GetInteractionManager().GetBgmVolume(), 3);
                // The switch came back on with the login (#227: 2005 1): opening the window saved nothing over it.
                Assert.DoesNotContain(boot.Sent(), l => l.StartsWith("CommpairItem"));
                boot.ClearSent();
                UICamera.Notify(GameBoot.Find("Check/ToggleBtn", sound), "OnClick", null);
                Assert.Equal(new[] { "CommpairItem stateId=0 first=2005 second=0" }, boot.Sent().ToArray());
                Tap(sound, "Close");
                Assert.Null(GameBoot.Open("App.Sound2.SoundSettingsView"));
                Assert.Equal(0.2f, PlayerPrefs.GetFloat("xml/settings/bgm", 0.7f), 3);
                Assert.Equal(0.7f, PlayerPrefs.GetFloat("xml/settings/se", 0f), 3);

                // The HUD's SystemSet opens UISystem, whose System button opens the same settings in its place.
                GameBoot.OpenDock();
                global::Player.PlayerInput.Click("Dock/SystemSet/StackPanel/Button/Btn");
                boot.Click("System/Btn", Opened("App.Systems.SystemPanel"));
                Opened("App.Sound2.SoundSettingsView");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Systems.SystemPanel") == null, 60), "UISystem stayed open");
            }
        }
        // The GM command text as the debug panel's Go passes it (after its "/"): trimmed and lower-cased, the numbers
        // after the keyword; a known command sends SevenFieldRequest (the command, the hero's id, its numbers) and the
        // server's #229 and #25 answer /lvup (the HUD's level); an unknown command or one whose numbers do not parse
        // sends nothing, and Go never clears the field (ExecuteCommand is always false).
        [Fact]
        public void GmCommandsSendKnownCommandsOnly()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GmCommands.GmCommandSender sender = new GmCommands.GmCommandSender();
                boot.ClearSent();
                Assert.False(sender.ExecuteCommand(" LvUp 15 "));
                Assert.False(sender.ExecuteCommand("additem 2001 3"));
                Assert.Equal(new[] { "SevenFieldRequest first=1", "SevenFieldRequest first=2" },
                    boot.Sent().Where(l => l.StartsWith("SevenFieldRequest")).Select(l => l.Substring(0, l.IndexOf(" second"))).ToArray());
                Assert.Contains(boot.Server.Log, l => l.StartsWith("send #229"));
                Assert.True(GameBoot.RunUntil(() => App.GameGlobals.GetMainPlayer().GetActorInfo().Level == 15, 60));
                boot.ClearSent();
                sender.ExecuteCommand("fly 3");
                sender.ExecuteCommand("lvupx");
                sender.ExecuteCommand("additem 2001  3");
                Assert.DoesNotContain(boot.Sent(), l => l.StartsWith("SevenFieldRequest"));
            }
        }

        // Job "GM commands": the debug panel (on the boot's fps object, drawn by OnGUI) opens from its unlabelled corner
        // button; the typed "/lvup 15" and Go send SevenFieldRequest, and the server's #229 and #25 answer it (the HUD's
        // level). The panel stays open across a restart (PlayerPrefs "xml/debug/showbtns").
        [Fact]
        public void DebugPanelSendsATypedGmCommand()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    boot.ClearSent();
                    GUI.Type("/lvup 15");
                    GUI.Press("Go");
                    GameBoot.Frames(1);
                    Assert.Empty(boot.Sent());
                    GUI.Press("");
                    GameBoot.Frames(1);
                    Assert.Equal(1, PlayerPrefs.GetInt("xml/debug/showbtns", 0));
                    GUI.Type("/lvup 15");
                    GUI.Press("Go");
                    GameBoot.Frames(1);
                    Assert.Equal("SevenFieldRequest first=1 second=10001 text= third=15 fourth=0 fifth=0 sixth=0", Assert.Single(boot.Sent()));
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Text("Lv", GameBoot.Open("MainUi.MainUiPanel")).EndsWith("15"), 60), "the level stayed");
                    Assert.Equal("/lvup 15", PlayerPrefs.GetString("debug/command_string", ""));
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
        }

        // Job "Debug tools": the panel's ChangeModel puts the typed model on the character and keeps it for the next start
        // (xml/localmode/character, which the panel's Awake reapplies); Test sends NoArgRequestAI; Go runs a flow command.
        [Fact]
        public void DebugPanelButtonsRunTheirTools()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                PlayerLoop.CallOnGUI = true;
                try
                {
                    GUI.Press("");
                    GameBoot.Frames(1);
                    GUI.Type("blank_model");
                    GUI.Press("ChangeModel");
                    GameBoot.Frames(1);
                    Assert.Equal("blank_model", PlayerPrefs.GetString("xml/localmode/character", ""));
                    boot.ClearSent();
                    GUI.Press("Test");
                    GameBoot.Frames(1);
                    Assert.Equal("NoArgRequestAI", Assert.Single(boot.Sent()));
                    // Go with a text without "/" broadcasts it as an event key: "system:reset" starts again at the login.
                    GUI.Type("system:reset");
                    GUI.Press("Go");
                    Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 600), "no reset to the login");
                }
                finally { PlayerLoop.CallOnGUI = false; }
            }
        }

        // Job "Guided tutorials": the mounts' unlock (S2C #102, function 4) starts the mount lesson (LessonConfig), which
        // saves each step (CommpairItem 1000003): it waits for the HUD's LSDock to open the dock, then for the dock's
        // Mount to open UIMount; with a mount-training item (140013) in the bag it points at the grooming (step 1) and
        // then the ride (step 2), and ends saved as -1. A second unlock does not start it again.
        [Fact]
        public void UnlockStartsTheMountLessonWhichRunsToItsEnd()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(25, "{level: 12, nodes: [{itemId: 140013, count: 1}]}");
                boot.ClearSent();
                boot.Receive(102, "{end: 0, pages: [4]}");
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Contains(Step(0)), 60), "the lesson did not start");
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                boot.Click("LSDock/ToggleBtn", hud);
                GameBoot.Frames(30);
                boot.Click("Dock/Mount/StackPanel/Button/Btn", hud);
                Ui.BaseWindow mount = GameBoot.Open("MountUi.MountPanel");
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Contains(Step(1)), 60), "no step 1");
                boot.Click("MountButton/Common/Btn", mount);
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Contains(Step(2)), 60), "no step 2");
                boot.Click("FantasticTab/ToggleBtn", mount);
                GameBoot.Frames(5);
                boot.Click("3/Ride/Btn", mount);
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Contains(Step(-1)), 60), "the lesson did not end");
                GameBoot.Frames(10);
                boot.ClearSent();
                boot.Receive(102, "{end: 0, pages: [4]}");
                GameBoot.Frames(30);
                Assert.DoesNotContain(boot.Sent(), l => l.StartsWith("CommpairItem"));
            }
        }

        static string Step(int step) { return "CommpairItem stateId=0 first=1000003 second=" + step; }
    }
}
