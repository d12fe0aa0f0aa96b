/*
 * Drives the world boss window. Its button handlers either open other GUI views or send requests
 * through RequestSender. Revive first shows a cost prompt and sends its request only from the
 * confirm callback. The generation coroutine runs the base generation to completion and then looks
 * up child objects. OnDisplay creates a fresh BossPanel as the data context, which is why the
 * revive and move handlers only work once the window has been displayed. Slide direction and the
 * boss collider are kept on the shared WorldBoss global, not on the window.
 */
using System.Collections;
using UnityEngine;
using BossPanel = WorldBoss.BossPanel;

namespace App.WorldBoss
{
    [App.Attributes.Name("UIWorldBoss")]
    class WorldBossPanel : global::Ui.BaseWindow
    {
        BossPanel bossPanel;
        public void ClickLuckyPartner(global::Controls.StateButton btn)
        {
            App.GameGlobals.GetInstance().GetGuiManager().OpenLuckyPartner();
        }
        public void ClickInspire(global::Controls.StateButton btn)
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestJ();
        }
        public void ClickRevive(global::Controls.StateButton btn)
        {
            // The revive cost is read from the current boss. Only confirming the prompt sends the
            // revive request.
            App.GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.ReviveId, this.bossPanel.CurrentBoss.GetReviveCost(), new System.Action(OnReviveConfirmed));
        }
        private static void OnReviveConfirmed()
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestL();
        }
        public void ClickRightMove(global::Controls.StateButton btn)
        {
            // The direction is stored on the shared WorldBoss state first, and StartSlide is then
            // given that stored value.
            App.GameGlobals.GetInstance().WorldBoss.IsMovingRight = true;
            this.bossPanel.StartSlide(App.GameGlobals.GetInstance().WorldBoss.IsMovingRight);
        }
        public void ClickLeftMove(global::Controls.StateButton btn)
        {
            App.GameGlobals.GetInstance().WorldBoss.IsMovingRight = false;
            this.bossPanel.StartSlide(App.GameGlobals.GetInstance().WorldBoss.IsMovingRight);
        }
        public void ClickLeave(global::Controls.StateButton btn)
        {
            // The leave request is sent and the window is released immediately, without waiting
            // for any reply.
            Game.Client.RequestSender.GetInstance().SendStateOnlyRequestD();
            this.Release();
        }
        private IEnumerator BaseGenerateGameObjects()
        {
            return base.DoGenerateGameObjects();
        }
        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = this.BaseGenerateGameObjects();
            // Drives the base generator to its end. Each step yields one unit of loader work, and
            // the values the base yielded are discarded.
            while (baseEnumerator.MoveNext())
            {
                yield return UiMarkup.MarkupLoader.AddWork(1);
            }
            // The children are looked up only after base generation has finished, so the named
            // elements already exist.
            this.RankCanvas = FindChildElement("RankCanvas").GameObject;
            this.LeftMoveObject = FindChildElement("LeftMove").GameObject;
            this.RightMoveObject = FindChildElement("RightMove").GameObject;
            this.RightMoveObject.SetActive(false);//屏蔽右移
            // The collider is looked up by scene name only while the shared field is null. Once
            // found, it is cached for later displays; if it was not found, the lookup is tried
            // again next time.
            if (App.GameGlobals.GetInstance().WorldBoss.BossCollider == null)
            {
                App.GameGlobals.GetInstance().WorldBoss.BossCollider = GameObject.Find("BossCollider");//美术的碰撞点
            }
        }
        public override void OnDisplay()
        {
            base.OnDisplay();
            this.backCollider.enabled = false;
            // Each display builds a new BossPanel over this window. The cached bossPanel is
            // replaced and then refreshed right away.
            this.DataContext = new BossPanel(this);
            this.bossPanel = (this.DataContext as BossPanel);
            this.bossPanel.Refresh();
        }
        public GameObject RankCanvas;
        public GameObject LeftMoveObject;
        public GameObject RightMoveObject;
    }
}
