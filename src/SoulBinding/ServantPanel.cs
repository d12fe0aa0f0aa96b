using System;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Text2;
using Client.Utilities;
using global::Dependency;
using SoulBinding;
namespace SoulBinding
{
	public class ServantPanel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// 活动物品列表
		/// </summary>
		public static BindableProperty ServantItems;
		/// <summary>
		/// 当前选中物品
		/// </summary>
		public static readonly BindableProperty SelecteItem;
        /// <summary>
        /// 标题
        /// </summary>
		public static BindableProperty tile;
        /// <summary>
        /// 互动物品标题
        /// </summary>
		public static BindableProperty hudongjilu;
        /// <summary>
        /// 物品描述
        /// </summary>
		public static BindableProperty Text;
        /// <summary>
        /// 变迟时间
        /// </summary>
		public static BindableProperty bianchi;
        /// <summary>
        /// 仆人
        /// </summary>
		public static BindableProperty Servant;
        /// <summary>
        /// 主人
        /// </summary>
		public static BindableProperty Master;
        /// <summary>
        /// 按钮状态
        /// </summary>
		public static BindableProperty BtnEnabled;

        /// <summary>
        /// 恳求
        /// </summary>
		public static BindableProperty Please;

        /// <summary>
        /// 反抗
        /// </summary>
		public static BindableProperty Resistance;

        /// <summary>
        /// 逃跑
        /// </summary>
		public static BindableProperty Run;

        /// <summary>
        /// 按钮状态
        /// </summary>
		public static BindableProperty BtnEnabled1;

        /// <summary>
        /// 按钮状态
        /// </summary>
		public static BindableProperty BtnEnabled2;

        /// <summary>
        /// 按钮状态
        /// </summary>
		public static BindableProperty BtnEnabled3;

        /// <summary>
        /// 按钮状态
        /// </summary>
		public static BindableProperty BtnEnabled4;
        /// <summary>
        /// 老医状态
        /// </summary>
		public static BindableProperty NoLaoyi;
        /// <summary>
        /// 互动记录状态
        /// </summary>
		public static BindableProperty NoHuDong;
		public static string InteractionLog;

        /// <summary>
        /// 当前物品集合
        /// </summary>
        ObservableList<SoulPanel> soulItems;

		SubscriptionGroup subscriptions;

		float bianchiTime;

		float taoHaoTime;
		float taoPaoTime;
		float fanKangTime;
		/// <summary>
		/// 是否变迟
		/// </summary>
		public bool bianchiActive;

		public bool taoHaoActive;
		public bool taoPaoActive;
		public bool fanKangActive;

        List<App.Wire.Contact.Contact2> records;

		public bool actionPending;
		TaskRuntime.TaskHandle bianchiTask;

		public static bool hasPendingAction;

		public static int pendingActionCode;

		bool isMaster;

