/*
 * Window that shows a drop-down list bound to a DropDownListModel. Clicking an option stores its
 * index in SelectedOptionIndex, runs the model's OnSelected callback and closes the drop-down.
 * Object generation runs the base steps, then tags the object and centres it.
 */
using System.Collections;
using global::Controls;
using App;
using App.Attributes;
using App.DropDown.Models;
using App.DropDown.Options;
using Ui;
using UiMarkup;
using UnityEngine;

namespace App.DropDown
{
    [Name("DropDownList")]
    internal class DropDownListPanel : BaseWindow
    {
        //选中的序列
        public int SelectedOptionIndex;

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;//不可模态点击
        }

        /// <summary>
        /// 项目被点击时调用
        /// </summary>
        /// <param name="btn"></param>
        void ItemClick(StateButton btn)
        {
            DropDownOption item = btn.DataContext as DropDownOption;
            DropDownListModel sender = DataContext as DropDownListModel;

            // Set before the callback runs, because OnSelected takes no arguments and its handler
            // has to read the choice from this field.
            SelectedOptionIndex = item.Index;

            sender.OnSelected.Invoke();

            GameGlobals.GetInstance().GetGuiManager().CloseDropDown();

        }

        public override IEnumerator DoGenerateGameObjects()
        {
            // Each base step reports one unit of work to the markup loader. After the last step
            // the tag component is added, and the object moves to x 0 and y 0 with its z kept.
            IEnumerator baseEnumerator = BaseGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            GameObject.AddComponent<x.Game.MonoBehavior.DropDownListTag>();
            GameObject.transform.position = new Vector3(0f, 0f, GameObject.transform.position.z);
        }

        private IEnumerator BaseGenerateGameObjects()
        {
            // base is called from this plain method because using base inside an iterator gives
            // unverifiable code.
            return base.DoGenerateGameObjects();
        }
    }
}
