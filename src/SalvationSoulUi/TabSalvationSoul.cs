/*
 * A window listing rescue candidates, with its SalvationSoulData2 created once in the constructor.
 * Clicking a card sends a request with that card's uid and closes this window and any open
 * SoulPage. It also sets a handler that reopens the soul page after the next battle ends.
 */
using global::Controls;
using App.Events;
using App;
using App.Attributes;
using ArmyEvents;
using Game.Client;
using Messages;
using SoulBinding;
using SalvationSoulData;
using SoulPages;
using Ui;
using UnityEngine;

namespace SalvationSoulUi
{
    [Name("TabSalvationSoul")]
    public class TabSalvationSoul : BaseWindow
    {
        SalvationSoulData2 m_vm;

        public TabSalvationSoul()
        {
           m_vm = new SalvationSoulData2();
           DataContext = m_vm;
        }

        public void ClickSalva(StateButton btn)
        {
            // The card's view model arrives as the clicked button's DataContext.
            SoulCardItem item = btn.DataContext as SoulCardItem;
            RequestSender.GetInstance().SendTripleStateRequest(6005, item.Uid, -1);
            Release();
            _phynew();

            // A one-time handler that reopens the soul page when the next battle ends and then
            // unsubscribes itself.
            EventSubscription sub = EventBus.Subscribe(MessageKeys.BattleEnd);
            sub.Handler = delegate(ArmyEvent args) {
                GameGlobals.GetInstance().GetGuiManager().OpenSoul();
                sub.Unsubscribe();
            };
        }

        private void _phynew()
        {
            // Only a SoulPage that is found gets released; with none open this does nothing.
            SoulPage table = GameGlobals.GetInstance().GetGuiManager().FindWindow<SoulPage>();
            if (table != null)
            {
                table.Release();
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
        }
    }
}
