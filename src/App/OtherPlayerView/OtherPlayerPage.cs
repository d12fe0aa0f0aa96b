/*
 * On display, this window gives its RenderTexture child its own UIPanel at depth 300 and binds a
 * new PartnerPreviewPanel as its data context; Close releases the window.
 */
using UnityEngine;
using App.Attributes;
using Partner.Preview;
using global::Controls;
using Ui;
using Widgets;

namespace App.OtherPlayerView
{
    [Name("UIOtherPlayer")]
    class OtherPlayerPage : BaseWindow
	{
        public override void OnDisplay()
        {
            base.OnDisplay();
            GuiElement renderTexture = this.FindChildElement("RenderTexture");
            
            UIPanel parent = renderTexture.GameObject.AddComponent<UIPanel>();
            
            parent.depth = 300;

			DataContext = new PartnerPreviewPanel();
        }


		private void Close(StateButton btn)
		{
            Release();
		}
	}
}
