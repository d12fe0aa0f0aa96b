/*
 * A window for sending a friend request. Each display creates a fresh AddFriendData, so earlier
 * text is dropped. OK sends the typed message and closes the window, and Cancel only closes it.
 */
using global::Controls;
using App.Attributes;
using App.Ui.Inputs;
using Client.Utilities;
using FriendData;
using Game.Client;
using Ui;


namespace FriendUi
{

    [Name("AddFriend")]
    class AddFriend : BaseWindow
    {
        AddFriendData m_player;

        public override void OnDisplay()
        {
            base.OnDisplay();
            DataContext = new AddFriendData();
            m_player = DataContext as AddFriendData;
        }

        void OKAction(StateButton btn)
        {
            RequestSender.GetInstance().SendStateIdStringRequest(-1, m_player.message);
            Release();
        }

        /// <summary>
        /// Checks the text as it would look with the new character, e.g. "ab" with 'x' at index 1
        /// becomes "axb". Returning '\0' rejects the character.
        /// </summary>
        private char OnValidateMessage(TextInput btn, string text, int index, char addedChar)
        {
            text = text.Insert(index, addedChar.ToString());

            if (GameHelpers.IsValidName(text) && GameHelpers.IsShortName(text))
            {
                return addedChar;
            }
            return '\0';
        }

        void CancelAction(StateButton btn)
        {
            Release();
        }

    }
}
