/*
 * A Unity component draws a debug panel with immediate-mode GUI: a tiny corner button shows or
 * hides it, and a text field feeds the commands and names that its buttons use. The visibility
 * flag, the typed text and a chosen model name are stored in PlayerPrefs and read back in Awake,
 * which also reapplies a saved model to the main player. Two buttons start coroutines that replay
 * battles, one from a download and one from a local file, ten times each. GenerateRandomString is
 * a static helper that builds text from seeded random bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using App;
using App.Battle;
using App.Bindings3;
using App.Events;
using global::x.Game;
using global::x.Game.MonoBehavior;
using Arena;
using Game.Client;
using Game.Squads;
using GmCommands;
using Logging;
using Messages;
using Models.Battle;
using Progress;
using Spawning;

namespace DebugTools
{
    public class DebugPanel : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs keys; the show flag is stored under BTN_KEY as 0 or 1.
        /// </summary>
        const string BTN_KEY = "xml/debug/showbtns";
        const string CHARACTER_KEY = "xml/localmode/character";
        const string CMD_KEY = "debug/command_string";

        /// <summary>
        /// The last typed command is restored in Awake.
        /// </summary>
        string m_cmdString = "";
        string m_modelString = "";
		public static string SharedText;

        int m_bShowBtns = 0;
        List<UIWidget> m_tmpWidgets = new List<UIWidget>();
        public GameObject PanelObject;
        GmCommandSender m_commandSender = new GmCommandSender();

        private void Awake()
        {
            m_bShowBtns = PlayerPrefs.GetInt(BTN_KEY, 0);
            m_cmdString = PlayerPrefs.GetString(CMD_KEY, "");
            m_modelString = PlayerPrefs.GetString(CHARACTER_KEY, "");

            if (!string.IsNullOrEmpty(m_modelString))
                GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeModel(m_modelString, ActorConfigInitInfo.CreateMainPlayer());

        }

        private void OnGUI()
        {

            // A 10 by 10 button in the top-left corner flips the flag between 0 and 1 and saves
            // it, so the panel stays hidden or shown across runs.
            if (GUI.Button(new Rect(0, 0, 10, 10), ""))
            {
                m_bShowBtns = m_bShowBtns == 1 ? 0 : 1;
                PlayerPrefs.SetInt(BTN_KEY, m_bShowBtns);
            }

            if (m_bShowBtns == 0)
                return;

            // The panel sits in a 200 by 200 area at the bottom-left corner of the screen.
            GUILayout.BeginArea(new Rect(0, Screen.height - 200, 200, 200));

            GUILayout.BeginHorizontal();
            string lastVal = m_cmdString;
            m_cmdString = GUILayout.TextField(m_cmdString, GUILayout.MaxWidth(170));
            // Text is written to PlayerPrefs only when it changed this frame, not on every OnGUI
            // call.
            if (lastVal != m_cmdString)
                PlayerPrefs.SetString(CMD_KEY, m_cmdString);

            if (GUILayout.Button("X", GUILayout.MinWidth(24), GUILayout.MaxWidth(24)))
            {
                m_cmdString = "";
                PlayerPrefs.SetString(CMD_KEY, m_cmdString);
            }

            GUILayout.EndHorizontal();

            if (GUILayout.Button("Go"))
            {
                // A leading "/" sends the rest as an admin command; the field is cleared only when
                // ExecuteCommand reports success. Any other text is broadcast as an event key,
                // unchanged.
                if (m_cmdString.StartsWith("/"))
                {
                    if (m_commandSender.ExecuteCommand(m_cmdString.Substring(1)))
                    {
                        m_cmdString = "";
                    }
                }
                else
                {
                    EventBus.BroadcastEmpty(m_cmdString);
                }
            }

            if (GUILayout.Button("ChangeModel"))
            {
                // The text field is used as the model name; saving it lets Awake put the same
                // model back on the next start.
                GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeModel(m_cmdString, ActorConfigInitInfo.CreateMainPlayer());
                GameGlobals.GetInstance().GetActorManager().MainPlayer.ChangeWeapon("WeaponConfig1");
                PlayerPrefs.SetString(CHARACTER_KEY, m_cmdString);
            }

            if (GUILayout.Button("Test"))
            {
				RequestSender.GetInstance().SendNoArgRequestAI();
            }


            if (GUILayout.Button("LocalMode"))
            {
                // The new controller is not kept in any field here.
                new SpawnerController();
            }

            if (GUILayout.Button("SingleMode"))
            {
                GameGlobals.GetInstance().GetSingleMode().StartBattleBack();
            }

            if (GUILayout.Button("BattleInfinit"))
            {
                StartCoroutine(GetBattleInfinit());
            }

            if (GUILayout.Button("BattleRecord"))
            {
                StartCoroutine(GetBattleRecord(m_cmdString));
            }

            if (GUILayout.Button("LoginDebug"))
            {
                // On its own object: the login return destroys the debugger's object.
                new GameObject("LoginDebugger").AddComponent<LoginDebug.LoginDebugger>();
            }

            if (GUILayout.Button("OpenTest"))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenTest();
            }

            if (GUILayout.Button("OpenThanksTest"))
            {
                GameGlobals.GetInstance().GetGuiManager().OpenThanksTest();
            }

            GUILayout.EndArea();


        }

        /// <summary>
        /// Builds number characters from a Random seeded with seed, so one seed always yields the
        /// same text, and number 0 returns an empty string. Each step picks a high value in 16..87
        /// and a low value in 1..93, or 1..89 when the high value is 55, adds 160 to both and
        /// decodes the two bytes with the UTF-8 encoding.
        /// </summary>
        public static string GenerateRandomString(int number, int seed)
        {
            int GB_H, GB_L;
            string hanzi = "";
            System.Text.Encoding GB = System.Text.Encoding.GetEncoding("UTF-8");
            System.Random ran = new System.Random(seed);
            for (int i = 0; i < number; i++)
            {
                GB_H = ran.Next(16, 88);
                if ((GB_H == 55))
                {
                    GB_L = ran.Next(1, 90);
                }
                else
                {
                    GB_L = ran.Next(1, 94);
                }

                hanzi = hanzi + GB.GetString(new byte[]{Convert.ToByte(GB_H + 160),Convert.ToByte(GB_L + 160)});
            }
            return hanzi;
        }
	

		/// <summary>
		/// Downloads a battle record at the typed path, parses it and replays it ten times as a PVP
		/// battle.
		/// </summary>
		IEnumerator GetBattleInfinit()
		{
			// Served on the game server's host at its port + 2, as LocalLogic's records are.
			string url = string.Format("http://{0}:{1}/", GameGlobals.GetInstance().GetNetManager().GetHost(), GameGlobals.GetInstance().GetNetManager().GetPort() + 2) + m_cmdString;
			DebugLog.LogInfo("downloading battle record: " + url);

			WWW www = new WWW(url);
			// Polls once per frame until the request finishes; an error is logged and ends the
			// coroutine.
			while(!www.isDone)
				yield return null;

			if (!string.IsNullOrEmpty(www.error))
			{
				DebugLog.LogError (www.error);
				yield break;
			}

			Binding bin2 = new Binding ();
			bin2.FromBytes (www.bytes);

			// The raw record is also dispatched to the UI, but only while an ArenaTab window is
			// open.
			if (GameGlobals.GetInstance().GetGuiManager().GetWindow<ArenaTab>() != null)
				GameGlobals.GetInstance().GetUiManager().Dispatch("pvP:battleRecord", bin2.GetTarget());

			var record = BattleManager.FromBattleRecord (bin2.GetTarget ());
			record.Type = BattleType.PVP;
			GameGlobals.GetInstance().GetActorManager().MainPlayer.StopMove();

			// Each replay waits for the previous battle to report done, plus one more frame,
			// before starting the next.
			for (int j = 0; j < 10; j++)
			{
				var cesp = GameGlobals.GetInstance().GetBattleManager().RunBattle(record);
				while (!cesp.IsDone())
					yield return null;
				yield return null;
			}
		}

		/// <summary>
		/// Reads a record file named by the text field, logs each squad, then broadcasts a PVE
		/// start with the record ten times.
		/// </summary>
		IEnumerator GetBattleRecord(string name)
		{
			// Reads from a pvestart folder beside the data folder.
			string path = Application.dataPath + "/../pvestart/" + name;
			IndexedPayload pkg = new IndexedPayload();
			// File.ReadAllBytes throws if the file is missing, which stops the coroutine before
			// anything is broadcast.
			pkg.MergeFrom( File.ReadAllBytes(path));

			BattleEntryRecord record = new BattleEntryRecord();

			record.Battle = pkg.GetPayload();
			record.BattleType = BattleType.PveRecord;

			Debug.LogError(pkg.GetPayload().GetRecords()[0].GetHeader().GetLuck());

			foreach(Squad fighter in record.Battle.GetRecords())
			{
				string temp="";
				
				temp += "Fighter "+ fighter.GetHeader().GetSlot() + "\n";
				temp += "MaxHp "+ fighter.GetHeader().GetDefense() + "\n";

				for(int x =0;x < fighter.GetUnitIds().Count;x++) 
				{
					temp += string.Format("secAttrExa[{0}] = {1}\n",x,fighter.GetUnitIds()[x]);
				}
				for(int x =0;x < fighter.GetOrderIds().Count;x++) 
				{
					temp += string.Format("secAttrPer[{0}] = {1}\n",x,fighter.GetOrderIds()[x]);
				}

				DebugLog.LogCategory("Battle", temp.Trim());

			}

			// After each broadcast the loop waits while BattleManager reports a current battle,
			// then one more frame, before sending the next.
			for (int i = 0; i < 10; i++)
			{
				EventBus.Broadcast(MessageKeys.BattlePveStart, record);
				
				while(BattleManager.Instance().CurrentBattle()!=null)
					yield return null;
				yield return null;
			}
		}
    }
}
