/*
 * Turns typed debug commands into requests sent for the main player. ExecuteCommand trims and
 * lowercases the text, matches it by prefix, parses integer arguments and calls a Send method.
 * Each Send method packs a command code, the main player's actor id, an empty string and four
 * integers into one seven-field request through the RequestSender singleton. The clearbag command
 * instead walks the local player's bag and sends one request per item. Most branches swallow parse
 * errors, so malformed input simply sends nothing.
 */
using System;

namespace GmCommands
{
    public class GmCommandSender
    {
        /// <summary>
        /// Command codes for the first request field; each Send method below passes the matching
        /// number as a literal, and the values are not in numeric order (NextTime is 8, VipUpgrade
        /// 9, FinishMission 14).
        /// </summary>
        public const System.Int32 LevelUp = 1;
        public const System.Int32 AddItem = 2;
        public const System.Int32 ClearRecords = 3;
        public const System.Int32 AddMoney = 4;
        public const System.Int32 ResetStatistics = 5;
        public const System.Int32 CompleteMissionComp = 6;
        public const System.Int32 FinishScene = 7;
        public const System.Int32 VipUpgrade = 9;
        public const System.Int32 NextTime = 8;
        public const System.Int32 Vitality = 10;
        public const System.Int32 FinishMission = 14;

