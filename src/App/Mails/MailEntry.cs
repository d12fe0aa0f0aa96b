/*
 * Links a mail id to its UnitData record from the MountsShow table, fetched once in the
 * constructor, and starts the entry as unread.
 */
using ItemWrappers;

namespace App.Mails
{
    public class MailEntry
    {
        public ItemWrappers.ItemRef<App.Data.Unit.UnitData> MailData;
        public int MailId;
        public bool IsRead;
        public MailEntry(int mailId)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            MailId = mailId;
            MailData = App.GameGlobals.GetInstance().GetDataManager().MountsShow().GetItem(mailId);
            IsRead = false;
            return;
        }
    }
}
