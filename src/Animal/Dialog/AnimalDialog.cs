/*
 * Window for the animal panel that binds itself to a new AnimalPanelViewModel and turns button
 * clicks into server requests for the selected item's MountId. The view model reads the selection
 * back through GetSelectedItem. Once the markup is built, it uses RenderTextureElement as the
 * parent for its level-up effect. FaithUpCallback and ChooseCallback are one-shot hooks: each
 * fires on the next matching click and is then cleared.
 */
using System;
using System.Collections;
using global::Controls;
using Animal.Panel;
using App;
using App.Attributes;
using Game.Client;
using Ui;
using UiMarkup;
using Widgets;


namespace Animal.Dialog
{
    [Name("UIAnimal")]
    public class AnimalDialog : BaseWindow
    {
        public AnimalDialog()
        {
            // The view model keeps this dialog so it can reach RenderTextureElement later.
            DataContext = new AnimalPanelViewModel(this);
        }

        public static void Dummy()
        {
        }

        /// <summary>
        /// Steps the base generator to completion and reports one unit of loader work per step
        /// instead of passing on its yielded values. RenderTextureElement stays null until every
        /// step has run.
        /// </summary>
        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            IEnumerator iterator = base.DoGenerateGameObjects();
            while (iterator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            this.RenderTextureElement = FindChildElement("RenderTexture");
        }

        public Action FaithUpCallback;
        public Action ChooseCallback;
        public GuiElement RenderTextureElement;

        private void Close(StateButton btn)
        {
            Release();
        }
        
        //提升转数
        private void FaithUpClick(StateButton btn)
        {
            if(FaithUpCallback != null)
            {
                FaithUpCallback();
                FaithUpCallback = null;
            }
            RequestSender.GetInstance().SendTripleRequest(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), (DataContext as AnimalPanelViewModel).GetSelectedItem().Data.MountId, 0);
        }
        //一键提升
        private void TenFaithUpClick(StateButton btn)
        {
            RequestSender.GetInstance().SendTripleRequest(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), (DataContext as AnimalPanelViewModel).GetSelectedItem().Data.MountId, 1);
        }
        //选择神兽
        private void ChooseAnimal(StateButton btn)
        {
            if (ChooseCallback != null)
            {
                ChooseCallback();
                ChooseCallback = null;
            }
            RequestSender.GetInstance().SendPairRequestNoState(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), (DataContext as AnimalPanelViewModel).GetSelectedItem().Data.MountId);
        }
        //取消出战
        private void CancelChooseAnimal(StateButton btn)
        {
            // Sends 0, which the view model treats as no animal in use.
            RequestSender.GetInstance().SendPairRequestNoState(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), 0);
        }

    }

}
