/*
 * Attribute on UILock fields that sets how UnlockManager ends a lock automatically and whether
 * holding it shows the tiny loading indicator; by default, all of these are off.
 */
using System;
namespace x.Game.GUI
{
	public class UILockSettingAttribute : Attribute
	{
		public UILockSettingAttribute()
		{
			this.AutoUnlockEvent = "";
			this.ShowTinyLoading = false;
			this.AutoUnlockByErrors = new int[0];
			this.AutoUnlockByPacketType = new int[0];
		}
		public string AutoUnlockEvent
		{
			get;
			set;
		}
		public bool ShowTinyLoading
		{
			get;
			set;
		}
		public int[] AutoUnlockByErrors
		{
			get;
			set;
		}
		public int[] AutoUnlockByPacketType
		{
			get;
			set;
		}
	}
}
