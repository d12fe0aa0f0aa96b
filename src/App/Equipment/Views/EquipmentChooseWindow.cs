/*
 * Equipment-choice window that binds a new EquipmentChooseViewModel and closes on any of its three
 * buttons. The cancel and back buttons also record the choice in that view model's static flags
 * before releasing the window.
 */
using global::Controls;
using App.Attributes;
using App.Equipment.ViewModels;
using Ui;

namespace App.Equipment.Views
{
    /// <summary>
    /// 装备选择UI
    /// </summary>
    [Name("UI_EquipmentChoose")]
    internal class EquipmentChooseWindow : BaseWindow
    {
        private void Close(StateButton btn)
        {
            Release();
        }

        /// <summary>
        /// 取消继承
        /// </summary>
        /// <param name="btn"></param>
        private void Cancel(StateButton btn)
        {
            EquipmentChooseViewModel.CancelRequested = true;
            EquipmentChooseViewModel.IsBackToCompound = false;
            Release();
        }

        private void BackCompound(StateButton btn)
        {
            // Both back flags are set before Release, so they are in place by the time the window
            // goes away.
            EquipmentChooseViewModel.BackCompoundRequested = true;
            EquipmentChooseViewModel.IsBackToCompound = true;
            Release();
        }

        public EquipmentChooseWindow()
        {
            this.DataContext = new EquipmentChooseViewModel();
        }
    }
}
