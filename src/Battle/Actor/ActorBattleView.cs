/*
 * Battle actor window whose container object is created on the GUI layer; each time it is
 * displayed, its back collider is turned off and its depth reset to 0.
 */
using UnityEngine;
using App.Attributes;
using Ui;

namespace Battle.Actor
{
    [Name("UIActorBattle")]
    public class ActorBattleView : BaseWindow
    {
        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
            this.Depth = 0;
        }

        protected override GameObject CreateContainerGameObject()
        {
            return new GameObject(base.Name) { layer = x.Game.Layers.GUI };
        }

        public static void Dummy()
        {
        }
    }
}
