using App.Net.Events;
using Game.Requirements;

namespace Activity.Records
{
	/// <summary>
	/// One activity record.
	/// </summary>
	public class ActivityRecord
	{
		public TimedEvent Config;
		public int Id;
		public int Number;
		public int Limit;
		public int Threshold;
		public int Type;
		public int Progress;

		// Progress counts the uses and Limit caps them (see ActivityManager.CanProgress).
		public int UsedCount { get { return Progress; } }
		public int MaxCount { get { return Limit; } }
		// The sign-in panel names the limit Target.
		public int Target { get { return Limit; } }

		/// <summary>
		/// Limit takes the requirement's threshold and Threshold takes its limit; code elsewhere
		/// relies on this field mapping.
		/// </summary>
		public ActivityRecord(Requirement requirement)
		{
			Id = requirement.GetId();
			Number = requirement.number;
			Limit = requirement.GetThreshold();
			Threshold = requirement.GetLimit();
			Progress = requirement.GetCap();
			Type = requirement.type;
		}

		/// <summary>
		/// The activity's start and end times come from its configuration row: Config when one
		/// was given, else the activity table's row for Id.
		/// </summary>
		public int GetBeginTime()
		{
			return GetConfig().starttime;
		}

		public int GetEndTime()
		{
			return GetConfig().endtime;
		}

		private TimedEvent GetConfig()
		{
			if (Config == null)
			{
				Config = App.GameGlobals.GetInstance().GetDataManager().GetActivityTable().GetItem(Id).Value;
			}
			return Config;
		}
	}
}
