/*
 * Runs the character creation window on top of CreatePlayerViewModel, the view model it builds as
 * its data context. While the window exists, the local player controller's input is turned off,
 * and OnDestroy turns it back on. Create checks the name before sending the job, level and name
 * request and hiding the create control. Head and weapon radio buttons pass their own names,
 * parsed as numbers, to the view model. A LoginCharInfo event closes the window.
 */
using System.Collections;
using App;
using App.Attributes;
using App.Events;
using App.Ui.Inputs;
using App.Widgets.Radio;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using Messages;
using Talisman.CreatePlayerModels;
using Ui;
using UiMarkup;
using global::Controls;

namespace Talisman.CreatePlayer
{
    [Name("UICreatePlayer")]
    class CreatePlayerPanel : BaseWindow
    {
        EventSubscription charInfoSubscription;

        public static void Dummy() { }

        public CreatePlayerPanel()
        {
            DataContext = new CreatePlayerViewModel(this);

            charInfoSubscription = EventBus.Subscribe(MessageKeys.LoginCharInfo);
            charInfoSubscription.Handler = OnLoginCharInfo;
            // Input stays off until OnDestroy re-enables it.
            GameGlobals.Instance().GetLocalPlayerController().SetInputReady(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameGlobals.Instance().GetLocalPlayerController().SetInputReady(true);
        }

        public void Create(StateButton btn)
        {
            var data = (DataContext as CreatePlayerViewModel);
            // Both the format check and the name filter must pass. Otherwise a localized message
            // box opens and nothing is sent. The create control hidden here is made visible again
            // by the view model's CreateRoleFailed handler.
            if (GameHelpers.IsValidName(data.CharacterName) && GameGlobals.Instance().GetDataManager().GetNameFilter().IsAllowed(data.CharacterName))
            {
                RequestSender.GetInstance().SendJobTypeRequest(data.Job, data.JobLevel, data.CharacterName);
                (DataContext as CreatePlayerViewModel).SetCreateVisibility(App2.GuiCore.Visibility.Hidden);
                return;
            }
            GameGlobals.Instance().GetGuiManager().OpenMessageBox(GameGlobals.Instance().GetCurrentUserData().Localize("xitongtishi-qiming"), MessageBox2.ButtonType.OK, null, null, null);
        }

        public void ClickHead(RadioButton btn)
        {
            var data = (DataContext as CreatePlayerViewModel);
            // The radio button's Name must be an integer string: "2" selects slot 2, and a
            // non-numeric name makes int.Parse throw.
            data.SelectHead(int.Parse(btn.Name));
        }

        public void ClickWeapon(RadioButton btn)
        {
            var data = (DataContext as CreatePlayerViewModel);
            data.SelectWeapon(int.Parse(btn.Name));
        }

        public void Random(StateButton btn)
        {
            var data = (DataContext as CreatePlayerViewModel);
            data.RandomizeName();
        }

        /// <summary>
        /// Checks the text as it would read after the insertion; for example, adding 'c' at index 0
        /// of "ab" checks "cab". Returning '\0' rejects the typed character.
        /// </summary>
        char OnValidateUsername(TextInput btn, string text, int index, char addedChar)
        {
            text = text.Insert(index, addedChar.ToString());
            if (!(GameHelpers.IsValidName(text) && GameHelpers.IsShortName(text)))//可能会被逼出非法字符
                return '\0';
            return addedChar;
        }

        /// <summary>
        /// Steps through the base generation, yielding one unit of loader work per step. The back
        /// collider is disabled only after every step has finished.
        /// </summary>
        public override IEnumerator DoGenerateGameObjects()
        {
            var baseEnumerator = DoGenerateGameObjects_();
            while (baseEnumerator.MoveNext())
                yield return MarkupLoader.AddWork(1);
            backCollider.enabled = false;
        }

        void OnLoginCharInfo(ArmyEvent e)
        {
            // The handler unsubscribes after releasing, so it acts on the first LoginCharInfo
            // event only.
            Release();
            charInfoSubscription.Unsubscribe();
        }

        /// <summary>
        /// Returns the base class enumerator, which DoGenerateGameObjects steps through.
        /// </summary>
        IEnumerator DoGenerateGameObjects_()
        {
            return base.DoGenerateGameObjects();
        }
    }
}
