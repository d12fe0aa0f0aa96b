/*
 * Window registered in TypeRegistry as TestWindow, whose private button handlers edit the list
 * held by a ListViewModel data context.
 */
using global::Controls;
using Logging;
using App.ViewModels;
using App.Attributes;
using Ui;

namespace App.Windows2
{
    [Name("TestWindow")]
    class TestWindowController : BaseWindow
    {
        public static void Dummy() { }

        /// <summary>
        /// Assumes DataContext is a ListViewModel; the list raises Reset, then one Add each for
        /// 111, 222 and 333.
        /// </summary>
        void Button_Clicked(StateButton obj)
        {
            ListViewModel tViewModel = DataContext as ListViewModel;
            tViewModel.Items.Clear();
            tViewModel.Items.Add(new App.Items3.LabelItem("111"));
            tViewModel.Items.Add(new App.Items3.LabelItem("222"));
            tViewModel.Items.Add(new App.Items3.LabelItem("333"));
        }

        void Button1_Clicked(StateButton obj)
        {
            DebugLog.LogError(obj.Name + " Clicked");

            ListViewModel tViewModel = DataContext as ListViewModel;

            tViewModel.ResetItems();
        }

        void Button2_Clicked(StateButton obj)
        {
            DebugLog.LogError(obj.Name + " Clicked");
        }

    }
}
