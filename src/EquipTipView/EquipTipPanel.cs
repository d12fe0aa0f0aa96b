/*
 * The equipment tooltip window. After generation it caches the EmptyButton child. On display it
 * disables backCollider and sets a new EquipTipModel2 as DataContext, whose constructor reads
 * EmptyButton, so the lookup must already be done. Close releases the window.
 */
using UnityEngine;
using System.Collections;
namespace EquipTipView
{
    [App.Attributes.Name("UIEquipTip")] 
    internal  class EquipTipPanel : Ui.BaseWindow
    {
        public Widgets.GuiElement EmptyButton;

        public void Close(global::Controls.StateButton btn)
	    {
		    Release();
	    }

        #region implement of interface Widgets.GuiElement
        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return UiMarkup.MarkupLoader.AddWork(1);
            }

            EmptyButton = FindChildElement("EmptyButton");
        }

        public override void OnDisplay()
        {
            base.OnDisplay();

            backCollider.enabled = false;
            DataContext = new EquipTipModel.EquipTipModel2(this);
        }
		#endregion
    }
}
