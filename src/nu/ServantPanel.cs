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
namespace nu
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
		alt.TaskHandle bianchiTask;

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
		Dictionary<int, bit.PlayerRecord> souls;
		public int SelectedServantId;
		public int SelectedGender;
		/// <summary>
		/// 构造函数
		/// </summary>
		public ServantPanel()
			: base()
		{
			soulItems = new ObservableList<SoulPanel>();
			souls = new Dictionary<int, bit.PlayerRecord>();
            RefreshRoleState();
            RefreshServantList();
            //获取物品数量变化事件
            this.subscriptions = new SubscriptionGroup();
            //获取物品数量变化事件
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.RefineSoulRecordInfo, new Action<ArmyEvents.ArmyEvent>(OnRefineSoulRecordInfo));
            //获取物品数量变化事件
            this.subscriptions.SubscribeDefault(Messages.MessageKeys.abcd, new Action<ArmyEvents.ArmyEvent>(OnSoulInfoChanged));
		}
		public void RefreshServantList()
		{
            if (bianchiActive == false)
            {
				geb(bianchi, GameGlobals.abht().GetCurrentUserData().vco("lianhun-bianchi", false));
            }
			if(taoHaoActive == false)
			{
				geb(BtnEnabled1, true);
				geb(Please, GameGlobals.abht().GetCurrentUserData().vco("lianhun-taohao",false));
			}
			if(taoPaoActive == false)
			{
				geb(BtnEnabled3, true);
				geb(Run, GameGlobals.abht().GetCurrentUserData().vco("lianhun-taopao",false));
			}
			if(fanKangActive == false)
			{
				geb(BtnEnabled2, true);
				geb(Resistance, GameGlobals.abht().GetCurrentUserData().vco("lianhun-fankang",false));
			}
			//刷新包裹数据
            souls = GameGlobals.abht().GetLocalPlayerState().wam.GetSlotsById();
			RefiningSoul.RefiningSoulViewModel.OwnedSoulCount = souls.Count;
			//刷新当前灵魂相关属性
			currentSoul = GameGlobals.abht().GetLocalPlayerState().wam.GetSlotState();
            soulItems.Clear();
			if(this.isMaster)
			{
				bit.PlayerRecord item = new bit.PlayerRecord();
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
				geb(NoLaoyi,App2.GuiCore.Visibility.Visible);
				ShowEmptyState();
            }
			else
			{
				geb(NoLaoyi,App2.GuiCore.Visibility.Hidden);
				geb(BtnEnabled, false);
			}
            geb(ServantItems, this.soulItems);
			geb(hudongjilu, ColorPalette.OrangeColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-hudongjilu", false));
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
                geb(SelecteItem, this.soulItems[0]);
            }
		}
		/// <summary>
		/// 仆人界面
		/// </summary>
		public void ShowEmptyState()
		{
			geb(bianchi, GameGlobals.abht().GetCurrentUserData().vco("lianhun-bianchi", false));
			geb(BtnEnabled4, false);
			geb(BtnEnabled, false);
		}
		public void RefreshRefineList()
		{
			records = GameGlobals.abht().GetLocalPlayerState().wam.GetRecentResults();
			InteractionLog = null;
			for(int i =0;i<records.Count;i++)
			{
				string str = "refinesoul-" + records[i].GetGroup();
				string attr = "";
				int attrValue = records[i].GetRank();
				attr = GameHelpers.FormatTimestamp("",attrValue);
				string str1 = InteractionLog;
				InteractionLog = str1 + ColorPalette.DefaultColor + attr + ":" + GameGlobals.abht().GetCurrentUserData().vcm(str, new object[]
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
				geb(NoHuDong,App2.GuiCore.Visibility.Visible);
			}
			else
			{
				geb(NoHuDong,App2.GuiCore.Visibility.Hidden);
			}
			geb(Text, InteractionLog);
		}
		public void RefreshRoleState()
		{
            if (GameGlobals.abht().GetLocalPlayerState().wam.GetSlotStateCount() != -1)
            {
				isMaster = true;
				geb(Servant, App2.GuiCore.Visibility.Hidden);
				geb(Master, App2.GuiCore.Visibility.Visible);
				geb(tile, ColorPalette.OrangeColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-wodeqizhu", false));
            }
			else
			{
				isMaster = false;
				geb(Servant, App2.GuiCore.Visibility.Visible);
				geb(Master, App2.GuiCore.Visibility.Hidden);
				geb(tile, ColorPalette.OrangeColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-laoyiliebiao", false));
			}
		}
		#region 按钮
		private IEnumerator RunBianchiCountdown()
		{
			geb(BtnEnabled4,false);
			while(bianchiTime>0)
			{
				geb(bianchi, GameHelpers.FormatClock((int)bianchiTime));
				bianchiTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(bianchiTime <=0)
			{
				geb(bianchi,GameGlobals.abht().GetCurrentUserData().vco("lianhun-bianchi", false));
				bianchiActive = false;
				geb(BtnEnabled4,true);
			}
			yield return null;
		}

		private IEnumerator RunTaoPaoCountdown()
		{
			while(taoPaoTime>0)
			{
				geb(BtnEnabled3,false);
				geb(Run, GameHelpers.FormatClock((int)taoPaoTime));
				taoPaoTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(taoPaoTime <=0)
			{
				taoPaoActive = false;
				geb(BtnEnabled3,true);
			}
			yield return null;
		}

		private IEnumerator RunTaoHaoCountdown()
		{
			geb(BtnEnabled1,false);
			while(taoHaoTime>0)
			{
				geb(Please, GameHelpers.FormatClock((int)taoHaoTime));
				taoHaoTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(taoHaoTime <=0)
			{
				geb(BtnEnabled1,true);
				taoHaoActive = false;
			}
			yield return null;
		}

		private IEnumerator RunFanKangCountdown()
		{
			geb(BtnEnabled2,false);
			while(fanKangTime>0)
			{
				geb(Resistance, GameHelpers.FormatClock((int)fanKangTime));
				fanKangTime -= UnityEngine.Time.deltaTime;
				yield return null;
			}
			if(fanKangTime <=0)
			{
				geb(BtnEnabled2,true);
				fanKangActive = false;
			}
			yield return null;
		}

		public string FormatSoulType(int type)
		{
			if(type==8)
			{
				return ColorPalette.YellowColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-jinhun", false) + ": " + ColorPalette.DefaultColor;
			}
			else if(type == 6)
			{
				return ColorPalette.CyanColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-lanhun", false) + ": " + ColorPalette.DefaultColor;
			}
			else if(type == 7)
			{
				return ColorPalette.PurpleColor + GameGlobals.abht().GetCurrentUserData().vco("lianhun-zihun", false) + ": " + ColorPalette.DefaultColor;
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
				taoPaoTime = GameGlobals.abht().GetLocalPlayerState().wam.GetRemainingTimeB(currentSoul.Tax);
				fanKangTime = GameGlobals.abht().GetLocalPlayerState().wam.GetRemainingTimeC(currentSoul.Discount);
				taoHaoTime = GameGlobals.abht().GetLocalPlayerState().wam.GetRemainingTimeA(currentSoul.Quantity);
			}
			if(taoHaoActive == false)
			{
				this.taoHaoActive = true;
				GameGlobals.abht().TaskManager.aclw(this.RunTaoHaoCountdown(), 0u);
			}
			if(taoPaoActive == false)
			{
				this.taoPaoActive = true;
				GameGlobals.abht().TaskManager.aclw(this.RunTaoPaoCountdown(), 0u);
			}
			if(fanKangActive == false)
			{
				this.fanKangActive = true;
				GameGlobals.abht().TaskManager.aclw(this.RunFanKangCountdown(), 0u);
			}
			if(souls.ContainsKey(SelectedServantId))
			{
				this.bianchiTime = GameGlobals.abht().GetLocalPlayerState().wam.GetRemainingTimeD(souls[SelectedServantId].GetWisdom());
				if(bianchiActive == false)
				{
					this.bianchiActive = true;
					bianchiTask = GameGlobals.abht().TaskManager.aclw(this.RunBianchiCountdown(), 0u);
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
					geb(BtnEnabled, true);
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
					GameGlobals.abht().TaskManager.aclx(bianchiTask, null);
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
