/*
 * A share page that binds a ShareRankModel. Either share button sends an SNS request and starts a
 * coroutine. The coroutine hides the share elements, waits about one second, saves a screenshot
 * and waits until the file exists. It then passes the file path and a scene code to the platform
 * SDK's "SharePicture" call and closes the window. The friends button passes scene "2" with the
 * SHOWOFF type, and the space button passes scene "1" with the SHARE type.
 */
using System.Collections;
using System.IO;
using App.Attributes;
using App.ShareModels;
using Ui;

namespace App.ShareShowOff
{
    /// <summary>
    /// 活动分享界面
    /// </summary>
    [NameAttribute("UIShowOff")]
    class ShareShowOffPage : BaseWindow
    {
        ShareRankModel model;

        public ShareShowOffPage()
        {
            model = new ShareRankModel();
            DataContext = model;
        }

        void Close(global::Controls.StateButton btn)
        {
            Release();
        }

        void ClickShareFriends(global::Controls.StateButton btn)
        {
            GameGlobals.GetInstance().TaskManager.StartTask(delayClickShareFriends("2"), 0u);
            Game.Client.RequestSender.GetInstance().SendSnsRequest(1, global::Messages.Activity.SnsActivityMessage.SnsType.SNSTYPE_SHOWOFF);
        }

        void ClickShareSpace(global::Controls.StateButton btn)
        {
            GameGlobals.GetInstance().TaskManager.StartTask(delayClickShareFriends("1"), 0u);
            Game.Client.RequestSender.GetInstance().SendSnsRequest(1, global::Messages.Activity.SnsActivityMessage.SnsType.SNSTYPE_SHARE);
        }

        IEnumerator delayClickShareFriends(string type)
        {
            model.HideShareIcons();

            //截图需要时间  客户端需要延时
            float timeDelay = 1;
            // Subtracts each frame's deltaTime, so the wait lasts one second of game time at any
            // frame rate.
            while (timeDelay > 0)
            {
                timeDelay -= UnityEngine.Time.deltaTime;
                yield return null;
            }

            // The loop below polls the returned path once per frame, with no time limit, until the
            // file exists.
            string filename = App.Battle4.LocalLogic.SaveScreenshot();
            //等待图片存在后分享
            while (!File.Exists(filename))
            {
                yield return null;
            }
            App.Yaml.Mappings.YamlMapping svrAction = new App.Yaml.Mappings.YamlMapping();
            svrAction.AddScalar("picturePath", filename);
            svrAction.AddScalar("scene", type);
            GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("SharePicture", svrAction);

            // The window-closed notification is sent before Release tears the page down.
            GameGlobals.GetInstance().GetGameSetup().OnWindowClosed(this.GetType());
            Release();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
        }
    }
}
