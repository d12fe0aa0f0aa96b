/*
 * Bundles the flags that tell DependencyInfo_ActorConfig.RecoveryActor which animation groups and
 * skill clips to load for an actor, with one factory per kind of actor. Each flag gates the
 * matching anim key, and m_needSkill lists 1-based skill numbers whose clips are loaded; a null
 * list skips skill clips entirely.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
	public class ActorConfigInitInfo
	{
		public bool m_needNormalSkill;

		public bool m_needFidle;

		public bool m_needIdle;

		public bool m_needMove;

		public bool m_needDie;

		public bool m_needHit;

		public bool m_needStun;

		public bool m_needRush;

		public bool m_needCharge;

		public bool m_needDefence;

		/// <summary>
		/// Skill numbers are 1-based: entry 3 loads the clip for key animSkill_2 into slot 2.
		/// </summary>
		public int[] m_needSkill;

		public bool m_needFreeze;

		public bool m_needRides;

		public bool m_needRideIdles;

		public static ActorConfigInitInfo CreateIdleNpc()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needFidle = true
			};
		}

		public static ActorConfigInitInfo CreateVehicle()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needMove = true
			};
		}

		/// <summary>
		/// Turns every flag on; the caller's array is stored as given, and passing null leaves
		/// skill clips unloaded.
		/// </summary>
		public static ActorConfigInitInfo CreateBattleActor(int[] skills)
		{
			return new ActorConfigInitInfo
			{
				m_needNormalSkill = true,
				m_needFidle = true,
				m_needIdle = true,
				m_needMove = true,
				m_needDie = true,
				m_needHit = true,
				m_needStun = true,
				m_needRush = true,
				m_needCharge = true,
				m_needDefence = true,
				m_needSkill = skills,
				m_needFreeze = true,
				m_needRides = true,
				m_needRideIdles = true
			};
		}

		/// <summary>
		/// Skill numbers 1 to 8 load skill clip slots 0 to 7.
		/// </summary>
		public static ActorConfigInitInfo CreateCutsceneNpc()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needFidle = true,
				m_needMove = true,
				m_needSkill = new int[]
				{
					1,
					2,
					3,
					4,
					5,
					6,
					7,
					8
				},
				m_needDie = true
			};
		}

		/// <summary>
		/// Only idle and ride-idle clips are loaded; the normal skill and all skill clips are
		/// skipped.
		/// </summary>
		public static ActorConfigInitInfo CreatePreviewActor()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needRideIdles = true
			};
		}

		public static ActorConfigInitInfo CreateBuildCharActor()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needMove = true,
				m_needSkill = new int[]
				{
					1,
					2,
					3,
					4,
					5,
					6,
					7,
					8
				}
			};
		}

		public static ActorConfigInitInfo CreateMainPlayer()
		{
			return new ActorConfigInitInfo
			{
				m_needFidle = true,
				m_needIdle = true,
				m_needMove = true,
				m_needSkill = new int[]
				{
					1,
					2,
					3,
					4,
					5,
					6,
					7,
					8
				},
				m_needRides = true,
				m_needRideIdles = true
			};
		}

		public static ActorConfigInitInfo CreateOtherPlayer()
		{
			return new ActorConfigInitInfo
			{
				m_needFidle = true,
				m_needIdle = true,
				m_needMove = true,
				m_needRides = true,
				m_needRideIdles = true
			};
		}

		public static ActorConfigInitInfo CreateMonster()
		{
			return new ActorConfigInitInfo
			{
				m_needIdle = true,
				m_needMove = true
			};
		}
	}
}
