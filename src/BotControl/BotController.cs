/*
 * Owns a bot's state machine: the constructor records the actor's start position as home,
 * registers one IBotState per BotStateType and enters Free. The active state is ticked through
 * UpdateCurrentState, and the states request transitions through ChangeState, reading tuning
 * values such as arrive distance and follow timeout from this controller.
 */
using AbstractModels;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using Actor;
using BotStates;
using BotFollow;
using BotBack;
using Bots;
using NullBots;
using Models;
using App.Events;
using Messages;
using App;
using Models.Stage;

namespace BotControl
{
	public class BotController: ModelBase
	{
		/// <summary>
		/// Threshold that BackState compares against the player-to-home distance; defaults to 15.
		/// </summary>
		public float 	arriveDistance = 15f;
		public float 	battleRange = 40f;
		public float    patrolRadius = 10f;
		/// <summary>
		/// Seconds that FollowState accumulates from Time.deltaTime before it requests Back;
		/// defaults to 1.
		/// </summary>
		public float 	followTimeout = 1.0f;
		
		Dictionary<BotStateType, IBotState> m_stateDic;
		BotStateType m_curStateType;
		
		public ActorController bot;
		public Vector3 homePosition;
		
		public BotController( ActorController _hero )
		{
			bot		 = _hero;
			homePosition	 = bot.GetPosition();
			m_stateDic	 = new Dictionary<BotStateType, IBotState>();
			m_stateDic.Add( BotStateType.State_Free, new RoamingBot( this ) );
			m_stateDic.Add( BotStateType.State_Follow, new FollowState( this ) );
			m_stateDic.Add( BotStateType.State_Back, new BackState( this ) );
			m_stateDic.Add( BotStateType.State_Battle, new InertBot( this ) );
			// All registrations must come first, since ChangeState indexes the dictionary for both
			// the current type and the target type.
			ChangeState( BotStateType.State_Free );
		}		
		
		public void UpdateCurrentState()
		{
			m_stateDic[m_curStateType].Update();
		}
		
		/// <summary>
		/// Calls the old state's OnExit with the target, then the new state's OnEnter with the old
		/// type, and only then stores the new type. Entering Free also broadcasts AiCallFriends
		/// with a StageRecord, but only when the actor's player state id is nonzero.
		/// </summary>
		public void ChangeState( BotStateType stateType )
		{
			if ( !CanTransition( stateType ) )
				return;
			var curState = m_stateDic[m_curStateType];
			curState.OnExit( stateType );
			var newState = m_stateDic[stateType];
			newState.OnEnter( m_curStateType );
			m_curStateType = stateType;
			if ( m_curStateType == BotStateType.State_Free )
			{
				if ( bot.GetActorInfo().m_curPlayerStateId != 0 )
				{
					var msg = new StageRecord();
					msg.Stage = bot.GetActorInfo().m_curPlayerStateId;
					EventBus.Broadcast( MessageKeys.AiCallFriends, msg );
				}
			}
		}
		
		/// <summary>
		/// Runs the same exit-then-enter sequence as ChangeState with Follow as the target, without
		/// the Free broadcast.
		/// </summary>
		public void SwitchToFollow()
		{
			if ( !CanTransition( BotStateType.State_Follow ) )
				return;
			var curState = m_stateDic[m_curStateType];
			curState.OnExit( BotStateType.State_Follow );
			var newState = m_stateDic[BotStateType.State_Follow];
			newState.OnEnter( m_curStateType );
			m_curStateType = BotStateType.State_Follow;
		}
		
		public void ResetToFree()
		{
			ChangeState( BotStateType.State_Free );
		}
		
		/// <summary>
		/// Always returns true, so the guards in ChangeState and SwitchToFollow never block a
		/// transition.
		/// </summary>
		public bool CanTransition( BotStateType type )
		{
			return true;
		}
		
		public float GetArriveDistance()
		{
			return arriveDistance;
		}
		
		public void SetArriveDistance( float followMinDistance )
		{
			arriveDistance = followMinDistance;
		}
		
		public float GetBattleRange()
		{
			return battleRange;
		}
		
		public float GetPatrolRadius()
		{
			return patrolRadius;
		}
		
		public void SetPatrolRadius( float findMaxTime )
		{
			patrolRadius = findMaxTime;
		}
		
		public float GetFollowTimeout()
		{
			return followTimeout;
		}
		
		public void SetFollowTimeout( float backMinDistance )
		{
			followTimeout = backMinDistance;
		}
		
		/// <summary>
		/// Only calls OnExit on the current state; m_curStateType stays unchanged and no OnEnter
		/// follows.
		/// </summary>
		public void ForceFreeState()
		{	
			m_stateDic[m_curStateType].OnExit( BotStateType.State_Free );
		}
	}
}
