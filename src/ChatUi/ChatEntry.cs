using System;
using App;
using App.Bindings2;
using App.Text2;
using App.Yaml.Documents;
using App.Yaml.Mappings;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
using Game.Client;
using Game.Items3;
using ItemWrappers;

namespace ChatUi
{
    class ChatEntry : ViewModelBase
    {
        public static BindableProperty PlayerName = BindableProperty.Register("PlayerName", typeof(string), typeof(ChatEntry), new PropertyMetadata(""));
        public static BindableProperty Message = BindableProperty.Register("Message", typeof(string), typeof(ChatEntry), new PropertyMetadata(""));
        public static BindableProperty Time = BindableProperty.Register("Time", typeof(string), typeof(ChatEntry), new PropertyMetadata(""));
        public static BindableProperty ChatType = BindableProperty.Register("ChatType", typeof(string), typeof(ChatEntry), new PropertyMetadata(""));
        public string SenderName;
        public string Text;
        public int TargetId;
        public int TimeStamp;
        public Action OnClick;

        public ChatEntry(string senderName, string text, int tid, int intTime, bool Private = true)
        {
            TargetId = tid;
            SenderName = senderName;
            Text = text;
            TimeStamp = intTime;

            if (Text.StartsWith("\r"))
            {
                string yamlText = Text.Substring("\r".Length);

                try
                {
                    var document = YamlDocument.Parse(yamlText);
                    var mapping = (document.GetRoot() as YamlMapping);

                    string type = mapping.GetEntries()["type"].ToString();
                    switch (type)
                    {
                        case "battle":
                            Text = "[u]" + mapping.GetEntries()["text"].ToString() + "[/u]";
                            string battleName = mapping.GetEntries()["name"].ToString();
                            // A battle link names an arena record (TabArena's Display), which LoadPvpRecord decodes.
                            OnClick = (()=>
                            {
                                GameGlobals.GetInstance().GetLocalLogic().LoadPvpRecord(battleName);
                            });
                            break;
                        case "equip":
                            int equipId = int.Parse( mapping.GetEntries()["itemId"].ToString())  ;
                            ItemRef<ItemRecord> equipItem = GameGlobals.GetInstance().GetDataManager().GetEquipTable().GetItem(equipId);
                            Text = "[u]" + mapping.GetEntries ()["text"].ToString() + "[/u]";
                        
                            if (equipItem != null)
                            {
                                Text = "[u]" + ColorPalette.GetLevelColor(equipItem.Value.GetStat12()) + Text + "[/u]";
                            }
                            int equipIndex = int.Parse( mapping.GetEntries()["equipIndex"].ToString());
                            OnClick =  () =>{
							   RequestSender.GetInstance().SendStatePairRequestC(equipIndex, TargetId);
						};
                            break;
                    }
                }
                catch (Exception)
                {
                    // A line that starts with the marker but is no well-formed link shows as it came, with no click.
                    Text = text;
                }
            }

		    if(Private)
		    {
                SetValue (PlayerName, senderName + "   " + GameHelpers.FormatTimestamp ("", intTime));
                SetValue(Message, ColorPalette.DefaultColor + Text);
            }
            else
            {
                SetValue(Message, senderName + Text);
            }
        }

        public void RunAction()
        {
            if(OnClick != null)
            {
                OnClick();
            }
        }

        public void SetPlayerName(string name)
        {
            SetValue(PlayerName, name);
        }

        public void SetChatType(string chatType)
        {
            SetValue (ChatType, chatType);
        }
    }
}
