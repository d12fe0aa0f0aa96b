/*
 * Builds a bindable panel for one PlayerRecord in one of two modes chosen by flag. With flag false
 * it takes the local logic clock minus GetAgility() as elapsed time and starts runTime to keep the
 * Cooling text ticking each frame. It also fills the badge, icon, name, level, a Hunpo line that
 * depends on GetStrength(), and the gender icon. With flag true it fills only the icon, name,
 * level and two labels. ShowRandomTalk and RunTalk show a localized bubble for about five seconds
 * and then clear SoulBinding.ServantPanel.hasPendingAction.
 */
using UnityEngine;
using System.Collections;
using global::Dependency;
using global::App.Bindings.Sources;
using App.Protocol;
using App;
using App.Bindings2;
using App.Text2;
using Config;
using Client.Utilities;
using Visibility = App2.GuiCore.Visibility;
namespace SoulBinding
{
public class SoulPanel : ViewModelBase
{
	static SoulPanel(){}
	public static BindableProperty Quality = BindableProperty.Register("Quality" , typeof (string), typeof (SoulPanel), new PropertyMetadata("null"));
	public static BindableProperty Icon = BindableProperty.Register("icon" , typeof (string), typeof (SoulPanel), new PropertyMetadata("null"));
	public static BindableProperty Name = BindableProperty.Register("name" , typeof (string), typeof (SoulPanel), new PropertyMetadata(null));
	public static BindableProperty Lv = BindableProperty.Register("lv" , typeof (string), typeof (SoulPanel), new PropertyMetadata(null));
	public static BindableProperty Cooling = BindableProperty.Register("cooling" , typeof (string), typeof (SoulPanel), new PropertyMetadata(null));
	public static BindableProperty Hunpo = BindableProperty.Register("hunpo" , typeof (string), typeof (SoulPanel), new PropertyMetadata(null));
	public static BindableProperty Hun = BindableProperty.Register("hun" , typeof (string), typeof (SoulPanel), new PropertyMetadata("null"));
	public static BindableProperty Talk = BindableProperty.Register("Talk" , typeof (Visibility), typeof (SoulPanel), new PropertyMetadata(Visibility.Hidden));
	public static BindableProperty TalkDes = BindableProperty.Register("TalkDes" , typeof (string), typeof (SoulPanel), new PropertyMetadata(null));
	public static BindableProperty GendarIcon = BindableProperty.Register("GendarIcon" , typeof (string), typeof (SoulPanel), new PropertyMetadata("null"));
public int SoulUid;
public int Gender;
/// <summary>
/// Elapsed seconds; set once in the constructor and then advanced each frame by runTime.
/// </summary>
private float TimeXXX;
/// <summary>
/// Computed once from the starting TimeXXX and not updated as runTime advances it; for example, 900
/// seconds gives 900/300*3 = 9.
/// </summary>
public int HunpoAmount;
public SoulPanel(PlayerRecord _data,bool flag)
		{
		// A null record leaves every property at its registered default and starts no coroutine.
		if (_data != null) 
		{
		this.Gender = _data.GetLuck();
      	if (!flag) 
		{
		this.TimeXXX = GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds() - _data.GetAgility();
      	// Started before SoulUid and the other properties are set; runTime reads only TimeXXX.
      	GameGlobals.GetInstance().TaskManager.StartCoroutine(runTime(), 0u);
		this.SoulUid = _data.uid;
		SetValue(Quality,GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSoulBadgeKey(_data.GetStrength()));
		SetValue(Icon,GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(_data.GetVitality()).Value.icon, _data.GetLuck()));
		SetValue(Name,ColorPalette.PurpleColor + _data.name);
		SetValue(Lv,"Lv:" + _data.lv);
		this.HunpoAmount=(int)(this.TimeXXX/300*3);
			// Each GetStrength() value has its own multiplier over 300-second units: 0 uses 5, 1
			// uses 2 and 2 uses 1. The float result is truncated, so 899 seconds with value 0
			// gives 899/300*5 = 14.98, shown as 14. Any other value leaves Hunpo and Hun at their
			// defaults.
			if (_data.GetStrength()==2) 
			{
			SetValue(Hunpo,GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-jinhun") + ": " + (int)(this.TimeXXX/300 * 1));
			SetValue(Hun,"jinhun");
			}
			if (_data.GetStrength()==0) 
			{
			SetValue(Hunpo,GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-lanhun") + ": " + (int)(this.TimeXXX/300 * 5));
			SetValue(Hun,"lanhun");
			}
			if (_data.GetStrength()==1) 
			{
			SetValue(Hunpo,GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-zihun") + ": " + (int)(this.TimeXXX/300 * 2));
			SetValue(Hun,"zihun");
			}
		if (_data.GetLuck()==0) 
			{
			SetValue(GendarIcon,"xingbienan");
			}
		else
			{
			SetValue(GendarIcon,"xingbienv");
			}
		}else
		{
        // This branch sets no SoulUid, Quality or GendarIcon and starts no timer, and Cooling gets
        // only its label, with nothing after the colon.
        SetValue(Icon,GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(_data.GetVitality()).Value.icon, _data.GetLuck()));
		SetValue(Name,ColorPalette.PurpleColor + _data.name);
		SetValue(Lv,"Lv:" + _data.lv);
		SetValue(Cooling,GameGlobals.GetInstance().GetCurrentUserData().Localize("fightingcapacity") + " : ");
		SetValue(Hunpo,GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-shenfen") + " : " + GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-qizhu"));
		}
		}
	}
	public void ShowRandomTalk(int ll)
	{
	float time=5f;
	int p = UnityEngine.Random.Range(1,5);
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
	if (time<=0) 
		{
		SetValue(Talk,Visibility.Hidden);
		SoulBinding.ServantPanel.hasPendingAction=false;
		}
	yield return null;
	}
	IEnumerator runTime()
	{
	// The counter stops at 86400 seconds; a record whose start is already at or past that skips
	// the loop, so Cooling is never set.
	while(TimeXXX<86400)
		{
		SetValue(Cooling,GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-laoyishijian") + " : " + GameHelpers.FormatClock((int)TimeXXX));
		TimeXXX +=Time.deltaTime;
		yield return null;
		}
	yield return null;
	}
}
}
