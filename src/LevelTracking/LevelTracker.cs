/*
 * Computes a value that grows with server time from a stored start time and base. RefreshLevel
 * broadcasts a change message when the computed value differs from the cached one. LoadState must
 * run first so that the start and base are set.
 */
using UnityEngine;

namespace LevelTracking {
internal class LevelTracker : AbstractModels.ModelBase {
	private int Hunshi_Startime;
	private int oldVenus;
	private int mVenusPoint;
	
	public void RefreshLevel()
	{
		int tmp = CalculateLevel();
		int reduceVenus = mVenusPoint;
		
		if(tmp != mVenusPoint)
		{			
			mVenusPoint = tmp;
			
			App.Events.EventBus.Broadcast(Messages.MessageKeys.MainPlayerVitChanged, new LevelMessages.LevelChangedMessage() { NewLevel = mVenusPoint, OldLevel = reduceVenus });
		}
	}
	
	public void LoadState(App.Headers.Header2 argv)
	{
		Hunshi_Startime = argv.GetFlags();
		oldVenus = argv.GetTimestamp();
	}
	
	public int CalculateLevel()
	{
		// Every 1800 seconds adds 5, and the clamp keeps the total between 0 and 120; for example,
		// 3600 s elapsed gives 10, and the base is then added.
		return UnityEngine.Mathf.Clamp((int)((App.GameGlobals.Instance().GetLocalLogic().GetServerTime() - Hunshi_Startime) / 1800f * 5), 0, 120) + oldVenus;
	}
	
	public int GetCurrentValue()
	{
		return mVenusPoint;
	}
}
}
