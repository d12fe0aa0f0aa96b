/*
 * Runs the chat room window. On display it creates a ChatViewModel as its DataContext and keeps it
 * in pMember; the click and input handlers then pass tab changes, sends and channel choices to
 * that model. After each layout pass where the model has flagged new items, it resizes every
 * message line to the space left beside its type and name labels. It then scrolls to the bottom if
 * the content is at least as tall as the viewport. The channel drop-down and the 100-character
 * input limit are handled here as well.
 */
using System.Collections.Generic;
using global::Controls;
using App.Layout;
using global::App.Widgets.Radio;
using App;
using App.Attributes;
using App.DropDown;
using App.Items2;
using App.Ui.HyperLinks;
using App.Ui.Inputs;
using ChatData;
using ChatUi;
using FriendsUi;
using Ui;
using Ui.Scrolling;
using Widgets;

namespace Chat3
{
    [Name("UIChatRoom")]
    class ChatPanel : BaseWindow
    {
        /// <summary>
        /// Stays null until OnDisplay runs. The handlers and ArrangeOverride read it, so they rely
        /// on the window having been displayed.
        /// </summary>
        ChatViewModel pMember = null;

        BaseWindow mDropDownList = null;

        public List<string> dropDownOptions;

        public ItemsControl chatItemsControl;

        public GuiElement scrollViewer;

        public enum TabType
        {
            Group = 0,
            Legion = 1,
            World = 2,
            All = 3
        }

        public override void OnDisplay()
        {
            base.OnDisplay();

            chatItemsControl = FindChildElement("ChatItemsControl") as ItemsControl;
            scrollViewer = FindChildElement("ScrollViewer");

            // The element lookups come before the model is created, and the model's constructor
            // fills dropDownOptions on this window.
            DataContext = new ChatViewModel(this);
            pMember = DataContext as ChatViewModel;
        }


        public override void ArrangeOverride(ArrangeRect sizeInfo)
        {
            base.ArrangeOverride(sizeInfo);
            if (pMember != null && pMember.needsScrollUpdate)
            {
                // Each message's width is the viewer width minus the type and name widths, for
                // example 400 − 60 − 80 = 260. The total height adds 5 per row, so three 20-high
                // messages give 75.
                int allHeight = 0;
                foreach (var chatItem in chatItemsControl.GetChildren())
                {
                    var data = chatItem as GuiElement;
                    //获取 type name message 的长度
                    int typeWidth = data.FindChildElement("Type").ActualWidth;
                    int nameWidth = data.FindChildElement("Name").ActualWidth;
                    var message = data.FindChildElement("Message") as HyperLinkLabel;

                    message.LineWidth = scrollViewer.Width - typeWidth - nameWidth;
                    allHeight += message.ActualHeight + 5;
                    pMember.needsScrollUpdate = false;
                }
                if (scrollViewer != null && allHeight >= scrollViewer.ActualHeight)
                {
                    (this.scrollViewer as ScrollViewer).ScrollPosition = 0.9f;
                    (this.scrollViewer as ScrollViewer).ScrollPosition = 1f;
                }
            }
        }

        void Close(StateButton btn)
        {
            if (mDropDownList != null)
            {
                mDropDownList.Release();
            }
            Release();
        }

        void ClickAllTab(RadioButton btn)
        {
            pMember.SelectTab(TabType.All);
        }

        void ClickLegionTab(RadioButton btn)
        {
            pMember.SelectTab(TabType.Legion);
        }

        void ClickWorldTab(RadioButton btn)
        {
            pMember.SelectTab(TabType.World);
        }

        void ClickNameHyperLink(HyperLinkLabel lbl)
        {
            // A click on any name other than the main player's stores that uid for FriendsPanel.
            // The social window opens only if the friend function is unlocked.
            if (GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid != ((lbl.DataContext as ChatEntry).TargetId))
            {
                var context = lbl.DataContext as ChatEntry;
                FriendsPanel.SelectedUid = context.TargetId;
                //未开放好友
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_FRIEND))
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
                }
            }
        }

        void ClickChatMessage(HyperLinkLabel lbl)
        {
            var context = lbl.DataContext as ChatEntry;
            GameGlobals.GetInstance().GetUiManager().SetValue(@"ChatRoom:WatchEquip", 638);
            context.RunAction();
        }

        void ClickSendChat(StateButton btn)
        {
            if (!string.IsNullOrEmpty(pMember.message))
            {
                // Only non-empty text is sent. The shown code sets channelIndex only to 1 or 2, so
                // 2 or 3 goes out with the request.
                Game.Client.RequestSender.GetInstance().SendStateIdNameRequest(-1, pMember.message, pMember.channelIndex + 1);
                pMember.ClearMessage();
            }
        }

        void ClickDropDownList(StateButton btn)
        {
            var m = GameGlobals.GetInstance().GetCurrentUserData();
            // Without an army, no drop-down opens.
            if (!GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasArmy())
            {
                return;
            }
            List<string> dropDownList = new List<string>();
            // Empty entries and the announcement entry are skipped, which leaves the two
            // translated channel names.
            foreach (var intro in dropDownOptions)
            {
                if (intro != "" && intro != m.Localize(@"shejiao-gonggao"))
                    dropDownList.Add(intro);
            }

            // On the legion channel, the legion name is moved to the last position of the list.
            if (pMember.channelIndex == 1)
            {
                sortList(ref dropDownList, m.Translate(@"shejiao-juntuan", false));
            }

            mDropDownList = GameGlobals.GetInstance().GetGuiManager().OpenDropDownList(-425, -156, @"Common", @"zann", @"zann-click", dropDownList, true, () =>
                {
                    // The callback shows the chosen text and switches the send channel: 1 for the
                    // legion name, 2 for any other choice.
                    pMember.SetSelectedText(dropDownList[(mDropDownList as DropDownListPanel).SelectedOptionIndex]);
                    if (dropDownList[(mDropDownList as DropDownListPanel).SelectedOptionIndex] == m.Translate(@"shejiao-juntuan", false))
                    {
                        pMember.channelIndex = 1;
                    }
                    else
                    {
                        pMember.channelIndex = 2;
                    }
                });
        }

        /// <summary>
        /// Swaps every entry equal to legion with the last entry. For example, [Legion, World]
        /// becomes [World, Legion].
        /// </summary>
        void sortList(ref List<string> list, string legion)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == legion)
                {
                    string temp = list[i];
                    list[i] = list[list.Count - 1];
                    list[list.Count - 1] = temp;
                }
            }
        }

        /// <summary>
        /// Builds the text as it would look after the insertion and returns '\0' instead of the
        /// character when that text would exceed 100 characters. A text already 100 long therefore
        /// rejects the next character.
        /// </summary>
        char OnValidateMessage(TextInput btn, string text, int index, char addedChar)
        {
            text = text.Insert(index, addedChar.ToString());
            if (!(text.Length > 100))
            {
                return addedChar;
            }
            else
            {
                return '\0';
            }
        }
    }
}
