/*
 * Drives the server choice screen. The constructor loads the recent-login map from PlayerPrefs and
 * starts GetServerUrls, which asks a URL service for the version state, the server-list endpoint
 * and the last server, trying the configured address first and then a fixed fallback. When the
 * choice panel opens, GetServerList posts the platform id and type to that endpoint, stores the
 * raw server nodes, builds page tabs and restores the last-played server. A page selection
 * rebuilds the visible entries, and a server selection copies its id, host and port into public
 * fields that the view reads on Join.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Login.ServerList
{

    // Choose Server
    public class ServerListViewModel : global::Dependency.ViewModelBase, IDisposable
    {

        // Property定义

        public static App.Bindings2.BindableProperty ShowJoinGame;

        /// <summary>
        /// ShowJoinGame and ShowChooseServer are always set as an opposite pair by
        /// SetChooseServerVisible, so only one panel is visible at a time.
        /// </summary>
        public static App.Bindings2.BindableProperty ShowChooseServer;
        public static App.Bindings2.BindableProperty ShowRecentlyLogin;

        /// <summary>
        /// ServerItems holds only the entries of the current page; a change to SelectedItem is
        /// handled in OnPropertyChanged.
        /// </summary>
        public static App.Bindings2.BindableProperty ServerItems;
        public static readonly App.Bindings2.BindableProperty SelectedItem;

        /// <summary>
        /// PageItems lists the page tabs; setting PageSelectedItem refills serverItems for that
        /// page.
        /// </summary>
        public static App.Bindings2.BindableProperty PageItems;
        public static readonly App.Bindings2.BindableProperty PageSelectedItem;

        public static App.Bindings2.BindableProperty NewServerName;
        public static App.Bindings2.BindableProperty LastLoginOneNum;
        public static App.Bindings2.BindableProperty LastLoginOneName;
        public static App.Bindings2.BindableProperty LastLoginOneType;
        /// <summary>
        /// ScrollY, PageHeight and PageY are layout values that GetServerList sets according to
        /// whether a last server was found.
        /// </summary>
        public static App.Bindings2.BindableProperty ScrollY;
        public static App.Bindings2.BindableProperty EnableJoinGame;

        public static App.Bindings2.BindableProperty PageHeight;
        public static App.Bindings2.BindableProperty PageY;


        /// <summary>
        /// 服务器列表
        /// </summary>
        private App.Collections.ObservableList<Login.ServerItems.ServerItem> serverItems;


        /// <summary>
        /// 分页列表
        /// </summary>
        private App.Collections.ObservableList<Login.PageItems.PageItem> pageItems;

        /// <summary>
        /// Every server mapping from the latest list response, in response order; each page is a
        /// slice of eight from this list.
        /// </summary>
        private List<App.Yaml.YamlNode> serverNodes;



        /// <summary>
        /// 记录登录过的服务器
        /// </summary>
        public Dictionary<string, string> RecentLogins;



        /// <summary>
        /// 最近登录serverid
        /// </summary>
        public string SelectedServerId;

        /// <summary>
        /// 最近登录的host
        /// </summary>
        public string Host;

        /// <summary>
        /// 最近登录的port
        /// </summary>
        public int Port;

        /// <summary>
        /// 最近登录的appname
        /// </summary>
        public string ServerName;

        /// <summary>
        /// 最近登录的服务器状态（1：正常 -1：维护4：爆满）
        /// </summary>
        public int PlayerNum;

        /// <summary>
        /// 玩家id
        /// </summary>
        public string PlatformId;

        /// <summary>
        /// 玩家平台
        /// </summary>
        public int PlatformType;

        /// <summary>
        /// 上次登录的区号
        /// </summary>
        public string LastServerId;

        /// <summary>
        /// 上次登录的区名
        /// </summary>
        public string LastServerName;

        /// <summary>
        /// 上次登录的服务器状态
        /// </summary>
        public string LastPlayerNum;


        /// <summary>
        /// 外链地址
        /// </summary>
        private string entryUrl;


        /// <summary>
        /// Set by ApplyLastServer when a listed server matches this platform's recent id and has a
        /// player name; it makes GetServerList show the recently-login row.
        /// </summary>
        public bool HasLastServer;


        // Dummy方法
        public static void Dummy()
        {
        }


        // Constructors
        public ServerListViewModel()
            : base()
        {
            // Content root construction
            serverItems = new App.Collections.ObservableList<Login.ServerItems.ServerItem>();
            pageItems = new App.Collections.ObservableList<Login.PageItems.PageItem>();
            serverNodes = new List<App.Yaml.YamlNode>();
            RecentLogins = new Dictionary<string, string>();

            // Init
            SelectedServerId = "null";

            // The stored value is "platformType:serverId" pairs joined by commas; the default
            // "null" has no colon, so parsing it fails inside the try and leaves the map empty.
            string recentlyLogin = PlayerPrefs.GetString("xml/RecentlyLogin", "null");

            // PlatformType is the key into RecentLogins that RequestServerUrls and GetServerList
            // use to look up the recent server id.
            PlatformType = App.GameGlobals.GetInstance().GetPlatformManager().SdkVersion;

            try
            {
                string[] temp1 = recentlyLogin.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in temp1)
                {
                    string[] temp2 = item.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    // Add throws on a repeated key, and indexing throws on a piece with no colon;
                    // in both cases the catch ends parsing and keeps the pairs added so far.
                    RecentLogins.Add(temp2[0], temp2[1]);
                }
            }
            catch (System.Exception e)
            {

            }
            
            // The URL lookup runs as a coroutine, so the constructor returns before any network
            // data is present.
            App.GameGlobals.GetInstance().TaskManager.StartCoroutine(GetServerUrls(), 0);
        }

        public void SetJoinEnabled(bool canJoin)
        {
            SetValue(EnableJoinGame, canJoin);
        }



        /// <summary>
        /// 获得服务器URL
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetServerUrls() // GetServerUrls
        {
            // Fades the screen mask over 0.5 seconds from its current color to transparent black.
            x.Game.SceneMaskEffectDat_FadeToColor arg = new x.Game.SceneMaskEffectDat_FadeToColor();
            arg.m_useCurrentColor = true;
            arg.m_targetColor = new Color(0, 0, 0, 0);
            arg.m_easingType = x.Game.EasingType.Default;
            App.GameGlobals.GetInstance().ScreenMask.StartTransition(arg, 0.5f);



            bool needDownloadUpdate = false;
            string url = App.GameGlobals.GetInstance().GetPlatformManager().GetAppSetting("URL_urls");
            TaskRuntime.TaskHandle taskCheckUrls = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(RequestServerUrls(url), 0);
            // Waits one frame at a time until the handle's first check returns true.
            while (!taskCheckUrls.__n37f32c1df4678b7211424bea())
                yield return null;

            // needDownloadUpdate is true only when the task's result is the boxed value true,
            // which RequestServerUrls yields after a normal response; a null or any other result
            // counts as failure.
            needDownloadUpdate = taskCheckUrls.__n81952ffc9e83ffe5f6f8ac3e() != null && taskCheckUrls.__n81952ffc9e83ffe5f6f8ac3e().Equals(true);

            if (!needDownloadUpdate)
            {
                // On failure the same request is repeated once against a fixed fallback address.
                url = "http://203.0.113.10/xm/urls";
                taskCheckUrls = App.GameGlobals.GetInstance().TaskManager.StartCoroutine(RequestServerUrls(url), 0);
                while (!taskCheckUrls.__n37f32c1df4678b7211424bea())
                    yield return null;

                needDownloadUpdate = taskCheckUrls.__n81952ffc9e83ffe5f6f8ac3e() != null && taskCheckUrls.__n81952ffc9e83ffe5f6f8ac3e().Equals(true);
                if (!needDownloadUpdate)
                {
                    bool closed = false;
                    App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                      App.GameGlobals.GetInstance().GetCurrentUserData().Localize("duanxianchuli-chongshi"),
                      Game.MessageBox.MessageBox2.ButtonType.OK,
                      () =>
                      {
                          closed = true;
                      },
                      null,
                      () =>
                      {
                          closed = true;
                      });
                    while (!closed)
                    {
                        yield return null;
                    }
                    // After the player closes the error box, the whole sequence, fade included,
                    // starts again as a new coroutine and this one ends.
                    App.GameGlobals.GetInstance().TaskManager.StartCoroutine(GetServerUrls(), 0);
                }
            }
        }


        /// <summary>
        /// 获得服务器URL
        /// </summary>
        /// <returns></returns>
        private IEnumerator RequestServerUrls(string url)
        {
            bool needDownloadUpdate = false;
            string defaultUrls = url;
            // PlatformId is filled from the session uid here; GetServerList and the login request
            // send it later.
            PlatformId = App.GameGlobals.GetInstance().GetPlatformManager().Session.Uid;
            string filePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "urls.txt");

            //check cache
            if (System.IO.File.Exists(filePath))
            {
                // A cached urls.txt in persistent data replaces the passed address, so the
                // configured and fallback attempts both use the cached address when the file
                // exists.
                defaultUrls = System.IO.File.ReadAllText(filePath);
            }

            //check recentlyLogin
            string severId = "";
            string requestUrl;
            // When a recent server is stored for this platform type, its id is appended as
            // serverid; e.g. the map entry "3":"12" with PlatformType 3 adds "&serverid=12".
            if (RecentLogins.TryGetValue(PlatformType.ToString(), out severId))
            {
                requestUrl = string.Format("{0}?platform={1}&version={2}&serverid={3}", defaultUrls, App.GameGlobals.GetInstance().GetPlatformManager().GetSdkVersion(), App.GameGlobals.GetInstance().GetPlatformManager().GameVersion, severId);
            }
            else
            {
                requestUrl = string.Format("{0}?platform={1}&version={2}", defaultUrls, App.GameGlobals.GetInstance().GetPlatformManager().GetSdkVersion(), App.GameGlobals.GetInstance().GetPlatformManager().GameVersion);
            }

            Debug.Log("request: " + requestUrl);

            // The loading indicator stays up until the response is done, and it is hidden before
            // either branch runs.
            App.GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(new float?(), App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
            UnityEngine.WWW userResponse = new UnityEngine.WWW(requestUrl);
            
            while (!userResponse.isDone)
                yield return null;

            App.GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();

            if (!string.IsNullOrEmpty(userResponse.error))
            {
                var closed = false;
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("duanxianchuli-chongshi"), Game.MessageBox.MessageBox2.ButtonType.OK, () =>
                {
                    closed = true;
                }, null,() =>
                {
                    closed = true;
                });
                while (!closed)
                {
                    yield return null;
                }
                // On a network error this request finishes without yielding true: the caller goes
                // on to the fallback address and, past it, to its own retry.
            }
            else
            {
                App.Yaml.Documents.YamlDocument jsonData = App.Yaml.Documents.YamlDocument.Parse(userResponse.text);
                App.Yaml.Mappings.YamlMapping jsonObj = jsonData.GetRoot() as App.Yaml.Mappings.YamlMapping;
                Debug.Log("response: " + userResponse.text);

                needDownloadUpdate = false;
                // State "4" is a forced update: once the OK box closes, needDownloadUpdate is set
                // and entryUrl and lastServer are not read.
                if (jsonObj["state"].ToString() == "4")
                {
                    var closed = false;
                    App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("gengxintixing-qiangzhi"), Game.MessageBox.MessageBox2.ButtonType.OK, () =>
                    {
                        closed = true;
                    }, null,() =>
                    {
                        closed = true;
                    });
                    while (!closed)
                    {
                        yield return null;
                    }
                    needDownloadUpdate = true;
                }
                else if (jsonObj["state"].ToString() == "3")
                {
                    var closed = false;
                    // State "3" is an optional update: only the OK callback sets
                    // needDownloadUpdate, while cancel or the third callback just closes the box.
                    App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("gengxintixing-feiqiangzhi"), 
                        Game.MessageBox.MessageBox2.ButtonType.OKCancel, () =>
                        {
                            needDownloadUpdate = true;
                            closed = true;
                        }, () =>
                        {
                            closed = true;
                        }, () =>
                        {
                            closed = true;
                        });
                    while (!closed)
                    {
                        yield return null;
                    }
                }
                if (!needDownloadUpdate)
                {
                    // Any other state, or the optional update declined, is treated as a normal response,
                    // and entryUrl is later used to fetch the server list.
                    entryUrl = jsonObj["entryUrl"].ToString(); // 外链URL
                    //设置最近登录
                    if (!string.Equals(jsonObj["lastServer"].ToString(), "None"))
                    {

                        // lastServer is the text "None" when there is none; otherwise its fields
                        // become the current selection, and SetServerSelection updates the header
                        // and join button.
                        App.Yaml.Mappings.YamlMapping objAPPList2 = jsonObj["lastServer"] as App.Yaml.Mappings.YamlMapping;
                        SelectedServerId = objAPPList2["serverID"].ToString();
                        Host = objAPPList2["serverHost"].ToString();
                        Port = int.Parse(objAPPList2["serverPort"].ToString());
                        ServerName = objAPPList2["serverName"].ToString();
                        PlayerNum = int.Parse(objAPPList2["serverPlayerNum"].ToString());
                        SetServerSelection(ServerName, PlayerNum);
                    }
                }

                if (needDownloadUpdate)
                {
                    // For an update, SDK resources are released, a loading indicator without text
                    // is shown, and the coroutine yields forever without ever yielding true.
                    App.GameGlobals.GetInstance().GetPlatformManager().ReleaseSdkResources();
                    App.GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(new float?(), null);
                    while (true)
                        yield return null;
                }
                else
                {
                    // The boxed true is the result that GetServerUrls checks for success.
                    yield return true;
                }
            }
        }


        /// <summary>
        /// 获得服务器列表
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetServerList() // GetServerList
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            // PlatformType is read again from the platform manager before it goes into the form.
            PlatformType = App.GameGlobals.GetInstance().GetPlatformManager().SdkVersion;
            form.AddField("platformID", PlatformId);
            form.AddField("platformType", PlatformType.ToString());

            Debug.Log(string.Format("request: {0}, platformID={1}, platformType={2}", entryUrl, PlatformId, PlatformType));

            App.GameGlobals.GetInstance().GetGuiManager().ShowTinyLoading(new float?(), App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("ruowangluo-tishi1"));
            // Posts platformID and platformType as form fields to the entryUrl that
            // RequestServerUrls stored.
            UnityEngine.WWW userResponse = new UnityEngine.WWW(entryUrl, form);
            while (!userResponse.isDone)
                yield return null;

            App.GameGlobals.GetInstance().GetGuiManager().HideTinyLoading();
            if (!string.IsNullOrEmpty(userResponse.error))
            {
                var closed = false;
                Logging.DebugLog.LogError(userResponse.error);
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(App.GameGlobals.GetInstance().GetCurrentUserData().Localize("duanxianchuli-chongshi"), Game.MessageBox.MessageBox2.ButtonType.OK, () =>
                {
                    closed = true;
                }, null,() =>
                {
                    closed = true;
                });
                while (!closed)
                {
                    yield return null;
                }
                // After the error box closes, the request starts again as a new coroutine, so it
                // repeats after every failure until a response arrives.
                App.GameGlobals.GetInstance().TaskManager.StartCoroutine(GetServerList(), 0);
            }
            else
            {
                App.Yaml.Documents.YamlDocument jsonData = App.Yaml.Documents.YamlDocument.Parse(userResponse.text);
                App.Yaml.Mappings.YamlMapping jsonObj = jsonData.GetRoot() as App.Yaml.Mappings.YamlMapping;
                App.Yaml.Mappings.YamlMapping serversObj = jsonObj["servers"] as App.Yaml.Mappings.YamlMapping;
                // Clearing first means a reopened panel replaces the previous list instead of
                // appending to it.
                serverNodes.Clear();

                foreach (string key in serversObj.GetEntries().Keys)
                {
                    App.Yaml.Mappings.YamlMapping objAPPList2 = serversObj.GetEntries()[key] as App.Yaml.Mappings.YamlMapping;
                    string idItem;
                    if (RecentLogins.TryGetValue(PlatformType.ToString(), out idItem))
                    {
                        // A server counts as the last one only when its id equals this platform's
                        // stored recent id and its playerName is non-empty; ApplyLastServer then
                        // overwrites the current selection with it.
                        if ((objAPPList2["playerName"].ToString().Length >= 1) && (objAPPList2["serverID"].ToString() == idItem))
                        {
                            ApplyLastServer(objAPPList2);
                        }
                    }

                    serverNodes.Add(objAPPList2);
                }

                // RefreshPages builds the tabs from serverNodes; because tabs are added in
                // reverse, pageItems[0] is the highest page, and setting it as PageSelectedItem
                // lets OnPropertyChanged fill serverItems with that page.
                RefreshPages();

                if (pageItems.Count > 0)
                {
                    SetValue(PageSelectedItem, pageItems[0]);
                }

                // With a last server the recently-login row is shown and the list is moved down
                // (ScrollY 200, PageHeight 420, PageY 80); otherwise the values are 94, 300 and
                // 94.
                if (HasLastServer)
                {
                    SetValue(ShowRecentlyLogin, App2.GuiCore.Visibility.Visible);
                    SetValue(ScrollY, 200);
                    SetValue(PageHeight, 420);
                    SetValue(PageY, 80);
                }
                else
                {
                    SetValue(ShowRecentlyLogin, App2.GuiCore.Visibility.Hidden);
                    SetValue(ScrollY, 94);
                    SetValue(PageHeight, 300);
                    SetValue(PageY, 94);
                }


                // LastServerId stays null until ApplyLastServer runs, so the last-login labels are
                // filled only for a matched server.
                if (LastServerId != null)
                {
                    SetValue(LastLoginOneNum, App.Text2.ColorPalette.CyanColor + LastServerId);
                    SetValue(LastLoginOneName, App.Text2.ColorPalette.CyanColor + LastServerName);
                    SetValue(LastLoginOneType, GetPlayerStatusText(int.Parse(LastPlayerNum)));
                }

                // Refreshes the header from ServerName and PlayerNum, which ApplyLastServer or
                // RequestServerUrls may have changed.
                SetServerSelection(ServerName, PlayerNum);

                // serverItems is published after the loop; its contents come from the page
                // selection above.
                SetValue(ServerItems, serverItems);
            }
        }

        /// <summary>
        /// 重新刷新server_list
        /// </summary>
        public void RefreshPages() // RefreshServerPage
        {
            pageItems.Clear();
            int pagecount = 0;
            // Fewer than eight servers, zero included, still give one page; otherwise this is a
            // ceiling division, e.g. 17 servers give 3 pages and 16 give 2.
            if (serverNodes.Count < 8)
            {
                pagecount = 1;
            }
            else
            {
                pagecount = (serverNodes.Count % 8 == 0) ? serverNodes.Count / 8 : serverNodes.Count / 8 + 1;
            }
            // Tabs are added from the highest index down, e.g. with 3 pages the list order is 2,
            // 1, 0.
            for (int i = pagecount - 1; i >= 0; i--)
            {
                pageItems.Add(new Login.PageItems.PageItem(i));
            }
            // Setting PageItems to the same list object each time publishes its cleared and
            // refilled contents.
            SetValue(PageItems, pageItems);
        }

        /// <summary>
        /// 设置page
        /// </summary>
        /// <param name="page"></param>
        private void SetServerPage(int page) // SetServerPage
        {
            serverItems.Clear();
            // Page p covers indices p*8 to p*8+7, clipped to the list length; e.g. page 2 of 19
            // servers covers 16 to 18.
            int temp = page * 8 + 8;
            if (temp > serverNodes.Count)
                temp = serverNodes.Count;

            // Entries are added from the highest index down, so within a page the last server in
            // the response order appears first.
            for (int i = temp - 1; i >= page * 8; i--)
            {
                serverItems.Add(new Login.ServerItems.ServerItem(serverNodes[i]));
            }
        }

        /// <summary>
        /// Copies a matched server mapping into both the current-selection fields and the Last*
        /// fields that the last-login row and ChooseOneClick use, and marks HasLastServer. It turns
        /// joining off for a server under maintenance (-1) and leaves the join state unchanged for
        /// any other count.
        /// </summary>
        public void ApplyLastServer(App.Yaml.YamlNode obj) // SetLastLogin
        {
            App.Yaml.Mappings.YamlMapping serverListObj = obj as App.Yaml.Mappings.YamlMapping;
            this.SelectedServerId = serverListObj["serverID"].ToString();
            this.Host = serverListObj["serverHost"].ToString();
            this.Port = int.Parse(serverListObj["serverPort"].ToString());
            this.ServerName = serverListObj["serverName"].ToString();

            HasLastServer = true;
            LastServerId = serverListObj["serverID"].ToString();
            LastServerName = serverListObj["serverName"].ToString();
            // LastPlayerNum keeps the raw string; GetServerList and ChooseOneClick parse it when
            // they need the number.
            LastPlayerNum = serverListObj["serverPlayerNum"].ToString();

            if (int.Parse(serverListObj["serverPlayerNum"].ToString()) == -1)
            {
                SetValue(EnableJoinGame, false);
            }
        }

        /// <summary>
        /// Maps a player-count status to colored text: -1 gives gray maintenance text, 4 gives red
        /// full text, and any other value gives green.
        /// </summary>
        public string GetPlayerStatusText(int status) // getStatus
        {
            if (status == -1)
            {
                return App.Text2.ColorPalette.GrayColor + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-weihu");
            }
            else if (status == 4)
            {
                return App.Text2.ColorPalette.RedColor + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-baoman");
            }
            return App.Text2.ColorPalette.GreenColor + App.GameGlobals.GetInstance().GetCurrentUserData().Localize("denglu-liuchang");
        }

        /// <summary>
        /// Passing true clears the selection, swaps the panels and fetches the list again on every
        /// call; passing false only swaps the panels back.
        /// </summary>
        public void SetChooseServerVisible(bool chooseServer) // OnChooseServer
        {
            if (chooseServer)
            {
                SetValue(SelectedItem, null);
                SetValue(ShowJoinGame, App2.GuiCore.Visibility.Hidden);
                SetValue(ShowChooseServer, App2.GuiCore.Visibility.Visible);
                App.GameGlobals.GetInstance().TaskManager.StartCoroutine(GetServerList(), 0);
            }
            else
            {
                SetValue(ShowJoinGame, App2.GuiCore.Visibility.Visible);
                SetValue(ShowChooseServer, App2.GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Shows the name in the header in gray with joining disabled when the state is -1, and in
        /// cyan with joining enabled for any other state, including a full server (4).
        /// </summary>
        public void SetServerSelection(string value, int state)
        {
            string flag;
            if (state == -1)
            {
                flag = App.Text2.ColorPalette.GrayColor;
                SetValue(EnableJoinGame, false);
            }
            else
            {
                flag = App.Text2.ColorPalette.CyanColor;
                SetValue(EnableJoinGame, true);
            }

            SetValue(NewServerName, flag + value);
        }

        #region IDisposable Members

        public void Dispose() // Dispose
        {
        }

        #endregion

        /// <summary>
        /// Base handling runs first. A new ServerItem in SelectedItem closes the panel and copies
        /// its id, host and port, and a new PageItem in PageSelectedItem rebuilds serverItems; null
        /// values, such as the reset in SetChooseServerVisible, are ignored.
        /// </summary>
        protected override void OnPropertyChanged(App.Bindings2.BindableProperty ecwProp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(ecwProp, oldValue, newValue);

            if (ecwProp == SelectedItem)
            {
                Login.ServerItems.ServerItem itemSelect = newValue as Login.ServerItems.ServerItem;
                if (itemSelect != null)
                {
                    SetChooseServerVisible(false);
                    this.SelectedServerId = itemSelect.ServerId.ToString();
                    this.Host = itemSelect.Host;
                    this.Port = itemSelect.Port;
                    this.SetServerSelection(itemSelect.ServerName, itemSelect.PlayerNum);
                }

            }
            else if (ecwProp == PageSelectedItem)
            {
                Login.PageItems.PageItem pageSelect = newValue as Login.PageItems.PageItem;
                if (pageSelect != null)
                {
                    SetServerPage(pageSelect.pageIndex);
                }
            }
        }

        // Static Constructor
        static ServerListViewModel()
        {
            // The defaults show the join panel, hide the choice panel and enable joining. Several
            // registered names differ from their field names, e.g. ServerItems is registered as
            // "ServerItem" and PageHeight as "pageHeight".
            ShowJoinGame = App.Bindings2.BindableProperty.Register("ShowJoinGame", typeof(App2.GuiCore.Visibility), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Visible));
            ShowChooseServer = App.Bindings2.BindableProperty.Register("ShowChooseServer", typeof(App2.GuiCore.Visibility), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            ShowRecentlyLogin = App.Bindings2.BindableProperty.Register("ShowRecentlyLogin", typeof(App2.GuiCore.Visibility), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden));
            ServerItems = App.Bindings2.BindableProperty.Register("ServerItem", typeof(App.Collections.ObservableList<Login.ServerItems.ServerItem>), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            SelectedItem = App.Bindings2.BindableProperty.Register("SelecteItem", typeof(Login.ServerItems.ServerItem), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PageItems = App.Bindings2.BindableProperty.Register("PageItem", typeof(App.Collections.ObservableList<Login.PageItems.PageItem>), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            PageSelectedItem = App.Bindings2.BindableProperty.Register("PageSelecteItem", typeof(Login.PageItems.PageItem), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            NewServerName = App.Bindings2.BindableProperty.Register("NewServerName", typeof(string), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            LastLoginOneNum = App.Bindings2.BindableProperty.Register("LastLoginOneNum", typeof(string), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            LastLoginOneName = App.Bindings2.BindableProperty.Register("LasetLoginOneName", typeof(string), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            LastLoginOneType = App.Bindings2.BindableProperty.Register("LasetLoginOneType", typeof(string), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(null));
            ScrollY = App.Bindings2.BindableProperty.Register("ScrollY", typeof(int), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));
            EnableJoinGame = App.Bindings2.BindableProperty.Register("EnableJoinGame", typeof(bool), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(true));
            PageHeight = App.Bindings2.BindableProperty.Register("pageHeight", typeof(int), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));
            PageY = App.Bindings2.BindableProperty.Register("PageY", typeof(int), typeof(ServerListViewModel), new global::App.Bindings.Sources.PropertyMetadata(0));
        }
    }
}
