/*
 * Holds the description text and screenshot name of one unlocked function, read from the
 * function-unlock table by LoadFunction, together with that function's id. Dispose broadcasts an
 * unlock update whose payload carries the id, so LoadFunction should run before disposal.
 */
using App;
using App.Bindings2;
using App.Events;
using global::App.Bindings.Sources;
using global::Dependency;
using GameData.FunctionUnlock;
using ItemWrappers;
using Messages;
using Models.Cost;

namespace FunctionUnlockModels
{
    class FunctionUnlockViewModel : ViewModelBase, System.IDisposable
    {
        public static BindableProperty FunctionDescribeProperty;
        public static BindableProperty ScreenshotNameProperty;
        public int FunctionId;

        static FunctionUnlockViewModel()
        {
            // Both bindable properties default to null until LoadFunction sets them.
            FunctionDescribeProperty = BindableProperty.Register("FunctionDescribe", typeof(string), typeof(FunctionUnlockViewModel), new PropertyMetadata(null));
            ScreenshotNameProperty = BindableProperty.Register("ScreenshotName", typeof(string), typeof(FunctionUnlockViewModel), new PropertyMetadata(null));
        }

        public string FunctionDescribe
        {
            get
            {
                return (string)GetValue(FunctionDescribeProperty);
            }
            set
            {
                SetValue(FunctionDescribeProperty, value);
            }
        }

        public string ScreenshotName
        {
            get
            {
                return (string)GetValue(ScreenshotNameProperty);
            }
            set
            {
                SetValue(ScreenshotNameProperty, value);
            }
        }

        public void LoadFunction(int workType)
        {
            // The workType argument serves both as the table key and as the stored FunctionId.
            ItemRef<FunctionUnlockInfo> table = GameGlobals.GetInstance().GetDataManager().FunctionUnlock().GetItem(workType);

            SetValue(FunctionDescribeProperty, table.Value.des);
            SetValue(ScreenshotNameProperty, table.Value.icon);
            FunctionId = workType;
        }

        public void Dispose()
        {
            // The id travels in the Cost field of a CostRecord; without a prior LoadFunction the
            // broadcast carries 0.
            CostRecord cmd = new CostRecord();
            cmd.Cost = FunctionId;
            EventBus.Broadcast(MessageKeys.UnlockUpdate, cmd);
        }
    }
}
