/*
 * Keeps a client-side seconds clock, seeded from the login reply and advanced by real time. It
 * also caches the current record index, start time and length from time-index messages, and
 * launches replays by downloading record files and handing them to the battle manager. Initialize
 * subscribes both message handlers and stamps the start time. Tick must then be called each frame
 * so the clock advances, and Release drops the subscriptions. Each Load method starts a coroutine
 * that fetches from the game host on the network port plus two, stops with a logged error if the
 * fetch fails, and otherwise builds and runs a battle of a fixed type, waiting until it finishes.
 */
using System;
using System.Collections;
using x.Game;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace App.Battle4
{
    public class LocalLogic
    {
        /// <summary>
        /// Clock value from the login reply, kept apart from the tick count and exposed unchanged
        /// as StartTime.
        /// </summary>
        int m_lastMSTime = 0;
        /// <summary>
        /// Fraction of a second not yet added to m_tickCount; after each Tick it is at most 1.
        /// </summary>
        float m_tickTime = 0;
        /// <summary>
        /// Whole seconds of the clock, seeded from the login reply and then increased by Tick.
        /// </summary>
        int m_tickCount;
        /// <summary>
        /// Real seconds between the last two Tick calls, exposed as FrameDelta.
        /// </summary>
        float m_logicFrameTime;

        /// <summary>
        /// Realtime stamp of the previous Tick, or of Initialize before the first Tick.
        /// </summary>
        float startTimer = 0;

        int m_currentRound;
        int m_startTime;
        int m_totalRounds;

        string platformID;

        /// <summary>
        /// Owns every subscription made in Initialize so that Release can drop them together.
        /// </summary>
        private App.Events.Groups.SubscriptionGroup m_handler = new App.Events.Groups.SubscriptionGroup();

        public void Initialize()
        {
            UnityEngine.Debug.Log("Init LocalLogic");
          
            m_handler.SubscribeDefault(global::Messages.MessageKeys.NetLoginReturn, OnOpenGameRecord);


            // Stamped here so the first Tick measures from Initialize rather than from application
            // start.
            startTimer = Time.realtimeSinceStartup;

            m_handler.SubscribeDefault(global::Messages.MessageKeys.NetTimeIndex, OnPveBattleRecord);
             

        }

        public void Tick()
        {
            float realtimeSinceStartup = Time.realtimeSinceStartup; 
            m_logicFrameTime = realtimeSinceStartup - startTimer;
            startTimer = realtimeSinceStartup; 

            m_tickTime += m_logicFrameTime;
            // Whole seconds move into m_tickCount and only the fraction stays. For example, 0.7
            // carried plus a 0.6 s frame gives 1.3, so the count gains 1 and 0.3 remains, while a
            // 2.5 s stall adds 2 at once. Because the test is strict, exactly 1.0 waits for the
            // next frame.
            if (m_tickTime > 1)
            {
                int intpart = (int)m_tickTime;
                m_tickCount += intpart;
                m_tickTime -= intpart;
            }
        }

        /// <summary>
        /// Seconds from the current clock to a target time in the same units. A target of 1000 with
        /// the count at 940 gives 60, and the result turns negative once the target has passed.
        /// </summary>
        public int GetRelativeTime( int delta )
        {
            return delta - m_tickCount;
        }

        public void Release()
        {
            m_handler.UnsubscribeAll();
        }

        private void OnOpenGameRecord(ArmyEvents.ArmyEvent data)
        {
            var package = data as Jobs.PrimaryTask;
            // Only a success or IpLimit result resets the clock and the platform id; any other
            // result leaves the previous values in place.
            if( package.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.Success || package.PrimaryExecutor.GetVersionMajor() == GameConstants.GameConstants2.IpLimit)
            {
                // The login reply reuses the version message: field 1 is the result, field 2 (the
                // "minor" slot) is taken as the server clock.
                m_lastMSTime = package.PrimaryExecutor.GetVersionMinor();
                m_tickCount = package.PrimaryExecutor.GetVersionMinor();
                // Dropping the carried fraction makes the next whole second count from this reply.
                m_tickTime = 0;
                platformID = package.PrimaryExecutor.platformID;

                Debug.Log("My platformId: " + platformID);
            }
        }

        private void OnPveBattleRecord(ArmyEvents.ArmyEvent data)
        {
            var package = data as Tasks.SecondaryTask;
            // Each time-index message overwrites all three cached values, which are read back
            // through RecordIndex, RecordStartTime and RecordLength.
            m_currentRound = package.SecondaryExecutor.index;
            m_startTime = package.SecondaryExecutor.starttime;
            m_totalRounds = package.SecondaryExecutor.GetId(); // the one field besides index and start time
        }

        public string PlatformId
        {
            get { return platformID; }
        }

        public int ElapsedSeconds
        {
            get { return m_tickCount; }
        }

        // ElapsedSeconds, RecordIndex and GetRelativeTime under the names other files call them by.
        public int GetElapsedSeconds() { return ElapsedSeconds; }

        public int GetServerTime() { return ElapsedSeconds; }

        public int GetRecordIndex() { return RecordIndex; }

        public int GetRemainingSeconds(int endTime) { return GetRelativeTime(endTime); }

        public int StartTime
        {
            get { return m_lastMSTime; }
        }

        public float FrameDelta
        {
            get { return m_logicFrameTime; }
        }

        public int RecordIndex
        {
            get { return m_currentRound; }
        }

        public int RecordLength
        {
            get { return m_totalRounds; }
        }

        public int RecordStartTime
        {
            get { return m_startTime; }
        }

        public DateTime StartDate
        {
            // Converts the whole-second clock, not the login StartTime, into a date through the
            // shared helper.
            get { return Client.Utilities.GameHelpers.GetServerDateTime(ElapsedSeconds); }
        }

        public int OpeningViewed
        {
            // Stored in PlayerPrefs so it survives restarts; it reads 0 until something sets it.
            get { return PlayerPrefs.GetInt("xml/opening_viewed", 0); }
            set { PlayerPrefs.SetInt("xml/opening_viewed", value); }
        }

        public TaskRuntime.TaskHandle LoadPveRecord(string battlename)
        {
            return TaskRuntime.TaskManager.Instance().StartCoroutine(_downloadPveRecord(battlename), 0u);
        }

        public TaskRuntime.TaskHandle LoadPvpRecord(string battlename)
        {
            return TaskRuntime.TaskManager.Instance().StartCoroutine(_downloadPvPRecord(battlename), 0u);
        }

        public TaskRuntime.TaskHandle LoadBattleRecord(string battlename)
        {
            return TaskRuntime.TaskManager.Instance().StartCoroutine(_downloadBattleRecord(battlename), 0u);
        }

        public TaskRuntime.TaskHandle LoadArmyRecord(string battlename, App.Wire.Header.Header2 armyData, int round = -1)
        {

            // A single name is wrapped in a one-item list so the same multi-record coroutine
            // serves both callers; round -1 is passed through as the stage id.
            return TaskRuntime.TaskManager.Instance().StartCoroutine(_downloadArmyPvPRecord(new List<string>() { battlename } , armyData, round), 0u);
        }

        public TaskRuntime.TaskHandle LoadArmyRecords(List<string> battlenames, App.Wire.Header.Header2 armyData)
        {
            return TaskRuntime.TaskManager.Instance().StartCoroutine(_downloadArmyPvPRecord(battlenames, armyData, -1), 0u);
        }


        private string _buildDownloadUrl(string battlename)
        {
            // Records come from the same host as the game connection but on its port plus two,
            // with the record name as the whole path; for port 9000 a record resolves under port
            // 9002.
            return string.Format("http://{0}:{1}/{2}", App.GameGlobals.Instance().GetNetManager().GetHost(), App.GameGlobals.Instance().GetNetManager().GetPort() + 2, battlename);
        }

        /// <summary>
        /// Creates persistentDataPath/temp if needed, asks Unity to capture to
        /// temp/screenshot_&lt;ticks&gt;.png, and returns that relative path joined onto
        /// persistentDataPath. The tick count in the name keeps names from repeating between calls.
        /// Unity writes the capture at the end of the frame, so the file may not exist yet when
        /// this returns.
        /// </summary>
        public static string SaveScreenshot()
        {
            string path = Path.Combine(Application.persistentDataPath, "temp");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = Path.Combine("temp", "screenshot_" + DateTime.Now.Ticks.ToString() + ".png");
            Application.CaptureScreenshot(path);
            return Path.Combine(Application.persistentDataPath, path);
        }

        private IEnumerator _downloadPveRecord(string battlename)
        {
            var downloadUrl = _buildDownloadUrl(battlename);

            Logging.DebugLog.LogInfo("downloading battle record: " + downloadUrl);

            UnityEngine.WWW www = new UnityEngine.WWW(downloadUrl);
            // Polls once per frame until the download finishes. A failed fetch logs the error and
            // ends the coroutine before any battle state is touched.
            while (!www.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                Logging.DebugLog.LogError(www.error);
                yield break;
            } 

            // 加载
            var record = new global::Protocol.Battle.BattleReport();
            record.Deserialize(www.bytes);

            BattleCore.BattleContext info = App.Battle.BattleManager.FromBattleRecord(record);

            // The converted context is tagged as a PVE replay before it runs.
            info.BattleType = x.Game.BattleType.PveRecord;

            App.GameGlobals.Instance().GetActorManager().MainPlayer.ResetState();

            TaskRuntime.TaskHandle request = App.GameGlobals.Instance().GetBattleManager().RunBattle(info);

            // Waiting on the battle task keeps this coroutine alive until the replay finishes.
            while (!request.IsDone())
                yield return null;

            yield break;
        }

        public TaskRuntime.TaskHandle StartTenCutBattle(App.NamedGroups.NamedGroup group, bool call = true)
        {
            BattleCore.BattleConfig request = new BattleCore.BattleConfig();
            request.battleType = BattleType.TenCut;

            // Every label of the group becomes a report in the config, and call decides whether
            // the battle starts on its own.
            request.reports.AddRange(group.GetLabels());
            request.autoStart = call;
          
            // 发送请求
            return App.GameGlobals.Instance().GetBattleManager().StartBattleTask(request);
        }

        // 卡组争霸
        private IEnumerator _downloadArmyPvPRecord(List<string> battleNames, App.Wire.Header.Header2 armyData, int round = -1)
        {
            List<global::Protocol.Battle.BattleReport> infos = new List<global::Protocol.Battle.BattleReport>();

            int index = 0;
            // Records are fetched one after another in list order. The first failed download
            // aborts the whole batch, so no battle starts with a partial list.
            while (index < battleNames.Count)
            {
                var downloadUrl = _buildDownloadUrl(battleNames[index]);

                Logging.DebugLog.LogInfo("downloading battle record: " + downloadUrl);

                UnityEngine.WWW www = new UnityEngine.WWW(downloadUrl);
                while (!www.isDone)
                    yield return null;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Logging.DebugLog.LogError(www.error);
                    yield break;
                }

                // 加载
                var record = new App.Links.Link();
                record.FromBytes(www.bytes);
                infos.Add(record.GetTarget());

                index++; 
            }

            // The decoded records keep the order of battleNames; armyData goes along as user data
            // and round becomes the stage id.
            BattleCore.BattleConfig request = new BattleCore.BattleConfig();
            request.reports.AddRange(infos);
            request.battleType = BattleType.ArmyPVP;
            request.userData = armyData;
            request.stageId = round;
            TaskRuntime.TaskHandle view = App.GameGlobals.Instance().GetBattleManager().StartBattleTask(request);

            while (!view.IsDone())
                yield return null;

            yield break;
        }

        private IEnumerator _downloadPvPRecord(string battlename)
        {
            var downloadUrl = _buildDownloadUrl(battlename);

            Logging.DebugLog.LogInfo("downloading battle record: " + downloadUrl);

            UnityEngine.WWW www = new UnityEngine.WWW(downloadUrl);
            while (!www.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                Logging.DebugLog.LogError(www.error);
                yield break;
            }

            // 加载
            var record = new App.Bindings3.Binding();
            record.FromBytes(www.bytes);

            // When the arena tab is open, the decoded record is also published to UI data under
            // the pvP:battleRecord key before the replay starts.
            if (App.GameGlobals.Instance().GetGuiManager().FindWindow<Arena.ArenaTab>() != null)
            {
                App.GameGlobals.Instance().GetUiManager().SetData("pvP:battleRecord", record.GetTarget());
            }

            BattleCore.BattleContext info = App.Battle.BattleManager.FromBattleRecord(record.GetTarget());

            info.BattleType = x.Game.BattleType.PVP;

            App.GameGlobals.Instance().GetActorManager().MainPlayer.ResetState();

            TaskRuntime.TaskHandle request = App.GameGlobals.Instance().GetBattleManager().RunBattle(info);

            while (!request.IsDone())
                yield return null;

            yield break;
        }

        private IEnumerator _downloadBattleRecord(string battlename)
        {
            var downloadUrl = _buildDownloadUrl(battlename);

            Logging.DebugLog.LogInfo("downloading battle record: " + downloadUrl);

            UnityEngine.WWW www = new UnityEngine.WWW(downloadUrl);
            while (!www.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                Logging.DebugLog.LogError(www.error);
                yield break;
            }

            // 加载
            var record = new App.NamedGroups.NamedGroup();
            record.Deserialize(www.bytes);

            // The downloaded group goes through StartTenCutBattle with auto-start on, so this path
            // shares its setup with direct callers.
            TaskRuntime.TaskHandle request = StartTenCutBattle(record, true);

            while (!request.IsDone())
                yield return null;

            yield break;
        }

        public void LeaveBattle()
        {
            // Reconnect handling is switched off before the global reset.
            App.GameGlobals.Instance().GetPlatformManager().IgnoreReconnect();
            App.GameGlobals.ResetSystem();
        }

        public void QuitApplication()
        {
            Application.Quit();
        }
    }
}
