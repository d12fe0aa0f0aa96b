/*
 * Wraps client-to-server requests in methods that each build a GameMessage through one of its
 * static factories and pass it to the net manager returned by GameGlobals, so callers never deal
 * with message construction or the transport. One shared instance, reached through GetInstance,
 * holds no state of its own. Each send looks up GameGlobals, the net manager and, where needed,
 * the connection id at the moment it is called. Many factories take the connection id from
 * GetConnectionId as their first argument and others receive only the caller's values, so the
 * method chosen decides whether that id is embedded. A few methods do more than forward: the login
 * adds the game version, two text senders run strings through the sensitive-word replacements,
 * three senders return early unless the local player is fighting, and several convert bools or a
 * Vector3 before building.
 */
using System.Collections.Generic;
using App.Net;
using App;
using App.Messages.ArmyInfo;
using App.Player.Vitals;
using GameConstants;
using Game.Positions;
using Logging;
using Messages.Activity;
using SceneManagement;
using UnityEngine;
namespace Game.Client
{
	/// <summary>
	/// Has no instance fields, so its methods can be called in any order and none depends on a
	/// value left behind by an earlier call.
	/// </summary>
	internal class RequestSender
	{
		/// <summary>
		/// The single instance handed out by GetInstance; readonly, so it is set only during type
		/// initialization and can never be replaced afterwards.
		/// </summary>
		private static readonly RequestSender instance;

		/// <summary>
		/// An explicit static constructor makes the runtime create the instance exactly once, on
		/// first use of the type and before GetInstance can return, even if several threads reach
		/// the type at the same time.
		/// </summary>
		static RequestSender()
		{
			instance = new RequestSender();
		}

		/// <summary>
		/// Private and empty so code outside the class cannot create a second instance; the static
		/// constructor is its only caller.
		/// </summary>
		private RequestSender()
		{
		}

