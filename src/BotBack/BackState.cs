/*
 * Bot state for returning home: each Update measures how far the main player stands from the
 * controller's homePosition, switching to Follow once within arrive distance and otherwise moving
 * the bot home.
 */
using x.Game;
using App;
using UnityEngine;
using Actor;
using BotControl;
using BotStates;
namespace BotBack
{
	public class BackState : IBotState
	{
		BotController m_bot;
		
		public BackState( BotController bot )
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
			var player = GameGlobals.GetInstance().GetActorManager().MainPlayer;
			var distance = m_bot.homePosition - player.GetPosition();
			
			var magnitude = distance.magnitude;
			if ( magnitude <= m_bot.GetArriveDistance() )
			{
				m_bot.ChangeState( BotStateType.State_Follow );
			}
			else 
			{
				// A failed move drops the bot to Free; any other move result is ignored.
				m_bot.bot.MoveToGround( m_bot.homePosition, delegate( MoveResult result ) {
					if ( result == MoveResult.MoveResult_Failed )
					{
						m_bot.ChangeState( BotStateType.State_Free );
					}
				});
			}
		}
	}
}
