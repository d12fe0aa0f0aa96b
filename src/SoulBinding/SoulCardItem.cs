using System;
using System.Collections;
using App;
using App.Bindings2;
using App.Text2;
using Client.Utilities;
using global::Dependency;
using Game.Host;
namespace SoulBinding
{
	public class SoulCardItem : ViewModelBase
	{
		#region 协议

		public SoulCardItem(HostRecord item)
		{
			if (item != null)
			{
                Uid = item.uid;
                int time = GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds() - item.GetWisdom();
				SetValue(Quality, GameGlobals.GetInstance().GetLocalPlayerState().Reservation.GetSoulBadgeKey(item.GetAgility()));
				SetValue(icon, Config.GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().Player().GetItem(item.GetVitality()).Value.icon, item.GetLuck()));
				SetValue(name, ColorPalette.YellowColor + item.name);
				SetValue(lv, "LV : " + item.lv);
				SetValue(cooling, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-laoyishijian") + " : " + GameHelpers.FormatClock(time));
				SetValue(hostlv, (GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-zhurendengji") + " : ") + item.hostlv);
				if(item.GetAgility() == 2)
				{
					SetValue(hunpo, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-jinhun") + ": " + (time/300));
					SetValue(hun, "jinhun");
				}
				if(item.GetAgility() == 0)
				{
					SetValue(hunpo, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-lanhun") + ": " + (time/300 * 5));
					SetValue(hun, "lanhun");
				}
                if (item.GetAgility() == 1)
                {
					SetValue(hunpo, GameGlobals.GetInstance().GetCurrentUserData().Localize("lianhun-zihun") + ": " + (time/300));
					SetValue(hun, "zihun");
				}
				if(item.GetLuck() == 0)
				{
					beginType = 11;
					SetValue(GendarIcon, "xingbienan");
				}else
				{
					beginType = 12;
					SetValue(GendarIcon, "xingbienv");
				}
			}
			//是否触发对话
			int rand = UnityEngine.Random.Range(1,3);
            if (rand == 1)
            {
                ShowTalkBubble(beginType);
            }
		}

		int beginType;
		///随机改变老宜说话
		public void ShowTalkBubble(int type)
		{
			float time = 5.0f;
			int index = UnityEngine.Random.Range(1,5);
			string language = "lianhun-qipaoshuohua-" + type + "-" + index;
			SetValue(TalkDes, GameGlobals.GetInstance().GetCurrentUserData().Localize(language));
			GameGlobals.GetInstance().TaskManager.StartCoroutine(TalkTime(time), 0u);
		}
		private IEnumerator TalkTime(float time)
		{
			SetValue(Talk, App2.GuiCore.Visibility.Visible);
			while(time > 0)
			{
				time -= UnityEngine.Time.deltaTime;
				yield return null;
			}
            if (time <= 0)
            {
                SetValue(Talk, App2.GuiCore.Visibility.Hidden);
				SoulBinding.ServantPanel.hasPendingAction = false;
            }
			yield return null;
        }

        #endregion

        #region 绑定属性

        //水晶品质图标
        public static BindableProperty Quality;
        //物品图标
        public static BindableProperty icon;
        //物品名称
        public static BindableProperty name;
        //物品等级
        public static BindableProperty lv;
        //物品冷却时间
        public static BindableProperty cooling;
        //主人等级
        public static BindableProperty hostlv;
        //物品魂魄
        public static BindableProperty hunpo;
        //物品魂魄类型
        public static BindableProperty hun;
        //按钮状态
        public static BindableProperty BtnEnabled;
		//对话框状态
		public static BindableProperty Talk;
		public static BindableProperty TalkDes;
		public static BindableProperty GendarIcon;

		#endregion
		#region 变量定义区
		public int Uid;
		#endregion

		static SoulCardItem()
		{
			Quality = BindableProperty.Register("Quality", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata("null"));
			icon = BindableProperty.Register("icon", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata("null"));
			name = BindableProperty.Register("name", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			lv = BindableProperty.Register("lv", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			cooling = BindableProperty.Register("cooling", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			hostlv = BindableProperty.Register("hostlv", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			hunpo = BindableProperty.Register("hunpo", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			hun = BindableProperty.Register("hun", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata("null"));
			BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(true));
			Talk = BindableProperty.Register("Talk", typeof(App2.GuiCore.Visibility), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			TalkDes = BindableProperty.Register("TalkDes", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata(null));
			GendarIcon = BindableProperty.Register("GendarIcon", typeof(string), typeof(SoulCardItem), new global::App.Bindings.Sources.PropertyMetadata("null"));
		}
	}
}