		/// <summary>
		/// 当前灵魂
		/// </summary>
		public Catalog.Product currentSoul;
		/// <summary>
		/// 背包物品
		/// </summary>
		Dictionary<int, App.Protocol.PlayerRecord> souls;
		public int SelectedServantId;
		public int SelectedGender;
		/// <summary>
		/// 构造函数
		/// </summary>
		public ServantPanel()
			: base()
		{
			soulItems = new ObservableList<SoulPanel>();
			souls = new Dictionary<int, App.Protocol.PlayerRecord>();
            RefreshRoleState();
            RefreshServantList();
            //获取物品数量变化事件
            this.subscriptions = new SubscriptionGroup();
            //获取物品数量变化事件
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.RefineSoulRecordInfo, new Action<ArmyEvents.ArmyEvent>(OnRefineSoulRecordInfo));
            //获取物品数量变化事件
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.Servant_Info, new Action<ArmyEvents.ArmyEvent>(OnSoulInfoChanged));
		}
		public void RefreshServantList()
		{
            if (bianchiActive == false)
            {
				SetValue(bianchi, GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-bianchi", false));
            }
			if(taoHaoActive == false)
			{
				SetValue(BtnEnabled1, true);
				SetValue(Please, GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-taohao",false));
			}
			if(taoPaoActive == false)
			{
				SetValue(BtnEnabled3, true);
				SetValue(Run, GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-taopao",false));
			}
			if(fanKangActive == false)
			{
				SetValue(BtnEnabled2, true);
				SetValue(Resistance, GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-fankang",false));
			}
			//刷新包裹数据
            souls = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotsById();
			RefiningSoul.RefiningSoulViewModel.OwnedSoulCount = souls.Count;
			//刷新当前灵魂相关属性
			currentSoul = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotState();
            soulItems.Clear();
			if(this.isMaster)
			{
				App.Protocol.PlayerRecord item = new App.Protocol.PlayerRecord();
                item.SetLuck(currentSoul.Grade);
                item.lv = currentSoul.Length;
                item.SetVitality(currentSoul.Priority);
                item.name = currentSoul.Label;
                item.uid = currentSoul.Depth;
				soulItems.Add(new SoulPanel(item, isMaster));
                App.Items2.ItemsControl.SetCanSelect(soulItems[0], false);
			}
			else
			{
				
				foreach (int num in souls.Keys)
				{
					soulItems.Add(new SoulPanel(souls[num], isMaster));
				}
			}
			if(this.soulItems.Count<=0)
            {
				SetValue(NoLaoyi,App2.GuiCore.Visibility.Visible);
				ShowEmptyState();
            }
			else
			{
				SetValue(NoLaoyi,App2.GuiCore.Visibility.Hidden);
				SetValue(BtnEnabled, false);
			}
            SetValue(ServantItems, this.soulItems);
			SetValue(hudongjilu, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-hudongjilu", false));
			RefreshRefineList();
			StartCountdowns();

			if(hasPendingAction)
			{
				for(int i= 0;i<soulItems.Count;i++)
				{
					if(SelectedServantId == soulItems[i].SoulUid)
					{
						soulItems[i].ShowRandomTalk(pendingActionCode);
					}
				}
			}
            if (soulItems.Count > 0)
            {
                SetValue(SelecteItem, this.soulItems[0]);
            }
		}
		/// <summary>
		/// 仆人界面
		/// </summary>
		public void ShowEmptyState()
		{
			SetValue(bianchi, GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-bianchi", false));
			SetValue(BtnEnabled4, false);
			SetValue(BtnEnabled, false);
		}
		public void RefreshRefineList()
		{
			records = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRecentResults();
			InteractionLog = null;
			for(int i =0;i<records.Count;i++)
			{
				string str = "refinesoul-" + records[i].GetGroup();
				string attr = "";
				int attrValue = records[i].GetRank();
				attr = GameHelpers.FormatTimestamp("",attrValue);
				string str1 = InteractionLog;
				InteractionLog = str1 + ColorPalette.DefaultColor + attr + ":" + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(str, new object[]
				{
						"attr1",ColorPalette.OrangeColor + records[i].attr1 + ColorPalette.DefaultColor,
						"type",FormatSoulType(records[i].GetScore()) + " ",
						"attr2",ColorPalette.GreenColor + records[i].attr2 + ColorPalette.DefaultColor,
						"attr3",ColorPalette.OrangeColor + records[i].attr3 + ColorPalette.DefaultColor,
					}
				) + "\n"; 
			}
			if(records.Count<=0)
			{
				SetValue(NoHuDong,App2.GuiCore.Visibility.Visible);
			}
			else
			{
				SetValue(NoHuDong,App2.GuiCore.Visibility.Hidden);
			}
			SetValue(Text, InteractionLog);
		}
		public void RefreshRoleState()
		{
            if (GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSlotStateCount() != -1)
            {
				isMaster = true;
				SetValue(Servant, App2.GuiCore.Visibility.Hidden);
				SetValue(Master, App2.GuiCore.Visibility.Visible);
				SetValue(tile, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-wodeqizhu", false));
            }
			else
			{
				isMaster = false;
				SetValue(Servant, App2.GuiCore.Visibility.Visible);
				SetValue(Master, App2.GuiCore.Visibility.Hidden);
				SetValue(tile, ColorPalette.OrangeColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-laoyiliebiao", false));
			}
		}
		#region 按钮
		private IEnumerator RunBianchiCountdown()
		{
			SetValue(BtnEnabled4,false);
			while(bianchiTime>0)
			{
				SetValue(bianchi, GameHelpers.FormatClock((int)bianchiTime));
				bianchiTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(bianchiTime <=0)
			{
				SetValue(bianchi,GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-bianchi", false));
				bianchiActive = false;
				SetValue(BtnEnabled4,true);
			}
			yield return null;
		}

		private IEnumerator RunTaoPaoCountdown()
		{
			while(taoPaoTime>0)
			{
				SetValue(BtnEnabled3,false);
				SetValue(Run, GameHelpers.FormatClock((int)taoPaoTime));
				taoPaoTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(taoPaoTime <=0)
			{
				taoPaoActive = false;
				SetValue(BtnEnabled3,true);
			}
			yield return null;
		}

		private IEnumerator RunTaoHaoCountdown()
		{
			SetValue(BtnEnabled1,false);
			while(taoHaoTime>0)
			{
				SetValue(Please, GameHelpers.FormatClock((int)taoHaoTime));
				taoHaoTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(taoHaoTime <=0)
			{
				SetValue(BtnEnabled1,true);
				taoHaoActive = false;
			}
			yield return null;
		}

		private IEnumerator RunFanKangCountdown()
		{
			SetValue(BtnEnabled2,false);
			while(fanKangTime>0)
			{
				SetValue(Resistance, GameHelpers.FormatClock((int)fanKangTime));
				fanKangTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(fanKangTime <=0)
			{
				SetValue(BtnEnabled2,true);
				fanKangActive = false;
			}
			yield return null;
		}

		public string FormatSoulType(int type)
		{
			if(type==8)
			{
				return ColorPalette.YellowColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-jinhun", false) + ": " + ColorPalette.DefaultColor;
			}
			else if(type == 6)
			{
				return ColorPalette.CyanColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-lanhun", false) + ": " + ColorPalette.DefaultColor;
			}
			else if(type == 7)
			{
				return ColorPalette.PurpleColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-zihun", false) + ": " + ColorPalette.DefaultColor;
			}
			return "";
		}
		#endregion
		public void Dispose()
		{
			if (subscriptions != null)
            {
                subscriptions.UnsubscribeAll();
            }
		}
		public void StartCountdowns()
		{
			if(currentSoul != null)
			{
				taoPaoTime = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRemainingTimeB(currentSoul.Tax);
				fanKangTime = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRemainingTimeC(currentSoul.Discount);
				taoHaoTime = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRemainingTimeA(currentSoul.Quantity);
			}
			if(taoHaoActive == false)
			{
				this.taoHaoActive = true;
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.RunTaoHaoCountdown(), 0u);
			}
			if(taoPaoActive == false)
			{
				this.taoPaoActive = true;
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.RunTaoPaoCountdown(), 0u);
			}
			if(fanKangActive == false)
			{
				this.fanKangActive = true;
				GameGlobals.GetInstance().TaskManager.StartCoroutine(this.RunFanKangCountdown(), 0u);
			}
			if(souls.ContainsKey(SelectedServantId))
			{
				this.bianchiTime = GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetRemainingTimeD(souls[SelectedServantId].GetWisdom());
				if(bianchiActive == false)
				{
					this.bianchiActive = true;
					bianchiTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.RunBianchiCountdown(), 0u);
				}
			}
		}

		protected override void OnPropertyChanged(BindableProperty a, object b, object c)
		{
			base.OnPropertyChanged(a, b, c);
			if (a == SelecteItem)
			{
				SoulPanel clr = c as SoulPanel;
				if (clr != null)
				{
					this.SelectedServantId = clr.SoulUid;
					this.SelectedGender = clr.Gender;
					StartCountdowns();
					SetValue(BtnEnabled, true);
					actionPending = false;
				}
			}
		}

		
        void OnRefineSoulRecordInfo(ArmyEvents.ArmyEvent a)
        {
            RefreshRefineList();
        }
        private void OnSoulInfoChanged(ArmyEvents.ArmyEvent a)
        {
            RefreshRoleState();
            RefreshServantList();
            StartCountdowns();
			if(actionPending ==true)
			{
				this.bianchiTime = 0;
				ShowEmptyState();
				if(bianchiTask!=null && !bianchiTask.__n37f32c1df4678b7211424bea() )
				{
					GameGlobals.GetInstance().TaskManager.StopTask(bianchiTask, null);
					bianchiActive = false;
				}
				actionPending = false;
			}
        }

		static ServantPanel()
		{
			ServantItems = BindableProperty.Register("ServantItems", typeof(ObservableList<SoulPanel>), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			SelecteItem = BindableProperty.Register("SelecteItem", typeof(SoulPanel), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			tile = BindableProperty.Register("tile", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			hudongjilu = BindableProperty.Register("hudongjilu", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			Text = BindableProperty.Register("Text", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			bianchi = BindableProperty.Register("bianchi", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			Servant = BindableProperty.Register("Servant", typeof(App2.GuiCore.Visibility), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
			Master = BindableProperty.Register("Master", typeof(App2.GuiCore.Visibility), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			Please = BindableProperty.Register("Please", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			Resistance = BindableProperty.Register("Resistance", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			Run = BindableProperty.Register("Run", typeof(string), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(null));
			BtnEnabled1 = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			BtnEnabled2 = BindableProperty.Register("BtnEnabled2", typeof(bool), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			BtnEnabled3 = BindableProperty.Register("BtnEnabled3", typeof(bool), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			BtnEnabled4 = BindableProperty.Register("BtnEnabled4", typeof(bool), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(false));
			NoLaoyi = BindableProperty.Register("NoLaoyi", typeof(App2.GuiCore.Visibility), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			NoHuDong = BindableProperty.Register("NoHuDong", typeof(App2.GuiCore.Visibility), typeof(ServantPanel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			hasPendingAction = false;
		}
	}
}
