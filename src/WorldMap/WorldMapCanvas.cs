/*
 * Keeps the element named "InThere" next to the map node for the current scene by moving it after
 * every arrange pass.
 */
using UnityEngine;
using App.Layout;
using Annotations;
using App;
using Canvases;
using Widgets;

namespace WorldMap
{
    [RegisteredName("WorldMapCanvas")]
    class WorldMapCanvas : CanvasPanel
    {
        public override void ArrangeOverride(ArrangeRect finalSize)
        {
            base.ArrangeOverride(finalSize);
            PositionInThereElement();
        }

        public void PositionInThereElement()
        {
            // The node is looked up by the scene id as text, so scene 12 needs a child named "12".
            // Both lookups must find an element with a game object.
            int currMapID = GameGlobals.Get().GetGameFlow().GetCurrentSceneId();
            GuiElement mapNode = this.FindChildElement(currMapID.ToString());
            GuiElement bianShen = this.FindChildElement("InThere");

            Vector3 nodeLocalPos = mapNode.GameObject.transform.localPosition;

            // Offset from the node: a node at (100, 40, 0) puts the element at (155, 45, 0).
            bianShen.GameObject.transform.localPosition = new Vector3(nodeLocalPos.x + 55, nodeLocalPos.y + 5, nodeLocalPos.z);
        }
    }
}
