/*
 * Holds two integers: one read from a Size2 message's height, and one copied from the local
 * player's activity 6014 entry.
 */
using UnityEngine;

namespace Tutorial.Progress
{
    public class ProgressCounter : AbstractModels.ModelBase
    {
        int value = 0;
		int count=0;
		
        public void ReadValue(App.Messages.Dimensions.Size2 msg)
        {
            value = msg.GetHeight();
        }

        public int GetSourceValue()
        {
            return value;
        }

        public void RefreshCount()
        {
            // If key 6014 is absent, count keeps its previous value, which starts at 0.
            if (App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6014))
            {
                count = App.GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6014].Number;
            }
        }

        public int Number
        {
            get { return count; }
        }
    }
}