        /// <summary>
        /// Command 1 with the level as the first integer; the other three integers are zero and the
        /// text is empty.
        /// </summary>
        public void SendLevelUp(System.Int32 level)
        {
            var commandType = 1;
            // The actor id is read from the main player on every call, so each request targets
            // whoever is the main player at send time.
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = level;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        public void SendResetStatistics(System.Int32 missionId)
        {
            var commandType = 5;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = missionId;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        public void SendCompleteMission(System.Int32 missionId)
        {
            var commandType = 6;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = missionId;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 2 fills two integers, item id then count, e.g. SendAddItem(1001, 3) sends (2,
        /// id, "", 1001, 3, 0, 0).
        /// </summary>
        public void SendAddItem(System.Int32 itemId, System.Int32 count)
        {
            var commandType = 2;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = itemId;
            var param2 = count;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 4 with money type then amount in the first two integers.
        /// </summary>
        public void SendAddMoney(System.Int32 moneyType, System.Int32 amount)
        {
            var commandType = 4;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = moneyType;
            var param2 = amount;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        public void SendFinishScene(System.Int32 sceneId)
        {
            var commandType = 7;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = sceneId;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 9 with level then value in the first two integers.
        /// </summary>
        public void SendVipUpgrade(System.Int32 level, System.Int32 value)
        {
            var commandType = 9;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = level;
            var param2 = value;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 8 carries no arguments; ExecuteCommand calls it once per requested count.
        /// </summary>
        public void SendNextTime()
        {
            var commandType = 8;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = 0;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 10, also with all four integers zero.
        /// </summary>
        public void SendVitality()
        {
            var commandType = 10;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = 0;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }
        /// <summary>
        /// Command 14 with the mission id, the same layout as commands 5 and 6.
        /// </summary>
        public void SendFinishMission(System.Int32 missionId)
        {
            var commandType = 14;
            var playerId = App.GameGlobals.GetMainPlayer().GetActorInfo().ActorId;
            var text = "";
            var param1 = missionId;
            var param2 = 0;
            var param3 = 0;
            var param4 = 0;
            Game.Client.RequestSender.GetInstance().SendSevenFieldRequest(commandType, playerId, text, param1, param2, param3, param4);
        }

        /// <summary>
        /// Matches one command line and sends its request. result starts false and no branch
        /// assigns it, so the return value is false for every input, including commands that did
        /// send.
        /// </summary>
        public System.Boolean ExecuteCommand(System.String command)
        {
            System.Boolean result = false;
            // Normalising first makes prefixes case-insensitive, e.g. "  LvUp 5 " becomes "lvup
            // 5". A null command throws here before any branch.
            command = command . Trim() . ToLower();
            // Prefixes are tested in this order and the first match wins; the argument text is
            // everything after the prefix's length.
            if (command.StartsWith("lvup"))
            {
                // Int32.Parse accepts surrounding whitespace, so "lvup 5" and "lvup5" both send
                // level 5.
                var str = command.Substring(4);
                try
                {
                    // Non-numeric or out-of-range text throws, and the empty catch drops the
                    // command without any report.
                    var level = Int32.Parse(str);
                    SendLevelUp(level);
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("rsmis"))
            {
                // "rsmis" is five letters, so "rsmis 12" parses " 12" as mission 12.
                var str = command.Substring(5);
                try
                {
                    var missionId = Int32.Parse(str);
                    SendResetStatistics(missionId);
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("compmis"))
            {
                // "compmis" is seven letters; the rest is the mission id.
                var str = command.Substring(7);
                try
                {
                    var missionId = Int32.Parse(str);
                    SendCompleteMission(missionId);
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("additem"))
            {
                // Two space-separated integers follow, e.g. "additem 1001 3" gives ["1001", "3"];
                // values after the second are ignored, and a missing second value throws inside
                // the try, so nothing is sent.
                var str = command.Substring(7).Trim();
                var paras = str.Split(new[] { ' ' });
                try
                {
                    SendAddItem(Int32.Parse(paras[0]), Int32.Parse(paras[1]));
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("addmoney"))
            {
                // Same two-value form as additem: money type first, then amount.
                var str = command.Substring(8).Trim();
                var paras = str.Split(new[] { ' ' });
                try
                {
                    SendAddMoney(Int32.Parse(paras[0]), Int32.Parse(paras[1]));
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("finscene"))
            {
                // A single value after the eight-letter prefix, passed as the scene id.
                var str = command.Substring(8);
                try
                {
                    SendFinishScene(Int32.Parse(str));
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("vipup"))
            {
                // Two values: the level first, then the second integer.
                var str = command.Substring(5).Trim();
                var paras = str.Split(new[] { ' ' });
                try
                {
                    SendVipUpgrade(Int32.Parse(paras[0]), Int32.Parse(paras[1]));
                }
                catch (System.Exception exp)
                {
                }
            }
            else if (command.StartsWith("nexttime"))
            {
                // Bare "nexttime" sends once; "nexttime 3" splits off "3" and sends three
                // requests.
                if (command.Trim() == "nexttime") {

                    SendNextTime();
                } else {
                    var str = command.Substring(8).Trim();
                    var paras = str.Split(new[] { ' ' });
                    // This parse is outside any try, so "nexttime x" throws out of ExecuteCommand;
                    // a count of zero or below sends nothing.
                    var count = Int32.Parse(paras[0]);
                    for (var i = 0; i < count; i++)
                    {
                        SendNextTime();
                    }
                }
            }
            else if (command.StartsWith("vitality"))
            {
                // Anything after the prefix is ignored.
                SendVitality();
            }
            else if (command.StartsWith("clearbag"))
            {
                // One catch covers the whole loop, so an exception partway through stops it with
                // earlier items' requests already sent.
                try
                {
                    var items = App.GameGlobals.GetInstance().GetLocalPlayerState().BagItems;
                    foreach (var pair in items)
                    {
                        // The request depends on item type: equipment sends slot and count,
                        // enchant items send the network session id and slot, and every other type
                        // sends item id and count.
                        if (pair.Value.itemRef.Config.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Equipment)
                        {
                            Game.Client.RequestSender.GetInstance().SendStateIdPairRequest(pair.Value.slot, pair.Value.count);
                        }
                        else if (pair.Value.itemRef.Config.GetItemType() == GameDefinitions.GameConstants2.ItemType.IT_Enchant)
                        {
                            Game.Client.RequestSender.GetInstance().SendPairRequestK(App.GameGlobals.GetInstance().GetNetManager().GetSessionId(), pair.Value.slot);
                        }
                        else {
                            Game.Client.RequestSender.GetInstance().SendStateIdPairRequest(pair.Value.itemId, pair.Value.count);
                        }
                    }
                }
                catch (System.Exception e)
                {
                }
            }
            else if (command.StartsWith("finishmission"))
            {
                try
                {
                    // Only the first space-separated value after the 13-letter prefix is used, as
                    // the mission id.
                    var str = command.Substring(13).Trim();
                    var paras = str.Split(new[] { ' ' });
                    try
                    {
                        SendFinishMission(Int32.Parse(paras[0]));
                    }
                    catch (System.Exception exp)
                    {
                    }
                }
                catch (System.Exception exp)
                {
                }
            }
            return result;
        }
    }
}
