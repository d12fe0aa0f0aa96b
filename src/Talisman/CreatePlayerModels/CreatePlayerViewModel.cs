/*
 * Backs the character creation panel. The constructor loads comma-separated surname and given name
 * lists, picks a random name, starts loading the CharacterSelect scene, and subscribes to the
 * scene-loaded and creation-failed events. Once the scene loads, it moves the main player far
 * away, calls ShowWeapon for six slots, and schedules a task that selects slot 2 if nothing has
 * been chosen yet. Selecting a slot sets Job and JobLevel from parallel tables. Edits to UserName
 * are copied into CharacterName, which the panel reads when it creates the character.
 */
using System.Collections;
using UnityEngine;
using App;
using App.Assets;
using App.Bindings2;
using App.Events;
using ArmyEvents;
using Logging;
using Messages;
using SceneManagement;
using Talisman.CreatePlayer;
using UiFactories;
using global::App.Bindings.Sources;
using global::Dependency;
using xNetwork;

namespace Talisman.CreatePlayerModels
{
    class CreatePlayerViewModel : ViewModelBase, System.IDisposable
    {
        public static readonly BindableProperty UserName = BindableProperty.Register("UserName", typeof(string), typeof(CreatePlayerViewModel), new PropertyMetadata(""));

        public static readonly BindableProperty EnabledCreate = BindableProperty.Register("EnabledCreate", typeof(App2.GuiCore.Visibility), typeof(CreatePlayerViewModel), new PropertyMetadata(App2.GuiCore.Visibility.Visible));

        public string CharacterName;
        public int JobLevel;
        public JobType Job = JobType.BERSERKER;

        /// <summary>
        /// These three arrays are parallel and indexed by slot 0 to 5. For example, slot 3 gives
        /// level 1, BERSERKER and model id 1.
        /// </summary>
        int[] jobLevels = { 0, 1, 0, 1, 0, 1 };
        JobType[] jobs = { JobType.MAGE, JobType.MAGE, JobType.BERSERKER, JobType.BERSERKER, JobType.ROGUE, JobType.ROGUE };
        int[] modelIds = { 3, 3, 1, 1, 2, 2 };
        string[] givenNames;
        string[] surnames;
        EventSubscription sceneLoadedSubscription;
        EventSubscription createFailedSubscription;
        /// <summary>
        /// A value of -1 means no slot has been selected yet.
        /// </summary>
        int selectedIndex = -1;
        CreatePlayerPanel owner;

        public static void Dummy() { }

