/*
 * Builds one bindable list row for a captured soul from a PlayerStats record. The constructor
 * formats the name, level, badge key, icon, fighting capacity and identity text, then picks the
 * GendarIcon key and a talk id from the value of GetGold(). With a one-in-four chance it calls
 * ShowRandomTalk right away. ShowRandomTalk sets a localized bubble text and starts RunTalk on the
 * global TaskManager. RunTalk shows the bubble for about five seconds of frame time, then hides it
 * and clears SoulBinding.ServantPanel.hasPendingAction.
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

namespace CapturedSouls
{
public class CapturedSoulItem : ViewModelBase
{
	static CapturedSoulItem()
	{
	}
	public static BindableProperty Quality = BindableProperty.Register("Quality" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata("null"));
	public static BindableProperty Icon = BindableProperty.Register("icon" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata("null"));
	public static BindableProperty Name = BindableProperty.Register("name" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata(null));
	public static BindableProperty Lv = BindableProperty.Register("lv" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata(null));
	public static BindableProperty FightingCapacity = BindableProperty.Register("fightingcapacity" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata(null));
	public static BindableProperty Identity = BindableProperty.Register("Identity" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata(null));
	public static BindableProperty Talk = BindableProperty.Register("Talk" , typeof (Visibility), typeof (CapturedSoulItem), new PropertyMetadata(Visibility.Hidden));
	public static BindableProperty TalkDes = BindableProperty.Register("TalkDes" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata(null));
	public static BindableProperty GendarIcon = BindableProperty.Register("GendarIcon" , typeof (string), typeof (CapturedSoulItem), new PropertyMetadata("null"));
/// <summary>
/// Copied from _data.uid and left at 0 for a null record; ArrestViewModel copies it into
/// SelectedItemId when this row is selected.
/// </summary>
public int SoulId;
private int TalkId;
/// <summary>
/// The gender check below treats a null _data the same as gender 0.
/// </summary>
public CapturedSoulItem(PlayerStats _data)
       {
		if (_data != null) 
		{
		this.SoulId = _data.uid;
		SetValue(Name,ColorPalette.PurpleColor + _data.name);
		SetValue(Lv,"LV:" + _data.lv);
		SetValue(Quality, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSoulBadgeKey(_data.GetHealth()));
        // GetGold() is passed to ApplySex here and also chooses GendarIcon below, so one value
        // drives both the icon variant and the gender icon.
        SetValue(Icon,GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(_data.GetExperience()).Value.icon, _data.GetGold()));
		SetValue(FightingCapacity, GameGlobals.GetInstance().GetCurrentUserData().Localize("fightingcapacity") + ":" + _data.GetMana());
		SetValue(Identity, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-shenfen") + ":" + GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetFusionModeText(_data.GetStamina()));
		}
		if (_data == null || _data.GetGold()==0) 
			{
			TalkId = 3;
			SetValue(GendarIcon,"xingbienan");
			}
		else
			{
			TalkId = 4;
			SetValue(GendarIcon,"xingbienv");
			}
		// Random.Range with int arguments excludes the upper bound, so k is 1 to 4 and a talk
		// starts for about one row in four.
		int k = UnityEngine.Random.Range(1,5);
		if (k==1) 
			{
			ShowRandomTalk(TalkId);
			}
       }
	public void ShowRandomTalk(int ll)
	{
	float time=5f;
	int p = UnityEngine.Random.Range(1,5);
	// Example: ll of 3 and p of 2 give the key lianhun-qipaoshuohua-3-2; p runs from 1 to 4.
	string ss="lianhun-qipaoshuohua-"+ll+"-"+p;
	SetValue(TalkDes,GameGlobals.GetInstance().GetCurrentUserData().Localize(ss));
	GameGlobals.GetInstance().TaskManager.StartCoroutine(RunTalk(time), 0u);
	}
	IEnumerator RunTalk(float time)
	{
	SetValue(Talk,Visibility.Visible);
	while(time>0)
		{
		// Counting down by Time.deltaTime ties the five seconds to frame time, with one yield per
		// frame.
		time -= Time.deltaTime;
		yield return null;
		}
	if (time<=0) 
		{
		SetValue(Talk,Visibility.Hidden);
		SoulBinding.ServantPanel.hasPendingAction=false;
		}
	yield return null;
	}
}
}
