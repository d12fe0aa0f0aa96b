using System.Collections.Generic;

namespace us
{
    /// <summary>
    /// The player's spending-tip switches (the consumer tips panel): for each paid function
    /// whether its confirmation tip is switched off, and whether all tips were last switched on.
    /// </summary>
    public class SocialManager
    {
        private readonly Dictionary<int, bool> closedTips = new Dictionary<int, bool>();
        private bool allOpen;

        /// <summary>Switches the tip of one function off (closed) or on.</summary>
        public void prv(int itemId, bool closed)
        {
            closedTips[itemId] = closed;
        }

        /// <summary>
        /// A confirmed paid action: sends the cost id, the amount and whether the player ticked
        /// "do not ask again", and with the tick switches that tip off.
        /// </summary>
        public void prw(int costId, int amount, bool dontAskAgain)
        {
            if (dontAskAgain)
            {
                closedTips[costId] = true;
            }
            Game.Client.RequestSender.GetInstance().SendBoolFlagRequest(costId, amount, dontAskAgain);
        }

        /// <summary>
        /// True while the tip of the function is switched on, so its confirmation is still asked
        /// (the amount does not change that).
        /// </summary>
        public bool IsPending(int itemId, int amount)
        {
            bool closed;
            return !(closedTips.TryGetValue(itemId, out closed) && closed);
        }

        /// <summary>Switches the tip of one function on (pending) or off.</summary>
        public void SetPending(int itemId, bool pending)
        {
            closedTips[itemId] = !pending;
        }

        /// <summary>Switches every tip on (open) or off at once.</summary>
        public void psa(bool open)
        {
            allOpen = open;
            List<int> ids = new List<int>(closedTips.Keys);
            foreach (int id in ids)
            {
                closedTips[id] = !open;
            }
        }
    }
}