        public CreatePlayerViewModel(CreatePlayerPanel panel)
        {
            owner = panel;
            // Both arrays are null on a new instance, so the name assets are loaded during
            // construction.
            if (givenNames == null || surnames == null)
            {
                var givenNameAsset = ResourceManager.GetInstance().Load<TextAsset>("Comm/CreatePlayer/ming");
                var surnameAsset = ResourceManager.GetInstance().Load<TextAsset>("Comm/CreatePlayer/xing");
                // Empty pieces are dropped, so "a,,b," yields two names.
                givenNames = givenNameAsset.text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                surnames = surnameAsset.text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            // Must run after the name lists are filled, because it indexes into both.
            RandomizeName();
            SceneManager.GetInstance().LoadScene("CharacterSelect");

            sceneLoadedSubscription = EventBus.SubscribeWithPriority(MessageKeys.SceneLoaded, 100);
            sceneLoadedSubscription.Handler = OnSceneLoaded;
            createFailedSubscription = EventBus.Subscribe(MessageKeys.CreateRoleFailed);
            createFailedSubscription.Handler = OnCreateFailed;

            var touchPad = new GameObject("TouchPad");
            WidgetFactory.AttachToParent(touchPad, GameGlobals.Instance().GetGuiManager().UiRoot.gameObject);
            // Keeps the TouchPad object alive across scene loads, including the CharacterSelect
            // load started above.
            Object.DontDestroyOnLoad(touchPad);
        }

        public void SetCreateVisibility(App2.GuiCore.Visibility visibility)
        {
            SetValue(EnabledCreate, visibility);
        }

        public void Dispose()
        {
            sceneLoadedSubscription.Unsubscribe();
            createFailedSubscription.Unsubscribe();
        }

        IEnumerator SelectDefaultHead()
        {
            if (selectedIndex == -1)
            {
                SelectHead(2);
            }
            yield return null;
        }

        void OnSceneLoaded(ArmyEvent e)
        {
            // Unsubscribes first, so the setup below runs for one scene load only.
            sceneLoadedSubscription.Unsubscribe();
            GameGlobals.GetMainPlayer().SetPosition(new Vector3(10000f, 10000f, 10000f));

            for (var i = 0; i < 6; i++)
            {
                ShowWeapon(i, 1);
            }

            var cameraFocus = new GameObject("camera focus");
            Vector3 slotPosition;
            Quaternion slotRotation;
            SceneManager.GetInstance().GetMainSpawner().GetSlotTransform3D(0, out slotPosition, out slotRotation);
            cameraFocus.transform.position = new Vector3(-69.16338f, -18.77734f, 31.68868f);
            // The default selection runs as a separate task and is skipped if the user has already
            // picked a slot by then.
            GameGlobals.Instance().TaskManager.StartTask(SelectDefaultHead(), 0u);
        }

        /// <summary>
        /// Re-selecting the current slot does nothing. Otherwise the previous slot gets highlight
        /// state selectedIndex + 1 and the new slot gets 0; moving from slot 2 to slot 4 calls
        /// SetHighlight(2, 3) and then SetHighlight(4, 0). The index must be 0 to 5, or the array
        /// lookups throw.
        /// </summary>
        public void SelectHead(int index)
        {
            if (index == selectedIndex)
            {
                return;
            }
            JobLevel = jobLevels[index];
            Job = jobs[index];
            if (selectedIndex >= 0)
            {
                SetHighlight(selectedIndex, selectedIndex + 1);
            }
            SetHighlight(index, 0);
            selectedIndex = index;
        }

        public void SetHighlight(int index, int state)
        {
        }

        public void SelectWeapon(int weapon)
        {
            // Uses the current slot, which is -1 before any selection.
            ShowWeapon(selectedIndex, weapon);
        }

        /// <summary>
        /// Maps a model id to a model name; any id other than 2 or 3 gives "pojun".
        /// </summary>
        string GetModelName(int modelId)
        {
            switch (modelId)
            {
                case 1:
                    return "pojun";
                case 2:
                    return "taixu";
                case 3:
                    return "lingyu";
                default:
                    return "pojun";
            }
        }

        void ShowWeapon(int index, int weapon)
        {
        }

        App2.GuiCore.Visibility GetVisibility(int value, int limit)
        {
            // Returns Visible when the value is at or below the limit: (3, 3) is visible and (4,
            // 3) is hidden.
            return value <= limit ? App2.GuiCore.Visibility.Visible : App2.GuiCore.Visibility.Hidden;
        }

        protected override void OnPropertyChanged(BindableProperty pro, object oldValue, object newValue)
        {
            base.OnPropertyChanged(pro, oldValue, newValue);
            // Keeps CharacterName in step with the bound text, so typed and random names both
            // reach Create.
            if (pro == UserName)
            {
                CharacterName = newValue as string;
            }
        }

        public void RandomizeName()
        {
            // The integer Random.Range excludes its upper bound, so each index is in range; an
            // empty list would make index 0 throw.
            var name = surnames[Random.Range(0, surnames.Length)] + givenNames[Random.Range(0, givenNames.Length)];
            DebugLog.LogInfo("set random name: " + name);
            SetValue(UserName, name);
        }

        void OnCreateFailed(ArmyEvent e)
        {
            // Shows the create control again after the panel hid it on submit, so the user can
            // retry.
            SetCreateVisibility(App2.GuiCore.Visibility.Visible);
        }
    }
}
