/*
 * Reward window with two callbacks. Close runs CloseCallback at most once and then releases the
 * window; OnDestroy runs DestroyCallback after the base teardown.
 */
using App.Attributes;
using System;

namespace RewardPopups
{
    /// <summary>
    /// 只有红框UI    和 c层RewardBox不用
    /// 副本结算 -天赉:金钱、物资、体振
    /// </summary>
    [Name("RewardBox")]
    class RewardBoxPanel : global::Ui.BaseWindow
    {
        public System.Action DestroyCallback;
        public System.Action CloseCallback;

        private void Close(global::Controls.StateButton btn)
        {
            //1新手不能在这个关闭，要等系统发协议反馈才行
            //2这有一个弹框，必须等服务器通知才行
            if (CloseCallback != null)
            {
                CloseCallback();
                // Clearing the field means a repeated Close releases the window without running
                // the callback again.
                CloseCallback = null;
            }

            Release();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (DestroyCallback != null)
            {
                DestroyCallback();
            }

        }
    }
}
