/*
 * Tracks named UI locks. The static constructor reads each public field of UILock, keyed by the
 * field's value as a string, together with its UILockSettingAttribute or a default one. Each
 * instance creates one handler per key. Handlers subscribe to the configured auto-unlock event and
 * to ErrorUpdate when error codes or packet types are listed, and end the lock on a match.
 * BeginLoading and EndLoading record the state, broadcast GuiLockChanged, and keep a shared tiny
 * loading indicator in step.
 */
using App.Events;
using App.Events.Groups;
using ArmyEvents;
using Messages;
using Models.Name;
using Models.Range;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using x.Game.GUI;
using x.Game.MonoBehavior;
namespace App.UnlockGuard
{
	internal class UnlockManager
	{
		/// <summary>
		/// Binds one lock key and its settings to the owning manager's EndLoading.
		/// </summary>
		private sealed class UnlockHandler
		{
			public UILockSettingAttribute Setting;
			public string Key;
			public UnlockManager Owner;
			public void OnAutoUnlockEvent(ArmyEvent args)
			{
				this.Owner.EndLoading(this.Key);
			}
			public void OnErrorCodeReceived(ArmyEvent args)
			{
				// The error code is read from Min; OnPacketTypeReceived reads the packet type from
				// Max of the same ErrorUpdate record.
				RangeRecord record = args as RangeRecord;
				if (Enumerable.Contains<int>(this.Setting.AutoUnlockByErrors, record.Min))
				{
					this.Owner.EndLoading(this.Key);
				}
			}
			public void OnPacketTypeReceived(ArmyEvent args)
			{
				RangeRecord record = args as RangeRecord;
				if (Enumerable.Contains<int>(this.Setting.AutoUnlockByPacketType, record.Max))
				{
					this.Owner.EndLoading(this.Key);
				}
			}
		}
		private static Dictionary<string, UILockSettingAttribute> settings;
		private Dictionary<string, bool> lockStates;
		private TinyLoading tinyLoading;
		private SubscriptionGroup subscriptions;
		static UnlockManager()
		{
			UnlockManager.settings = new Dictionary<string, UILockSettingAttribute>();
			Type lockType = typeof(UILock);
			MemberInfo[] members = lockType.GetMembers();
			for (int i = 0; i < members.Length; i++)
			{
				MemberInfo memberInfo = members[i];
				FieldInfo fieldInfo = memberInfo as FieldInfo;
				if (fieldInfo != null)
				{
					// Fields without the attribute get a default setting, so every field still
					// becomes a lock key.
					Attribute customAttribute = Attribute.GetCustomAttribute(fieldInfo, typeof(UILockSettingAttribute), false);
					UILockSettingAttribute uILockSettingAttribute = customAttribute as UILockSettingAttribute;
					if (uILockSettingAttribute == null)
					{
						uILockSettingAttribute = new UILockSettingAttribute();
					}
					// GetValue(null) reads static fields. Add throws if two fields produce the
					// same string.
					UnlockManager.settings.Add(fieldInfo.GetValue(null).ToString(), uILockSettingAttribute);
				}
			}
		}
		public UnlockManager()
		{
			this.lockStates = new Dictionary<string, bool>();
			this.subscriptions = new SubscriptionGroup();
			// One ErrorUpdate message can reach several handlers, each checking only its own key's
			// lists.
			foreach (KeyValuePair<string, UILockSettingAttribute> current in UnlockManager.settings)
			{
				UnlockHandler handler = new UnlockHandler();
				handler.Owner = this;
				handler.Setting = current.Value;
				handler.Key = current.Key;
				if (!string.IsNullOrEmpty(handler.Setting.AutoUnlockEvent))
				{
					this.subscriptions.SubscribeDefault(handler.Setting.AutoUnlockEvent, new Action<ArmyEvent>(handler.OnAutoUnlockEvent));
				}
				if (handler.Setting.AutoUnlockByErrors.Length > 0)
				{
					this.subscriptions.SubscribeDefault(MessageKeys.ErrorUpdate, new Action<ArmyEvent>(handler.OnErrorCodeReceived));
				}
				if (handler.Setting.AutoUnlockByPacketType.Length > 0)
				{
					this.subscriptions.SubscribeDefault(MessageKeys.ErrorUpdate, new Action<ArmyEvent>(handler.OnPacketTypeReceived));
				}
			}
		}
		public bool IsLoading(string key)
		{
			// A key that was never begun reads as not loading.
			return this.lockStates.ContainsKey(key) && this.lockStates[key];
		}
		public void BeginLoading(string key)
		{
			// The key must be one collected from UILock, because NotifyLockChanged looks it up in
			// settings after broadcasting.
			this.lockStates[key] = true;
			this.NotifyLockChanged(key, true);
		}
		public void EndLoading(string key)
		{
			this.lockStates[key] = false;
			this.NotifyLockChanged(key, false);
		}
		private void NotifyLockChanged(string key, bool locked)
		{
			EventBus.Broadcast(MessageKeys.GuiLockChanged, new NameRecord
			{
				Name = key,
				Flag = locked
			});
			// Keys without ShowTinyLoading broadcast only and never touch the indicator.
			if (!UnlockManager.settings[key].ShowTinyLoading)
			{
				return;
			}
			// The indicator is created when needed and kept while any showing lock is held. It is hidden
			// only when none remain.
			foreach (KeyValuePair<string, bool> current in this.lockStates)
			{
				// For example, with locks A and B both showing the indicator and both begun,
				// ending A keeps the indicator because B is still true; ending B then hides it.
				if (current.Value && UnlockManager.settings[current.Key].ShowTinyLoading)
				{
					if (this.tinyLoading == null)
					{
						this.tinyLoading = GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(null, GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
					}
					return;
				}
			}
			GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
			this.tinyLoading = null;
		}
	}
}
