/*
 * Builds one bindable list row for an enemy soul from a PlayerStats record. It follows the
 * captured-soul row but uses talk ids 1 and 2, the "LV  " and " : " text formats, and a one-in-two
 * talk chance. The constructor fills the display properties, chooses GendarIcon and the talk id
 * from GetGold(), and may call ShowRandomTalk. ShowRandomTalk sets a localized bubble text and
 * starts RunTalk through the global TaskManager, which shows the bubble for about five seconds of
 * frame time, hides it and clears SoulBinding.ServantPanel.hasPendingAction.
 */
using System.Collections;
using UnityEngine;
using global::Dependency;
using global::App.Bindings.Sources;
using global::Heroes;
using App;
using App.Bindings2;
using App.Text2;
using Config;
using Visibility = App2.GuiCore.Visibility;

namespace EnemySouls
{
public class EnemySoulItem : ViewModelBase
{
	static EnemySoulItem()
	{
	}
	public static BindableProperty Quality = BindableProperty.Register("Quality" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata("null"));
	public static BindableProperty Icon = BindableProperty.Register("icon" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata("null"));
	public static BindableProperty Name = BindableProperty.Register("name" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata(null));
	public static BindableProperty Lv = BindableProperty.Register("lv" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata(null));
	public static BindableProperty FightingCapacity = BindableProperty.Register("fightingcapacity" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata(null));
	public static BindableProperty Identity = BindableProperty.Register("Identity" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata(null));
	public static BindableProperty Talk = BindableProperty.Register("Talk" , typeof (Visibility), typeof (EnemySoulItem), new PropertyMetadata(Visibility.Hidden));
	public static BindableProperty TalkDes = BindableProperty.Register("TalkDes" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata(null));
	public static BindableProperty GendarIcon = BindableProperty.Register("GendarIcon" , typeof (string), typeof (EnemySoulItem), new PropertyMetadata("null"));
/// <summary>
/// Left at 0 for a null record; copied into ArrestViewModel.SelectedItemId when this row is chosen
/// in the enemy list.
/// </summary>
public int SoulId;
private int TalkId;
/// <summary>
/// _data is read again after the null guard; a null record uses the first talk id.
/// </summary>
public EnemySoulItem(PlayerStats _data)
       {
		if (_data != null) 
		{
		this.SoulId = _data.uid;
		SetValue(Name,ColorPalette.PurpleColor + _data.name);
		SetValue(Lv,"LV  " + _data.lv);
		// GetSoulBadgeKey turns the GetHealth() value into the string bound as Quality.
		SetValue(Quality, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSoulBadgeKey(_data.GetHealth()));
        SetValue(Icon,GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(_data.GetExperience()).Value.icon, _data.GetGold()));
		SetValue(FightingCapacity, GameGlobals.GetInstance().GetCurrentUserData().Localize("fightingcapacity") + " : " + _data.GetMana());
		SetValue(Identity, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-shenfen") + " : " + GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetFusionModeText(_data.GetStamina()));
		}
		if (_data == null || _data.GetGold()==0) 
			{
			TalkId = 1;
			SetValue(GendarIcon,"xingbienan");
			}
		else
			{
			TalkId = 2;
			SetValue(GendarIcon,"xingbienv");
			}
		// Range(1,3) yields 1 or 2, so a talk bubble starts for about half of the rows, twice the
		// rate of captured-soul rows.
		int k = UnityEngine.Random.Range(1,3);
		if (k==1) 
			{
			ShowRandomTalk(TalkId);
			}
       }
	public void ShowRandomTalk(int ll)
	{
	float time=5f;
	int p = UnityEngine.Random.Range(1,5);
	// Example: a record with GetGold() of 0 gives ll of 1, and a p of 4 then gives
	// lianhun-qipaoshuohua-1-4.
	string ss="lianhun-qipaoshuohua-"+ll+"-"+p;
	SetValue(TalkDes,GameGlobals.GetInstance().GetCurrentUserData().Localize(ss));
	GameGlobals.GetInstance().TaskManager.StartCoroutine(RunTalk(time), 0u);
	}
	IEnumerator RunTalk(float time)
	{
	SetValue(Talk,Visibility.Visible);
	while(time>0)
		{
		time -= Time.deltaTime;
		yield return null;
		}
	// Reached once the countdown is at or below zero; hiding Talk and clearing hasPendingAction
	// happen together here.
	if (time<=0) 
		{
		SetValue(Talk,Visibility.Hidden);
		SoulBinding.ServantPanel.hasPendingAction=false;
		}
	yield return null;
	}
}
}
