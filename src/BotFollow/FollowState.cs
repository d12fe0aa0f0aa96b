/*
 * Bot state that chases the main player: every Update issues a ground move to the player's
 * transform position and, once the follow timeout has elapsed, requests Back.
 */
using x.Game;
using App;
using UnityEngine;
using Actor;
using BotControl;
using BotStates;

namespace BotFollow
{
	public class FollowState : IBotState
	{
		BotController m_bot;
		float m_followTimer = 0;
		
		public FollowState( BotController bot )
		{
			m_bot = bot;
		}
		
		public void OnEnter( BotStateType oldState )
		{
			
		}
		
		public void OnExit( BotStateType newState )
		{
			
		}
		
		public void Update()
		{
			m_followTimer += Time.deltaTime;
			// The timer resets after the switch, and the move below still runs in this same frame.
			if ( m_followTimer > m_bot.GetFollowTimeout() )
			{
				m_bot.ChangeState( BotStateType.State_Back );
				m_followTimer = 0.0f;
			}
			
			var player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
			m_bot.bot.MoveToGround( player.GetTransform().position, null );
		}
	}
}
