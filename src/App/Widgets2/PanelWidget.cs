/*
 * An element pool built from a SettingsNode, adding nothing to its base.
 */
using App.Settings;
using Widgets;

namespace App.Widgets2
{
	/**
	 * UnityのUI用のViewStyleの定義
	 */
	public class PanelWidget : GuiElement.ElementPool
	{
		public PanelWidget(SettingsNode parent) : base(parent)
		{
		}
	}
}
