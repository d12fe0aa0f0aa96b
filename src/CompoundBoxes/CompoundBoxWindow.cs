/*
 * Window that takes an EquipCompareModel from its data context when displayed. Its close handler
 * releases the window and then destroys the model's promote effect, and CloseCallback runs once
 * the window's game object is destroyed.
 */
using System;
using global::Controls;
using App.Attributes;
using EquipCompare;
using Ui;

namespace CompoundBoxes
{
    [Name("CompoundBox")]
    internal class CompoundBoxWindow : BaseWindow
    {
        #region 变量

        public Action CloseCallback;

        private EquipCompareModel model;

        #endregion

        #region 系统函数

        public static void Dummy()
        {
        }

        #endregion

        #region 全局函数

        public override void OnDisplay()
        {
            base.OnDisplay();
            model = DataContext as EquipCompareModel;
        }

        private void Close(StateButton btn)
        {
            Release();
            // model is only assigned in OnDisplay, so this handler relies on OnDisplay having run
            // with an EquipCompareModel as data context.
            if (model.promoteObject != null)
            {
                UnityEngine.Object.Destroy(model.promoteObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Reached through BaseWindow's destroy notification, after the base has already
            // disposed the data context.
            if (CloseCallback != null) CloseCallback();
        }

        #endregion
    }
}
