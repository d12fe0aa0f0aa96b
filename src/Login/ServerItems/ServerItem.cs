/*
 * Builds one server-list entry from a parsed YAML mapping by copying name, id, host, port and
 * player count into fields and deriving a colored status text. ItemType carries the status and
 * ItemName the colored name for the list template, while ServerListViewModel reads the plain
 * fields when the entry is selected.
 */
using UnityEngine;

namespace Login.ServerItems
{
    // ItemSelect
    //server list item
    public class ServerItem : global::Dependency.ViewModelBase
    {


        // Property定义
        public static readonly App.Bindings2.BindableProperty ItemName;
        public static readonly App.Bindings2.BindableProperty ItemType;



        // Dummy方法
        public static void Dummy()
        {
        }
        public string ServerName;
        public int ServerId;
        public string statusPrefix;
        public int Port;
        public string Host;
        public int PlayerNum;
        public string statusText;

        // Constructors
        public ServerItem(App.Yaml.YamlNode obj) // ItemSelect
            : base()
        {
            App.Yaml.Mappings.YamlMapping serverObj = obj as App.Yaml.Mappings.YamlMapping;
            ServerName = serverObj["serverName"].ToString();
            // int.Parse throws on a missing or non-numeric value, so one malformed mapping stops
            // this entry from being built.
            ServerId = int.Parse(serverObj["serverID"].ToString());
            Port = int.Parse(serverObj["serverPort"].ToString());
            Host = serverObj["serverHost"].ToString();
            PlayerNum = int.Parse(serverObj["serverPlayerNum"].ToString());

            // A count of -1 gives gray maintenance text, 4 gives red full text, and any other
            // value gives green; GetPlayerStatusText in ServerListViewModel makes the same choice.
            if (PlayerNum == -1)
            {
                statusPrefix = App.Text2.ColorPalette.GrayColor;
                statusText = statusPrefix + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-weihu");
            }
            else if (PlayerNum == 4)
            {
                statusPrefix = App.Text2.ColorPalette.RedColor;
                statusText = statusPrefix + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-baoman");
            }
            else
            {
                statusPrefix = App.Text2.ColorPalette.GreenColor;
                statusText = statusPrefix + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-liuchang");
            }

            // Content root construction
            SetValue(ItemType, statusText);
            // The name takes the same color prefix as the status, so a server under maintenance
            // also shows its name in gray.
            SetValue(ItemName, statusPrefix + ServerName);
        }

        // Static Constructor
        static ServerItem()
        {
            ItemName = App.Bindings2.BindableProperty.Register("ItemName", typeof(string), typeof(ServerItem), new global::App.Bindings.Sources.PropertyMetadata(""));
            ItemType = App.Bindings2.BindableProperty.Register("ItemType", typeof(string), typeof(ServerItem), new global::App.Bindings.Sources.PropertyMetadata(""));
        }
    }
}
