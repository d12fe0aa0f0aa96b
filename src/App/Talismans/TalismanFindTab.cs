/*
 * Handles the clicks on the tomb tab and turns them into requests, keeping the selected box in its
 * TalismanTombModel data context. Each button's Name carries the number its handler parses. The
 * find and auto-get callbacks are one-shot: each runs once and is then cleared.
 */
using System;
using global::Controls;
using App.Attributes;
using App.TalismanTombs;
using Game.Client;
using Ui;

namespace App.Talismans
{
    [Name("TabFindTalisman")]
    class TalismanFindTab : BaseWindow
    {
        public Action FindCallback;
        public Action AutoGetCallback;

        const int QUALITY_2 = 2;
        const int QUALITY_3 = 3;
        const int USE_DEFUALT = -1;

        public TalismanFindTab()
        {
            this.DataContext = new TalismanTombModel();
        }

        void ClickTomb(StateButton btn)
        {
            // The button's Name must parse as an integer tomb type. A tomb below the player's
            // Craft capacity sends false, and any other tomb sends true.
            int type = int.Parse(btn.Name);
            int quality = GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetCapacity();
            if (type < quality)
            {
                RequestSender.GetInstance().SendBoolChoiceRequest(false);
                return;
            }
            RequestSender.GetInstance().SendBoolChoiceRequest(true);
        }

        void ClickBox(StateButton btn)
        {

            TalismanTombModel dataViewModel = this.DataContext as TalismanTombModel;
            // Clicking the box already stored in comm value 2000 clears the choice to 0, so a
            // second click on the same box unticks it. Example: with 1 stored, clicking "1" saves
            // 0 and clicking "2" saves 2.
            dataViewModel.SelectedTomb = int.Parse(btn.Name);

            int type = 0;
            bool unlock = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2000, out type);
            if (unlock && type == dataViewModel.SelectedTomb)
            {
                dataViewModel.SelectedTomb = 0;
            }

            //记住些选择
            GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2000, dataViewModel.SelectedTomb, true);

            (this.DataContext as TalismanTombModel).UpdateChoices();
        }

        void ClickAutoFind(StateButton btn)
        {
            RequestSender.GetInstance().SendNoArgRequestB();
        }

        void ClickAutoGet(StateButton btn)
        {
            if (AutoGetCallback != null)
            {
                AutoGetCallback();
                AutoGetCallback = null;
            }
            TalismanTombModel dataViewModel = this.DataContext as TalismanTombModel;
            // Box 1 maps to quality 2, box 2 maps to quality 3, and no box sends -1.
            int quality = USE_DEFUALT;
            if (dataViewModel.SelectedTomb == 1)
            {
                quality = QUALITY_2;
            }
            else if (dataViewModel.SelectedTomb == 2)
            {
                quality = QUALITY_3;
            }

            RequestSender.GetInstance().SendIdRequestC(quality);
        }

        void ClickFind(StateButton btn)
        {
            if (FindCallback != null)
            {
                FindCallback();
                FindCallback = null;
            }
            RequestSender.GetInstance().SendBoolChoiceRequest(true);
        }

        public override void OnDisplay()
        {
            // Refresh follows base.OnDisplay, so every display rebuilds the tomb, item, choice and
            // auto-option values.
            base.OnDisplay();
            (this.DataContext as TalismanTombModel).Refresh();
            this.backCollider.enabled = false;
        }
    }
}