		/// <summary>
		/// Never returns null, because the static constructor has already assigned the field by the
		/// time this body runs.
		/// </summary>
		public static RequestSender GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// Combines the caller's account values with the game version read from the platform
		/// manager at call time, so the version sent is whatever the platform manager reports at
		/// that moment; no connection id is added.
		/// </summary>
		public void SendLogin(string userName, string platFormId, string platForm, int channelId, string serverName)
		{
			// Only the platform id and platform are logged; userName, channelId and serverName do
			// not appear in this log line.
			Debug.Log(string.Format("LoginWithPlatformId: {0}, {1}", platFormId, platForm));
			// The game version sits between platForm and channelId in the factory's argument list,
			// so adding a parameter must keep that position.
			GameMessage cmd = GameMessage.CreateLogin(userName, platFormId, platForm, GameGlobals.GetInstance().GetPlatformManager().GameVersion, channelId, serverName);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Forwards three ints with no range check and no connection id, so any value the caller
		/// passes reaches the factory unchanged.
		/// </summary>
		public void SendTripleIdRequest(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleIdRequest(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The first of the senders that embed the connection id; GetConnectionId is read when the
		/// method runs, so the message carries whatever id the net manager holds at that moment
		/// rather than a cached one.
		/// </summary>
		public void SendStateRequest(int id)
		{
			GameMessage cmd = GameMessage.CreateStateRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Logs the target scene before building, so the line is written even if the later Send
		/// throws.
		/// </summary>
		public void SendChangeScene(int sceneId)
		{
			DebugLog.LogInfo("change scene: " + sceneId);
			GameMessage cmd = GameMessage.CreateChangeScene(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), sceneId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Sends the bare id, in contrast to SendStateRequest, which takes the same single int but
		/// adds the connection id in front.
		/// </summary>
		public void SendIdRequest(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequest(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Same shape as SendIdRequest but a separate factory; the two are not interchangeable even
		/// though both take one int.
		/// </summary>
		public void SendSingleIdRequest(int id)
		{
			GameMessage cmd = GameMessage.CreateSingleIdRequest(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequest(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequest(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestB(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestB(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Carries only the connection id; the caller supplies nothing.
		/// </summary>
		public void SendStateOnlyRequest()
		{
			GameMessage cmd = GameMessage.CreateStateOnlyRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId());
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Also carries only the connection id, but built by a different factory than
		/// SendStateOnlyRequest.
		/// </summary>
		public void SendStateOnlyRequestD()
		{
			GameMessage cmd = GameMessage.CreateStateOnlyRequestD(GameGlobals.GetInstance().GetNetManager().GetConnectionId());
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The two ints follow the connection id in the order given; swapping them changes the
		/// message without any error, since both are int.
		/// </summary>
		public void SendStateIdPairRequest(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStateIdPairRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestA(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestA(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestB(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestB(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestC(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestC(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStatePairRequestA(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStatePairRequestA(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestD(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestD(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestE(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestE(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestF(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestF(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Builds a message with no arguments at all, not even the connection id.
		/// </summary>
		public void SendEmptyRequest()
		{
			GameMessage cmd = GameMessage.CreateEmptyRequest();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Both typed senders share CreateTypedRequest and differ only in the PacketTypeC2S member,
		/// cast to int, passed as the last argument, so the factory takes the packet type from that
		/// argument rather than from its own name.
		/// </summary>
		public void SendRequestType194(int index)
		{
			GameMessage cmd = GameMessage.CreateTypedRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), index, (int)GameMessage.PacketTypeC2S.TypedRequest194);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendRequestType196(int index)
		{
			GameMessage cmd = GameMessage.CreateTypedRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), index, (int)GameMessage.PacketTypeC2S.TypedRequest196);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The text is forwarded unfiltered, unlike SendStateIdNameRequest, which runs its string
		/// through the sensitive-word replacements first.
		/// </summary>
		public void SendStateIdStringRequest(int id, string text)
		{
			GameMessage cmd = GameMessage.CreateStateIdStringRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id, text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The list goes straight to the factory with no null or empty check in this method.
		/// </summary>
		public void SendUidListRequest(List<int> uids)
		{
			GameMessage cmd = GameMessage.CreateUidListRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), uids);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The name is replaced through the sensitive-word filter before the message is built, so
		/// the factory receives the replaced text rather than the caller's input; type and itemId
		/// pass through unchanged.
		/// </summary>
		public void SendStateIdNameRequest(int type, string newName, int itemId)
		{
			// Argument order is connection id, type, filtered name, item id.
			GameMessage cmd = GameMessage.CreateStateIdNameRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), type, GameGlobals.GetInstance().GetDataManager().SensitiveWord().ApplyReplacements(newName), itemId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStatePairRequestC(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStatePairRequestC(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestG(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestG(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Same argument shape as SendStateIdStringRequest but a separate factory; the text is
		/// likewise not filtered.
		/// </summary>
		public void SendStateIdStringRequestB(int id, string text)
		{
			GameMessage cmd = GameMessage.CreateStateIdStringRequestB(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id, text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStatePairRequestD(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStatePairRequestD(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateOnlyRequestE()
		{
			GameMessage cmd = GameMessage.CreateStateOnlyRequestE(GameGlobals.GetInstance().GetNetManager().GetConnectionId());
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStatePairRequestE(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStatePairRequestE(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestH(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestH(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Sends only the text, with no connection id and no filtering.
		/// </summary>
		public void SendStringRequest(string text)
		{
			GameMessage cmd = GameMessage.CreateStringRequest(text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStringRequestB(string text)
		{
			GameMessage cmd = GameMessage.CreateStringRequestB(text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The quest and npc ids are logged before the message is built, so the log line appears
		/// even if sending throws.
		/// </summary>
		public void SendFinishQuest(int questId, int npcId)
		{
			Debug.Log("send finish quest: " + questId + " npcid: " + npcId);
			GameMessage cmd = GameMessage.CreateFinishQuest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), questId, npcId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestI(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestI(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestJ(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestJ(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Takes no arguments; the content of the message is fixed entirely by the factory.
		/// </summary>
		public void SendNoArgRequest()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequest();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// subId defaults to 0, so SendStateIdOptionalRequest(7) builds the message from
		/// (connection id, 7, 0).
		/// </summary>
		public void SendStateIdOptionalRequest(int id, int subId = 0)
		{
			GameMessage cmd = GameMessage.CreateStateIdOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id, subId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestK(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestK(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStatePairRequestF(int first, int second)
		{
			GameMessage cmd = GameMessage.CreateStatePairRequestF(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Sends only while the local player state reports IsFighting; otherwise it returns before
		/// logging or building anything, and the caller gets no signal that nothing was sent.
		/// </summary>
		public void SendCommpairItem(int first, int second)
		{
			if (!GameGlobals.GetInstance().GetLocalPlayerState().IsFighting)
			{
				return;
			}
			// The log comes after the guard, so it records only the pairs that are actually sent.
			DebugLog.LogInfo("SetCommpairItem: " + first + ", " + second);
			GameMessage cmd = GameMessage.CreateCommpairItem(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Despite the pair shape, no connection id is added, unlike the State-prefixed pair
		/// senders.
		/// </summary>
		public void SendPairRequestNoState(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestNoState(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequest(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequest(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The two numbered triple senders share CreateTypedTripleRequest and differ only in the
		/// PacketTypeC2S member passed last, while SendTripleRequest uses a factory of its own.
		/// </summary>
		public void SendTripleRequest32(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTypedTripleRequest(first, second, third, (int)GameMessage.PacketTypeC2S.TypedTripleRequest32);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequest25(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTypedTripleRequest(first, second, third, (int)GameMessage.PacketTypeC2S.TypedTripleRequest25);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestB(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestB(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestC(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestC(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestD(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestD(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// All four ints are required here; SendQuadOptionalRequest is the variant with a default
		/// for the last one.
		/// </summary>
		public void SendQuadRequest(int first, int second, int third, int fourth)
		{
			GameMessage cmd = GameMessage.CreateQuadRequest(first, second, third, fourth);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// fourth defaults to 1, not 0, so SendQuadOptionalRequest(2, 3, 4) builds the message from
		/// (2, 3, 4, 1).
		/// </summary>
		public void SendQuadOptionalRequest(int first, int second, int third, int fourth = 1)
		{
			GameMessage cmd = GameMessage.CreateQuadOptionalRequest(first, second, third, fourth);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestG(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestG(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestH(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestH(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestL(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestL(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateOnlyRequestF()
		{
			GameMessage cmd = GameMessage.CreateStateOnlyRequestF(GameGlobals.GetInstance().GetNetManager().GetConnectionId());
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestI(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestI(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestJ(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestJ(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestM(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestM(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestE(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestE(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestK(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestK(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Maps the bool to GameConstants2.SwitchOn or SwitchOff, so the value sent follows those
		/// constants; SendBoolFlagRequest uses the literals 1 and 0 instead.
		/// </summary>
		public void SendBoolStateRequest(int id, bool enabled)
		{
			int value = enabled ? GameConstants2.SwitchOn : GameConstants2.SwitchOff;
			GameMessage cmd = GameMessage.CreateBoolStateRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id, value);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Logs a fixed text without the id, then sends the id with the connection id.
		/// </summary>
		public void SendPartnerDisband(int id)
		{
			DebugLog.LogInfo("PartnerDisband");
			GameMessage cmd = GameMessage.CreatePartnerDisband(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestN(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestN(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestO(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestO(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateOnlyRequestG()
		{
			GameMessage cmd = GameMessage.CreateStateOnlyRequestG(GameGlobals.GetInstance().GetNetManager().GetConnectionId());
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The member list is handed to the factory with the connection id in front; no null or
		/// empty check is made here.
		/// </summary>
		public void SendMembersRequest(List<Vitals2> members)
		{
			GameMessage cmd = GameMessage.CreateMembersRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), members);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The only PairRequest sender that embeds the connection id; every other PairRequest
		/// variant passes just its two ints.
		/// </summary>
		public void SendPairRequestL(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestL(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Three ints after the connection id; compare SendTripleRequest, which sends three ints
		/// without it.
		/// </summary>
		public void SendTripleStateRequest(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleStateRequest(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendStateIdRequestP(int id)
		{
			GameMessage cmd = GameMessage.CreateStateIdRequestP(GameGlobals.GetInstance().GetNetManager().GetConnectionId(), id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Guarded by IsFighting like SendCommpairItem, so nothing is sent outside a fight; the
		/// Vector3 is converted by SceneManager.ToGridPosition before building, so the factory
		/// receives grid coordinates rather than the raw world position.
		/// </summary>
		public void SendPositionRequest(Vector3 position)
		{
			if (!GameGlobals.GetInstance().GetLocalPlayerState().IsFighting)
			{
				return;
			}
			GameMessage cmd = GameMessage.CreatePositionRequest(SceneManager.ToGridPosition(position));
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Same guard and grid conversion as SendPositionRequest but a different factory; neither
		/// position sender carries the connection id.
		/// </summary>
		public void SendPositionRequestB(Vector3 position)
		{
			if (!GameGlobals.GetInstance().GetLocalPlayerState().IsFighting)
			{
				return;
			}
			GameMessage cmd = GameMessage.CreatePositionRequestB(SceneManager.ToGridPosition(position));
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestA(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestA(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Values reach the factory in the order given, with the string third; the six ints share a
		/// type, so a swapped pair compiles and changes the message.
		/// </summary>
		public void SendSevenFieldRequest(int first, int second, string text, int third, int fourth, int fifth, int sixth)
		{
			GameMessage cmd = GameMessage.CreateSevenFieldRequest(first, second, text, third, fourth, fifth, sixth);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The job type enum goes to the factory as is; no conversion happens in this method.
		/// </summary>
		public void SendJobTypeRequest(xNetwork.JobType jobType, int id, string text)
		{
			GameMessage cmd = GameMessage.CreateJobTypeRequest(jobType, id, text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestB(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestB(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestC(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestC(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Chooses between two factories instead of passing a flag, so accept and reject become
		/// different messages; both branches share the single Send after them.
		/// </summary>
		public void SendBoolChoiceRequest(bool accept)
		{
			GameMessage cmd;
			if (accept)
			{
				cmd = GameMessage.CreateBoolChoiceAccept();
			}
			else
			{
				cmd = GameMessage.CreateBoolChoiceReject();
			}
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestB()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestB();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Converts the flag to 1 or 0, so SendBoolFlagRequest(5, 3, true) builds
		/// CreateBoolFlagRequest(5, 3, 1) and false gives (5, 3, 0).
		/// </summary>
		public void SendBoolFlagRequest(int id, int value, bool flag)
		{
			int num = flag ? 1 : 0;
			GameMessage cmd = GameMessage.CreateBoolFlagRequest(id, value, num);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestD(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestD(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestE(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestE(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestF(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestF(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestG(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestG(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The list comes first, then three ints, all forwarded without checks or a connection id.
		/// </summary>
		public void SendSceneListRequest(List<int> sceneId, int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateSceneListRequest(sceneId, first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestH(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestH(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestC()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestC();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestI(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestI(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestJ(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestJ(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestK(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestK(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestD()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestD();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestE()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestE();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestM(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestM(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestN(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestN(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestL(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestL(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestO(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestO(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Forwarded unfiltered and without a connection id, like the other StringRequest senders.
		/// </summary>
		public void SendStringRequestC(string text)
		{
			GameMessage cmd = GameMessage.CreateStringRequestC(text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The tag, the ArmyInfoType value and the id are forwarded unchanged and without a
		/// connection id.
		/// </summary>
		public void SendArmyInfoRequest(int questTag, ArmyInfo2.ArmyInfoType type, int id)
		{
			GameMessage cmd = GameMessage.CreateArmyInfoRequest(questTag, type, id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestM(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestM(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void IgnoreId(int id)
		{
		}

		public void SendIdRequestN(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestN(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestP(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestP(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestO(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestO(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestF()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestF();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestQ(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestQ(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestF(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestF(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestP(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestP(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestG(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestG(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestG()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestG();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Filters title and content through the sensitive-word replacements but passes receiver
		/// unchanged, so the recipient string is sent exactly as given.
		/// </summary>
		public void SendTwoStringRequest(string receiver, string title, string content)
		{
			// Both filter calls run before the message is built, so the replaced text is what the
			// factory encodes; each call fetches the data manager again.
			title = GameGlobals.GetInstance().GetDataManager().SensitiveWord().ApplyReplacements(title);
			content = GameGlobals.GetInstance().GetDataManager().SensitiveWord().ApplyReplacements(content);
			GameMessage cmd = GameMessage.CreateTwoStringRequest(receiver, title, content);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestH()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestH();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestQ(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestQ(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestI()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestI();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The rank type enum is passed to the factory unchanged.
		/// </summary>
		public void SendRankListRequest(xNetwork.RankListType rankType)
		{
			GameMessage cmd = GameMessage.CreateRankListRequest(rankType);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestR(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestR(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestJ()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestJ();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestK()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestK();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestL()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestL();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestM()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestM();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestN()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestN();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestR(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestR(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestS(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestS(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestT(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestT(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestU(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestU(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestV(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestV(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestO()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestO();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestP()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestP();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestQ()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestQ();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestR()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestR();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestW(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestW(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestS()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestS();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestX(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestX(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestY(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestY(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestZ(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestZ(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAA(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAA(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAB(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAB(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestT()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestT();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAC(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAC(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestU()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestU();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestV()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestV();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestS(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestS(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAD(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAD(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendTripleRequestH(int first, int second, int third)
		{
			GameMessage cmd = GameMessage.CreateTripleRequestH(first, second, third);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestT(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestT(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestW()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestW();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestX()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestX();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAE(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAE(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestY()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestY();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAF(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAF(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Four ints and a list of Position3 go to the factory in that order; the list is not
		/// checked here.
		/// </summary>
		public void SendEventsRequest(int first, int second, int third, int fourth, List<Position3> events)
		{
			GameMessage cmd = GameMessage.CreateEventsRequest(first, second, third, fourth, events);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestZ()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestZ();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAA()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAA();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Both arguments default to 0, so SendOptionalPairRequest() builds (0, 0) and
		/// SendOptionalPairRequest(4) builds (4, 0).
		/// </summary>
		public void SendOptionalPairRequest(int id = 0, int value = 0)
		{
			GameMessage cmd = GameMessage.CreateOptionalPairRequest(id, value);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAB()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAB();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAC()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAC();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The two bools reach the factory as bools; unlike SendBoolFlagRequest, no conversion to
		/// ints happens here.
		/// </summary>
		public void SendBoolBoolIntRequest(bool isContinue, bool agreed, int id)
		{
			GameMessage cmd = GameMessage.CreateBoolBoolIntRequest(isContinue, agreed, id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAD()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAD();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendPairRequestU(int first, int second)
		{
			GameMessage cmd = GameMessage.CreatePairRequestU(first, second);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAE()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAE();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The friend id strings are forwarded as one list without checks or filtering.
		/// </summary>
		public void SendFriendsRequest(List<string> friendsId)
		{
			GameMessage cmd = GameMessage.CreateFriendsRequest(friendsId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Sends only the text, unfiltered and without a connection id.
		/// </summary>
		public void SendStringRequestD(string text)
		{
			GameMessage cmd = GameMessage.CreateStringRequestD(text);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// The share id and SnsType value are forwarded unchanged.
		/// </summary>
		public void SendSnsRequest(int shareId, SnsActivityMessage.SnsType platform)
		{
			GameMessage cmd = GameMessage.CreateSnsRequest(shareId, platform);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Logs at warning level, unlike the info and Debug.Log lines elsewhere, then sends the id
		/// without a connection id.
		/// </summary>
		public void SendGetOperateReward(int opId)
		{
			DebugLog.LogWarning("send get operate reward id = " + opId);
			GameMessage cmd = GameMessage.CreateGetOperateReward(opId);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAF()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAF();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAG()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAG();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendIdRequestAG(int id)
		{
			GameMessage cmd = GameMessage.CreateIdRequestAG(id);
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		public void SendNoArgRequestAH()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAH();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}

		/// <summary>
		/// Like the other no-argument senders, it adds no connection id, does no checks and writes
		/// no log.
		/// </summary>
		public void SendNoArgRequestAI()
		{
			GameMessage cmd = GameMessage.CreateNoArgRequestAI();
			GameGlobals.GetInstance().GetNetManager().Send(cmd);
		}
	}
}
