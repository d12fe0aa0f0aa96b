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
            // The field takes digits only (its markup's Integer validation); an empty amount sends
            // nothing and the box stays.
            int amount;
            if (!int.TryParse(m_buyNoteMsgData.message, out amount)) return;
            RequestSender.GetInstance().SendPairRequestT(amount, -1);        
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
