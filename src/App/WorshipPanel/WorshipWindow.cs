/*
 * Window whose three buttons each send a state-id request with a fixed id: 6019, 6020 or 6021. Its
 * data context is an ActivityInfoPanel created in the constructor, before any display.
 */
namespace App.WorshipPanel
{
    using App;
    using App.Attributes;
    using global::Ui;
    using Game.Client;
    using global::Controls;
    using App.Activities2;
    using UnityEngine;
    using System;

    [NameAttribute("WorshipGod")]
    class WorshipWindow : BaseWindow
    {
        ActivityInfoPanel man;
        public Action ClaimCallback;

        public WorshipWindow()
        {
            DataContext = new ActivityInfoPanel();
            man = DataContext as ActivityInfoPanel;
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
        }


        void Close(StateButton btn)
        {
            Release();
        }

        /// <summary>
        /// ClaimCallback runs at most once. It is cleared after the first call, before the request
        /// goes out, so later clicks only send the request.
        /// </summary>
        void GetYinLiang(StateButton btn)
        {
            if(ClaimCallback!=null)
            {
                ClaimCallback();
                ClaimCallback = null;
            }            
            RequestSender.GetInstance().SendStateIdRequestP(6019);
        }

        //获取精石
        void GetJingShi(StateButton btn)
        {
            RequestSender.GetInstance().SendStateIdRequestP(6020);
        }

        //获取潜能
        void GetQianNeng(StateButton btn)
        {
            RequestSender.GetInstance().SendStateIdRequestP(6021);
        }

        public new static void Dummy()
        {
        }
    }
}
