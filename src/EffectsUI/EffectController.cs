/*
 * Tracks which UI highlight effects are active, and creates or destroys their Unity objects on the
 * main panel and the talisman panel. AddEffect records each type once in a master list and also
 * files it in a per-kind list. RefreshEffects turns the icon lists into icon effects while at most
 * one window is open. EnsureMainDock, CreateTalismanObjects and ShowTalismanEffect build the
 * talisman effects from the dock list. DestroyEffect takes types back out, and the constructor
 * subscribes two window messages whose handlers destroy the panel and dock effects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EffectsUI{
public class EffectController : AbstractModels.ModelBase {
	public enum EffectType {
		Null = 0,
		Talisman,
		LoginReward,
		FirstCharge,
		GrowingLine,
	}

	/// <summary>
	/// Master list of added types. AddEffect checks it, so each type is recorded and filed into a
	/// per-kind list at most once.
	/// </summary>
	private List<EffectType> _ListEffectType;
	/// <summary>
	/// Panel effects keyed by type. Only ShowTalismanEffect adds to it, and only under the Talisman
	/// key.
	/// </summary>
	private Dictionary<EffectType, GameObject> _DictUIEffect;
	// 主动按钮特效
	private GameObject _TalismanEffect;
	/// <summary>
	/// Dock objects built by CreateTalismanObjects, one per Talisman entry of the dock list on each
	/// call.
	/// </summary>
	private List<GameObject> _ListTalismanDockEffect;
	/// <summary>
	/// Types that want a dock effect. AddEffect puts only Talisman here.
	/// </summary>
	private List<EffectType> _ListUIDockEffectType;
	// 功能图片特效
	private GameObject _LoginRewardUIEffect;
	private List<EffectType> _ListLoginRewardEffectType;
	private GameObject _PileLandFirstUIEffect;
	private List<EffectType> _ListPileLandFirstEffectType;
	private GameObject _GrowingLineUIEffect;
	private List<EffectType> _ListGrowingLineEffectType;

	/// <summary>
	/// Holds the two subscriptions made in the constructor.
	/// </summary>
	private App.Events.Groups.SubscriptionGroup _DisposeProxy;

	public EffectController()
	{
		_ListEffectType = new List<EffectType>();
		_DictUIEffect = new Dictionary<EffectType, GameObject>();

		_ListUIDockEffectType = new List<EffectType>();
		_ListTalismanDockEffect = new List<GameObject>();

		_ListLoginRewardEffectType = new List<EffectType>();
		_ListPileLandFirstEffectType = new List<EffectType>();
		_ListGrowingLineEffectType = new List<EffectType>();

		_DisposeProxy = new App.Events.Groups.SubscriptionGroup();
		_DisposeProxy.SubscribeDefault(Messages.MessageKeys.WindowClose, OnSceneUnload);
		_DisposeProxy.SubscribeDefault(Messages.MessageKeys.WindowOpen, OnGc);
	}

	public void RefreshEffects()
	{
		Dictionary<System.Type, Ui.BaseWindow> view;
		// 有弹窗时不显示特效
		view = App.GameGlobals.Instance().GetGuiManager().GetOpenWindows(); //当前是否有弹框界面
		
		// More than one open window, or a loading scene, hides the icons. Unity's null check
		// treats a destroyed object as null, so the fields need no reset: the next refresh that
		// passes this test recreates each icon whose list is still non-empty.
		if (!(view.Count > 1) && !App.GameGlobals.Instance().GetGameFlow().m_isSceneLoading)
		{
			if(_ListLoginRewardEffectType.Count > 0)
			{
				ShowLoginRewardIcon();
			}
			if(_ListPileLandFirstEffectType.Count > 0)
			{
				ShowPileLandFirstIcon();
			}
			if(_ListGrowingLineEffectType.Count > 0)
			{
				ShowGrowingLineIcon();
			}
		}
		else
		{
			if( _LoginRewardUIEffect != null )
			{
				Object.Destroy(_LoginRewardUIEffect);
			}
			if( _PileLandFirstUIEffect != null )
				Object.Destroy(_PileLandFirstUIEffect);
			
			if(_GrowingLineUIEffect != null )
				Object.Destroy(_GrowingLineUIEffect);
		}
	}
	
	public void AddEffect(EffectType type)
	{
		Logging.DebugLog.LogInfo("AddEffectType: " + type);
		int index = _ListEffectType.FindIndex(et => et == type);
		
		// FindIndex gives -1 only for a new type, so a repeated add changes nothing. Null is
		// recorded but goes into no per-kind list.
		if(index == -1)
		{
			_ListEffectType.Add(type);
			
			switch (type)
			{
			case EffectType.Talisman:
				_ListUIDockEffectType.Add(type);
				EnsureMainDock();
				break;
			case EffectType.LoginReward:
				_ListLoginRewardEffectType.Add(type);
				break;
			case EffectType.FirstCharge:
				_ListPileLandFirstEffectType.Add(type);
				break;
			case EffectType.GrowingLine:
				_ListGrowingLineEffectType.Add(type);
				break;
			}
		}
	}
	
	private void ShowLoginRewardIcon()
	{
		// The creator returns null while the main panel is closed, which leaves the field null so
		// a later refresh tries again.
		if(_LoginRewardUIEffect == null)
			_LoginRewardUIEffect = CreateMainBtnPayMemberIconEffect("LoginRewardBtn");
	}
	
	private void ShowPileLandFirstIcon()
	{
		if(_PileLandFirstUIEffect == null)
		{
			_PileLandFirstUIEffect = CreateMainBtnPayMemberIconEffect("ShouChongJiangLi");
		}
	}
	
	private void ShowGrowingLineIcon()
	{
		if(_GrowingLineUIEffect == null)
		{
			_GrowingLineUIEffect = CreateMainBtnSoulStoneCharacterEffect();
		}
	}

	public void ShowTalismanEffect(EffectType type)
	{
		int index = _ListEffectType.FindIndex(et => et == type);
		
		// Only types already added get an effect. The Talisman panel must be open. Dictionary.Add
		// throws on an existing key, so the effect must be removed by DestroyEffect or
		// OnSceneUnload before it is shown again.
		if(index != -1)
		{
			Ui.BaseWindow view;
			switch (type)
			{
			case EffectType.Talisman:
				view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<Ui.Talisman.TalismanPanel>();
				_DictUIEffect.Add(EffectType.Talisman, CreateGuardTabsRadarEffect(view.FindChildElement("FaBao")));
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Every type leaves the type and dock lists; types without a panel effect also leave their
	/// icon list, leaving any shown icon until the next refresh.
	/// </summary>
	public void DestroyEffect(EffectType type)
	{
		Logging.DebugLog.LogInfo("DestroyUIEffect: " + type);
		
		if(_DictUIEffect.ContainsKey(type))
		{
			Object.Destroy(_DictUIEffect[type]);
			_DictUIEffect.Remove(type);
			
			_ListEffectType.Remove(type);
			_ListUIDockEffectType.Remove(type);
		}
		else
		{
			_ListEffectType.Remove(type);
			_ListUIDockEffectType.Remove(type);
			
			switch (type)
			{
			case EffectType.LoginReward:
				_ListLoginRewardEffectType.Remove(type);
				break;
			case EffectType.FirstCharge:
				_ListPileLandFirstEffectType.Remove(type);
				break;
			case EffectType.GrowingLine:
				_ListGrowingLineEffectType.Remove(type);
				break;
			}
		}
	}

	private void OnSceneUnload(ArmyEvents.ArmyEvent argv)
	{
		// Runs only when at most one window is left. Clear lets ShowTalismanEffect add the
		// Talisman key again.
		if(App.GameGlobals.Instance().GetGuiManager().GetWindowCount()<=1)
		{
			foreach(KeyValuePair<EffectType, GameObject> kvp in _DictUIEffect)
			{
				if( kvp.Value != null )
					Object.Destroy(kvp.Value);
			}
			_DictUIEffect.Clear();
		}
	}

	private void OnGc(ArmyEvents.ArmyEvent argv)
	{
		// Destroys the dock objects whenever a window opens. Only ClearTalismanObjects empties the
		// list.
		foreach(GameObject go in _ListTalismanDockEffect)
		{
			Object.Destroy(go);
		}
	}

	public void EnsureMainDock()
	{
		// Builds the dock effect once, and only when a Talisman entry is pending and no effect
		// exists. With the main panel closed it returns, and a later call retries.
		if(_ListUIDockEffectType.Count > 0&&_TalismanEffect == null)
		{
			Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
			if(view==null){
				return;
			}
			_TalismanEffect = UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_MainUI01", view.FindChildElement ("LSDock"), new Vector2 (900, 569));
		}
	}
	
	public void CreateTalismanObjects()
	{
		// Each call appends, so two calls without ClearTalismanObjects in between create the
		// objects twice.
		for(int index = 0; index < _ListUIDockEffectType.Count; index++)
		{
			EffectType et = _ListUIDockEffectType[index];
			switch (et)
			{
			case EffectType.Talisman:
				_ListTalismanDockEffect.Add(CreateMagicWeaponSaddleRadarEffect("Talisman"));
				break;
			}
		}
	}
	
	public void HideMainDock()
	{
		if(_TalismanEffect != null)
		{
			// The field is not reset. Unity's null check then reports it as null, so
			// EnsureMainDock can rebuild the effect.
			Object.Destroy(_TalismanEffect.gameObject);
		}
	}
	
	public void ClearTalismanObjects()
	{
		foreach (GameObject go in _ListTalismanDockEffect ) 
		{
			Object.Destroy(go);
		}
		_ListTalismanDockEffect.Clear();
	}

	private GameObject CreateMainBtnLoginRewardIconEffect(string name)
	{
		Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
		
		if(view == null)
		{
			return null;
		}
		
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_Vip", view.FindChildElement(name), new Vector2 (32, 33));
	}
	
	private GameObject CreateMainBtnPayMemberIconEffect(string name)
	{
		Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
		
		if(view == null)
		{
			return null;
		}
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_Login_reward01", view.FindChildElement(name), new Vector2 (32, 33));
	}
	
	private GameObject CreateMainBtnSoulStoneCharacterEffect()
	{
		Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
		
		if(view == null)
		{
			return null;
		}
		// Attaches to the panel itself rather than to a named child element.
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_SoulStoneCharacter",view, new Vector2 (70, 61));
	}

	private GameObject CreateMainBtnTalismanEffect(string name)
	{
		Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
		
		if(view == null)
		{
			return null;
		}
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_MainUI02", view.FindChildElement(name), new Vector2 (45, 45));
	}

	private GameObject CreateGuardSaddleRadarEffect(Widgets.GuiElement argv)
	{
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_Saddle01", argv, new Vector2 (41, 20));
	}
	
	private GameObject CreateMagicWeaponSaddleRadarEffect(string name)
	{
		// The view is used without a null check, so the main panel must be open.
		Ui.BaseWindow view  = App.GameGlobals.Instance().GetGuiManager().GetWindow<MainUi.MainUiPanel>();
		
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_MainUI02", view.FindChildElement(name), new Vector2 (60, 68));
	}
	
	private GameObject CreateMagicWeaponMagicEffect(Widgets.GuiElement argv)
	{
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_MagicWeapon", argv, new Vector2 (55, 22));
	}
	
	private GameObject CreateGuardTabsRadarEffect(Widgets.GuiElement argv)
	{
		return UiFactories.WidgetFactory.CreateEffect ("Comm/Comm_Tabs01", argv, new Vector2 (55, 22));
	}
}
}
