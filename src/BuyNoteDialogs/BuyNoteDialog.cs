using global::Controls;
using App.Attributes;
using BuyNoteModels;
using Game.Client;
using Ui;

namespace BuyNoteDialogs
{
    [Name("BuyNote")]
    class BuyNoteDialog : BaseWindow
    {
        #region methods
        
        /// <summary>
        /// A static reference point so the type survives stripping while the window is created by
        /// name.
        /// </summary>
        public static void Dummy() { }    // to keep unity from prune classes since unity doesn't supporting dynamically create type by name
		
		
		public override void OnDisplay()
		{
		    base.OnDisplay();
			DataContext = new BuyNoteViewModel();
            m_buyNoteMsgData = DataContext as BuyNoteViewModel;
		} 

		private void OKAction(StateButton btn)
		{
            // The message must hold an integer string, or int.Parse throws before the window is
            // released.
            RequestSender.GetInstance().SendPairRequestT(int.Parse(m_buyNoteMsgData.message), -1);        
            Release();
		}
		
		private void CancelAction(StateButton btn)
		{
            Release();
		}

        BuyNoteViewModel m_buyNoteMsgData;
		#endregion
		
    }
}
