using System.Collections.Generic;
using UnityEngine;

namespace App.Battle3
{
	/// <summary>
	/// Battle unit state filled from server reports; hit points, max hit points and inspire are
	/// read through getters only.
	/// </summary>
	public class UnitStatus:AbstractModels.ModelBase
	{
		public Game.Geometry.Point2D          Avatar;
		private int    __hp;
		private int    __maxHp;

		public List<int> skillIds;
		
		public int Energy;
		public bool IsVisible;
		public bool IsLocked;
		private bool _isDead;
		
		public int Level;
		public int Rank;
		public int Cost;
		
		public GameObject				ViewObject;
		public List<App.Messages.Profile.ProfileRecord> Effects;
		private int _inspire;

		public List<Game.Items4.ItemStack> cards;
		
		private int _startTime;
		public int Score;
		public int Reserve;
		// World boss state the boss panels keep here between openings: auto battle, which way the
		// panel slides, the scene's boss collider, the damage dealt to the boss, and the activity
		// window and boss id the panel read from the activity table.
		public bool IsAutoBattle;
		public bool IsMovingRight;
		public GameObject BossCollider;
		public int TotalDamage;
		public int BeginTime;
		public int EndTime;
		public int BossId;

		public UnitStatus()
		{
			// Starts at 1 rather than 0, so a ratio of current to max hit points cannot divide by
			// zero before the first report.
			__maxHp = 1;
			skillIds = new List<int>();
		}

		public void Initialize()
		{
			
		}

		public void ApplyHp(IdOnlyProto.SingleValue data)
		{
			__hp = data.Value;
			// Zero or negative hit points mark the unit dead; any positive value clears the flag
			// again.
			if (__hp <= 0)
			{
				_isDead    = true;
				return;
			}
			_isDead = false;
		}

		public void AssignCards(List<Game.Items4.ItemStack> list)
		{
			cards = list;
		}

		public void SetCards(List<Game.Items4.ItemStack> value)
		{
			cards = value;
		}

		public List<Game.Items4.ItemStack> GetCards()
		{
			return cards;
		}

		public void LoadFrom(ProgressProto.ProgressReport data)
		{
			// Energy is capped at the value GetElapsedSeconds returns; for example, 12 pending with a cap of 10
			// stores 10.
			if (data.Pending < GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds()) {
				Energy = data.Pending;
			} else {
				Energy = GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds();
			}
			__hp     = data.Processed;
			__maxHp  = data.Total;
			_inspire = data.Skipped;
			// When vut is true the update stops after the stats, so skills, start time and score
			// keep their earlier values.
			if (GameGlobals.GetInstance().GetBattleManager().IsBattleActive) {
				return;
			}
			skillIds = data.Codes;
			_startTime = data.starttime;
			Score = data.Failed;
		}
		
		public bool IsTimedOut() {
			// True once 180 or more units of the GetElapsedSeconds value have passed since the start time.
			return GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds() - _startTime >= 180;
		}
		public void HandleEvent(ArmyEvents.ArmyEvent msg)
        {
			
        }

		public int GetStartTime(){
			return _startTime;
		}

		public bool GetIsDead(){
			return _isDead;
		}

		public void SetIsDead(bool value){
			_isDead = value;
		}
        
        public int MaxHp
        {
            get { return __maxHp; }
        }

		public int GetCurrentHp(){
			return __hp;
		}
        
        public int Inspire
        {
            get { return _inspire; }
        }

		// The object that blocks the boss while the player waits to start or to revive (BossPanel
		// raises and lowers it): the view object this state holds, made on first use when the
		// scene gave none, so its active state is what the panel set.
		public GameObject ReviveMask
		{
			get
			{
				if (ViewObject == null)
				{
					ViewObject = new GameObject("ReviveMask");
				}
				return ViewObject;
			}
		}
	}
}
