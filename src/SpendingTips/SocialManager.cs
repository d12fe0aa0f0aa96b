namespace SpendingTips
{
    /// <summary>
    /// The player's spending-tip switches (the consumer tips panel): for each paid function
    /// whether its confirmation tip is switched off, and whether all tips were last switched on.
    /// The switches are kept in the preferences, so they last across a restart.
    /// </summary>
    public class SocialManager
    {
        // The preference key of a tip is this prefix and the function's id (the name is chosen).
        private const string TipKey = "xml/ConsumerTip";
        private bool allOpen;

        private static void Store(int itemId, bool closed)
        {
            UnityEngine.PlayerPrefs.SetInt(TipKey + itemId, closed ? 1 : 0);
        }

        /// <summary>Switches the tip of one function off (closed) or on.</summary>
        public void prv(int itemId, bool closed)
        {
            Store(itemId, closed);
        }

        /// <summary>
        /// A confirmed paid action: sends the cost id, the amount and whether the player ticked
        /// "do not ask again", and with the tick switches that tip off.
        /// </summary>
        public void prw(int costId, int amount, bool dontAskAgain)
        {
            if (dontAskAgain)
            {
                Store(costId, true);
            }
            Game.Client.RequestSender.GetInstance().SendBoolFlagRequest(costId, amount, dontAskAgain);
        }

        /// <summary>
        /// True while the tip of the function is switched on, so its confirmation is still asked
        /// (the amount does not change that).
        /// </summary>
        public bool IsPending(int itemId, int amount)
        {
            return UnityEngine.PlayerPrefs.GetInt(TipKey + itemId, 0) == 0;
        }

        /// <summary>Switches every tip on (open) or off at once.</summary>
        public void psa(bool open)
        {
            allOpen = open;
            foreach (Game.Unlocks.FunctionUnlockData row in App.GameGlobals.GetInstance().GetDataManager().GetUnlockTable().GetAll())
            {
                Store(row.id, !open);
            }
        }
    }
}
