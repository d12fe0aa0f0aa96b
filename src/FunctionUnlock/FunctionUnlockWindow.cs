/*
 * Closes the function-unlock popup. For two function ids it first queues an NPC interaction
 * coroutine on the task manager, then releases the window. Any other id just releases it. The id
 * comes from the view model, which LoadFunction fills.
 */
using global::Controls;
using App;
using App.Attributes;
using FunctionUnlockModels;
using Ui;

namespace FunctionUnlock
{
    [Name("UI_FunctionToUnlock")]
    class FunctionUnlockWindow : BaseWindow
    {
        public FunctionUnlockWindow()
        {
            DataContext = new FunctionUnlockViewModel();
        }

        void Close(StateButton btn)
        {
            FunctionUnlockViewModel dataContext = (FunctionUnlockViewModel)DataContext;

            // FunctionId stays 0 until LoadFunction runs, so a window closed before loading takes
            // neither branch.
            if (dataContext.FunctionId == 37)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateNpcInteractRoutine(4225), 0u);
            }
            else if (dataContext.FunctionId == 38)
            {
                GameGlobals.GetInstance().TaskManager.StartCoroutine(GameGlobals.GetInstance().GetLocalPlayerController().CreateNpcInteractRoutine(4226), 0u);
            }

            Release();
        }
    }
}
