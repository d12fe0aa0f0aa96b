/*
 * Backs the animal panel. It lists the local player's owned animals as AnimalItem entries, appends
 * non-selectable placeholders for actor table entries they lack, and fills texts for the selected
 * one. A change of SelectAnimal stores the new item, destroys the MountView and runs
 * SetAnimalInformation(false). That call instantiates a fresh MountView and starts the InitModel
 * coroutine to show a preview actor in it. The AnimalChange event reruns
 * SetAnimalInformation(true), which updates texts and markers but keeps the model and property
 * rows. AnimalLvup plays an effect on the dialog. Dispose releases both subscriptions and the
 * preview objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Actor;
using App.Events;
using Animal.Dialog;
using Animal.Items;
using Animal.Properties;
using App;
using App.Assets;
using App.Bindings2;
using App.Collections;
using App.Items2;
using App.Mounts;
using App.MountTooltips;
using App.Net.Items;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using global::Dependency;
using Game.Protocol.Items;
using ItemWrappers;
using Localization;
using Messages;
using Players;
using UiFactories;
using x.Game;
using x.Game.MonoBehavior;

namespace Animal.Panel
{
    public class AnimalPanelViewModel : ViewModelBase, IDisposable
    {

        public static BindableProperty RMB;
        public static BindableProperty Money;
        public static BindableProperty Faith;
        public static BindableProperty AnimalName;
        public static BindableProperty AnimalPosition;
        public static BindableProperty AnimalElement;
        public static BindableProperty AnimalLevel;
        public static BindableProperty SkillName;
        public static BindableProperty SkillLevel;
        public static BindableProperty SkillRequirement;
        public static BindableProperty CurFaithPersent;
        public static BindableProperty CurFaith;
        public static BindableProperty MaxFaith;
        public static BindableProperty Items;
        public static BindableProperty SelectAnimal;
        public static BindableProperty AnimalPropertyItems;
        public static BindableProperty ChoosingAnimal;
        public static BindableProperty ChoosedAnimal;
        public static BindableProperty SkillDes;
        public static BindableProperty AnimalModel;
        public static BindableProperty ShowFaithUp;
        public static BindableProperty HideFaithUp;
        /// <summary>
        /// Returns the item last stored by SetSelectedItem, the constructor or a SelectAnimal
        /// change; null while nothing is selected.
        /// </summary>
        public AnimalItem GetSelectedItem()
        {
            return curAnimalInfo;
        }
        public void SetSelectedItem(AnimalItem value)
        {
            curAnimalInfo = value;
        }
        private ObservableList<AnimalPropertyItem> animalPropertyItems;
        private ObservableList<AnimalItem> animalInfos;
        private AnimalItem curAnimalInfo;
        private EventSubscription animalChangeSubscription;
        private EventSubscription animalLvupSubscription;
        public MountRender MountView;

        /// <summary>
        /// MountId of the animal currently in use, read from CurrentDailyId. A value of 0 sends the
        /// constructor to its first-entry fallback, and only the constructor and OnAnimalChange
        /// write it.
        /// </summary>
        private int curActorKey;
        private AnimalDialog ui;
        /// <summary>
        /// Preview actor shown in MountView; each InitModel call unregisters the previous one
        /// before creating the next.
        /// </summary>
        private ActorController actor;
        public static AnimalItem DefaultItem;

        public static void Dummy()
        {
        }

        public AnimalPanelViewModel(AnimalDialog ui)
        {
            animalInfos = new ObservableList<AnimalItem>();
            animalPropertyItems = new ObservableList<AnimalPropertyItem>();
            curActorKey = -1;
            this.ui = ui;
            // The list is bound here while still empty; InitProperty later refills this same
            // instance rather than replacing it.
            this.SetValue(AnimalPropertyItems, animalPropertyItems);

            // Wallet texts are set only here, so they show the values from when the panel opened.
            RefreshWallet();
            foreach (MountPanel animalData in GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.DailyRecords)
            {
                AnimalItem animalInfo = new AnimalItem(animalData);
                animalInfos.Add(animalInfo);
                // Loads each owned panel's UniqueSkills, which InitProperty turns into property
                // rows.
                animalData.LoadUniqueSkills();
            }
            int count = GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.DailyRecords.Count;
            // Placeholders are added only when the player owns at least one animal but fewer than
            // the actor table holds. With none owned, or at least as many as the table holds, the
            // list has only owned entries.
            if (count > 0 && count < GameGlobals.GetInstance().GetDataManager().GetActorTable().Count)
            {
                GameGlobals.GetInstance().GetDataManager().GetActorTable().ForEachWhile(AddLockedAnimal);
            }

            //保存当前的出战信息
            curActorKey = GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.CurrentDailyId;
            SetValue(Items, animalInfos);
            // With an animal in use, the entry with that MountId is selected and marked in use; if
            // none matches, nothing is selected. With none in use, the first entry is selected.
            // That entry is always owned, because placeholders are appended after the owned ones.
            if (curActorKey != 0)
            {
                foreach (var animal in animalInfos)
                {
                    if (curActorKey == animal.Data.MountId)
                    {
                        SetValue(SelectAnimal, animal);
                        InitProperty(animal.Data, false);
                        InitSkill(animal.Data);
                        curAnimalInfo = animal;
                        curAnimalInfo.SetUseVisibility(GuiCore.Visibility.Visible);
                    }
                }
            }
            else if (animalInfos.Count > 0)
            {
                SetValue(SelectAnimal, animalInfos[0]);
                InitProperty(animalInfos[0].Data, false);
                InitSkill(animalInfos[0].Data);
                curAnimalInfo = animalInfos[0];
            }

            // Subscriptions are made last and stay live until UnsubscribeAll, which Dispose calls.
            animalChangeSubscription = EventBus.Subscribe(MessageKeys.AnimalChange);
            animalChangeSubscription.Handler = OnAnimalChange;
            animalLvupSubscription = EventBus.Subscribe(MessageKeys.AnimalLvup);
            animalLvupSubscription.Handler = OnAnimalLvup;
        }

        /// <summary>
        /// Runs as a TaskManager coroutine and expects MountView to exist already;
        /// SetAnimalInformation instantiates it just before starting this. The preview actor is
        /// turned -90 degrees about Y, lowered by one unit, handed to MountView and published as
        /// AnimalModel. DoModelType is hooked to ModelChanged so the model is rescaled whenever it
        /// changes. The coroutine then yields once and ends.
        /// </summary>
        IEnumerator InitModel(string name)
        {
            if (actor != null)
            {
                actor.Unregister();
            }
            actor = PlayerManager.GetInstance().CreatePreviewNpc(-99999, name);
            actor.SetRotation(Quaternion.Euler(0f, -90f, 0f));
            actor.ModelChanged += new ModelChangedHandler(DoModelType);
            MountView.SetModel(actor.GetRootObject());
            Vector3 originalPosition = actor.GetRootObject().transform.localPosition;
            actor.GetRootObject().transform.localPosition = new Vector3(originalPosition.x, originalPosition.y - 1, originalPosition.z);
            this.SetValue(AnimalModel, actor.GetRootObject());
            yield return null;
        }

        /// <summary>
        /// Scales the model uniformly so its configured height becomes 5.5 units: a config height
        /// of 2.2 gives s = 2.5.
        /// </summary>
        private void DoModelType(ModelType sender)
        {
            float targetHeight = 5.5f;
            float s = targetHeight / actor.GetModelConfig().m_height;
            actor.GetModelObject().transform.localScale = new Vector3(s, s, s);
        }

        /// <summary>
        /// A non-null SelectAnimal value becomes the selected item. The old MountView is destroyed
        /// first because SetAnimalInformation(false) instantiates a new one. A null value leaves
        /// the previous selection in place.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == SelectAnimal && newValue != null)
            {
                SetSelectedItem(newValue as AnimalItem);
                if (MountView != null)
                {
                    UnityEngine.Object.Destroy(MountView.gameObject);
                }
                SetAnimalInformation(false);
            }
        }

        /// <summary>
        /// Call when the panel closes; nothing else here unsubscribes or frees the preview actor
        /// and MountView.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeAll();
            if (actor != null)
            {
                actor.Unregister();
            }
            if (MountView != null)
            {
                UnityEngine.Object.Destroy(MountView.gameObject);
            }
        }

        public void UnsubscribeAll()
        {
            animalChangeSubscription.Unsubscribe();
            animalLvupSubscription.Unsubscribe();
        }

        private void RefreshWallet()
        {
            SetValue(Money, GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.MONEY].ToString());
            SetValue(RMB, GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.RMB].ToString());
            SetValue(Faith, GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.Wallets[WalletType.FAITH].ToString());
        }

        /// <summary>
        /// Rebuilds the detail texts for the selected item. With hasUp false (the full path, used
        /// on a selection change), property rows are rebuilt and a new MountView and preview model
        /// are created. With hasUp true (used after AnimalChange), the rows and model are kept and
        /// only re-rendered.
        /// </summary>
        private void SetAnimalInformation(bool hasUp)
        {
            MountPanel curAnimalInfo = null;
            // Looks up the live MountPanel with the selected MountId, and the last match wins;
            // this local shadows the field. If the selected entry has no live record, only the
            // in-use markers at the end are updated.
            foreach (MountPanel animal in GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.DailyRecords)
            {
                if (GetSelectedItem().Data.MountId == animal.MountId)
                {
                    curAnimalInfo = animal;
                }
            }
            if (curAnimalInfo != null)
            {
                SetValue(AnimalName, ColorPalette.OrangeColor + curAnimalInfo.MountData.Value.name);
                SetValue(AnimalPosition, ColorPalette.OrangeColor + curAnimalInfo.MountData.Value.GetExtraText6());
                SetValue(AnimalElement, ColorPalette.OrangeColor + curAnimalInfo.MountData.Value.GetExtraText7());
                SetValue(AnimalLevel, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetStringTable().GetText("shenshou-xinyangdengji"), new string[] { "lv", curAnimalInfo.Tier.ToString() }));

                // Tier indexes the upgrade faith table. Below its Count, the bar shows Slot
                // against that row's faith: Slot 30 with faith 120 gives 30, 120 and "30/120". At
                // or past the end, the bar is pinned at 0 of 1 with "MAX" and the two faith-up
                // visibilities swap.
                if (curAnimalInfo.Tier < GameGlobals.GetInstance().GetDataManager().GetUpgradeFaithTable().Count)
                {
                    SetValue(CurFaith, (float)curAnimalInfo.Slot);
                    SetValue(MaxFaith, (float)GameGlobals.GetInstance().GetDataManager().GetUpgradeFaithTable().GetItem(curAnimalInfo.Tier).Value.faith);
                    SetValue(CurFaithPersent, curAnimalInfo.Slot + "/" + GameGlobals.GetInstance().GetDataManager().GetUpgradeFaithTable().GetItem(curAnimalInfo.Tier).Value.faith);
                    SetValue(ShowFaithUp, GuiCore.Visibility.Visible);
                    SetValue(HideFaithUp, GuiCore.Visibility.Hidden);

                }
                else
                {
                    SetValue(CurFaith, 0f);
                    SetValue(MaxFaith, 1f);
                    SetValue(CurFaithPersent, "MAX");
                    SetValue(HideFaithUp, GuiCore.Visibility.Visible);
                    SetValue(ShowFaithUp, GuiCore.Visibility.Hidden);
                }

                InitProperty(curAnimalInfo, hasUp);
                InitSkill(curAnimalInfo);
                // Choosing and Choosed are always opposite; the chosen marker shows only when the
                // selected animal is the one in use.
                if (curActorKey == curAnimalInfo.MountId)
                {
                    SetValue(ChoosingAnimal, GuiCore.Visibility.Hidden);
                    SetValue(ChoosedAnimal, GuiCore.Visibility.Visible);
                }
                else
                {
                    SetValue(ChoosingAnimal, GuiCore.Visibility.Visible);
                    SetValue(ChoosedAnimal, GuiCore.Visibility.Hidden);
                }
                // MountView is created only on the full path; OnPropertyChanged destroyed the
                // previous one before calling here.
                if (!hasUp)
                {
                    MountView = UnityEngine.Object.Instantiate(ResourceManager.GetInstance().Load<MountRender>("Comm/MountView")) as MountRender;
                }
                ItemRef<ItemInfo> actorItem = GameGlobals.GetInstance().GetDataManager().GetActorTable().GetItem(GetSelectedItem().Data.MountId);
                // The model name comes from the actor table's extra text 3. It loads only on the
                // full path and only when the actor table has the id.
                if (actorItem != null && !hasUp)
                {
                    string modelName = actorItem.Value.GetExtraText3();
                    GameGlobals.GetInstance().TaskManager.StartCoroutine(InitModel(modelName), 0u);
                }
            }
            // Runs even without a live record: exactly the entries whose MountId equals
            // curActorKey get the in-use marker, and all others lose it.
            foreach (var info in animalInfos)
            {
                if (info.Data.MountId == curActorKey)
                {
                    info.SetUseVisibility(GuiCore.Visibility.Visible);
                }
                else
                {
                    info.SetUseVisibility(GuiCore.Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Rows use a tooltip built for the animal's current Tier. On the full path they are
        /// rebuilt from UniqueSkills. With hasUp, the existing rows keep their records and are
        /// re-rendered with the new tooltip, so the row count does not change.
        /// </summary>
        private void InitProperty(MountPanel animalInfo, bool hasUp)
        {
            MountSkillTooltip tooltip = new MountSkillTooltip(animalInfo.Tier);
            if (!hasUp)
            {
                animalPropertyItems.Clear();
                AnimalPropertyItem animalProperty;
                foreach (ItemRef<UpgradeRecord> prop in animalInfo.UniqueSkills)
                {
                    animalProperty = new AnimalPropertyItem(tooltip, prop);
                    animalPropertyItems.Add(animalProperty);
                }
            }
            else
            {
                foreach (AnimalPropertyItem animalProperty in animalPropertyItems)
                {
                    animalProperty.SetContext(tooltip, animalProperty.ItemData);
                }
            }
        }

        /// <summary>
        /// Searches this MountId's upgrade rows from last to first for one whose Level equals Tier
        /// and whose cost lies in 10000..20000. That cost is then used as a card table id, and its
        /// bonus as the skill level. Example: a row with Level 3, cost 15000 and bonus 2 on a Tier
        /// 3 animal gives card 15000 and "LV2". If no row qualifies, the skill properties keep
        /// their earlier values.
        /// </summary>
        private void InitSkill(MountPanel animalInfo)
        {
            int wakeId = -1;
            int nextLv = -1;
            List<ItemRef<UpgradeRecord>> skills = GameGlobals.GetInstance().GetDataManager().GetSkillUpgradeTable().GetItemsByKey(animalInfo.MountId);
            for (int index = skills.Count - 1; index >= 0; index--)
            {
                if (skills[index].Value.Level == animalInfo.Tier && skills[index].Value.GetCost() >= 10000 && skills[index].Value.GetCost() <= 20000)
                {
                    wakeId = skills[index].Value.GetCost();
                    nextLv = skills[index].Value.GetBonus();
                    break;
                }
            }
            if (wakeId != -1)
            {
                SetValue(SkillName, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetCardTable().GetItem(wakeId).Value.name);
                // The requirement text fills the "amount" placeholder with the card's energy.
                var tem2 = GameGlobals.GetInstance().GetDataManager().GetStringTable().GetTemplate("shenshou-nuqi", false);
                string requirement = LocaleHelper.FormatPlaceholders(tem2, new string[] { "amount", GameGlobals.GetInstance().GetDataManager().GetCardTable().GetItem(wakeId).Value.energy.ToString() });
                SetValue(SkillRequirement, ColorPalette.GreenColor + requirement);
                // The effect text is the local player state's description for the card at level
                // nextLv.
                SetValue(SkillDes, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetDataManager().GetStringTable().GetText("shenshou-xiaoguo"), new string[] { "xiaoguo", GameGlobals.GetInstance().GetLocalPlayerState().BuildItemDescription(wakeId, nextLv) }));
            }
            if (nextLv != -1)
            {
                SetValue(SkillLevel, ColorPalette.GreenColor + "LV" + nextLv);
            }
        }

        /// <summary>
        /// Actor table callback: for each actor id missing from the player state's DailyRecords,
        /// adds an AnimalItem over a new MountPanel(actorId, -1, 0, 0). The item is marked through
        /// ItemsControl.SetCanSelect as not selectable. Returns true for every entry.
        /// </summary>
        private bool AddLockedAnimal(int actorId, ItemRef<ItemInfo> item)
        {
            bool isHad = false;
            foreach (MountPanel animal in GameGlobals.GetInstance().GetLocalPlayerState().DailyRecords)
            {
                if (animal.MountId == actorId)
                {
                    isHad = true;
                    break;
                }
            }
            if (!isHad)
            {
                MountPanel ad = new MountPanel(actorId, -1, 0, 0);
                var ainmalInfo = new AnimalItem(ad);
                ItemsControl.SetCanSelect(ainmalInfo, false);
                animalInfos.Add(ainmalInfo);
            }
            return true;
        }

        /// <summary>
        /// The active animal changed: re-reads the in-use id and takes the light refresh path,
        /// keeping the current preview model.
        /// </summary>
        private void OnAnimalChange(ArmyEvent e)
        {
            curActorKey = GameGlobals.GetInstance().GetLocalPlayerController().moveSystem.CurrentDailyId;
            SetAnimalInformation(true);
        }

        private void OnAnimalLvup(ArmyEvent e)
        {
            // The effect is parented to the dialog's RenderTextureElement at offset (0, 90) and
            // destroyed after two seconds.
            GameObject effect = WidgetFactory.CreateEffect("Comm/UI_LvUp_Shenshou", ui.RenderTextureElement, new Vector2(0f, 90f));
            UnityEngine.Object.Destroy(effect, 2f);
        }

        /// <summary>
        /// Registers each bindable property with its type and default; the defaults put the faith
        /// bar at 0 of 1 and show the choose and faith-up controls.
        /// </summary>
        static AnimalPanelViewModel()
        {
            RMB = BindableProperty.Register("RMB", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            Money = BindableProperty.Register("Money", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            Faith = BindableProperty.Register("Faith", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            AnimalName = BindableProperty.Register("AnimalName", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            AnimalPosition = BindableProperty.Register("AnimalPosition", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            AnimalElement = BindableProperty.Register("AnimalElement", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            AnimalLevel = BindableProperty.Register("AnimalLevel", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            SkillName = BindableProperty.Register("SkillName", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            SkillLevel = BindableProperty.Register("SkillLevel", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            SkillRequirement = BindableProperty.Register("SkillRequirement", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            CurFaithPersent = BindableProperty.Register("CurFaithPersent", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata(0, null));
            CurFaith = BindableProperty.Register("CurFaith", typeof(float), typeof(AnimalPanelViewModel), new PropertyMetadata(0f, null));
            MaxFaith = BindableProperty.Register("MaxFaith", typeof(float), typeof(AnimalPanelViewModel), new PropertyMetadata(1f, null));
            Items = BindableProperty.Register("Items", typeof(ObservableList<AnimalItem>), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            SelectAnimal = BindableProperty.Register("SelectAnimal", typeof(object), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            AnimalPropertyItems = BindableProperty.Register("AnimalPropertyItems", typeof(ObservableList<AnimalPropertyItem>), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            ChoosingAnimal = BindableProperty.Register("ChoosingAnimal", typeof(GuiCore.Visibility), typeof(AnimalPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            ChoosedAnimal = BindableProperty.Register("ChoosedAnimal", typeof(GuiCore.Visibility), typeof(AnimalPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
            SkillDes = BindableProperty.Register("SkillDes", typeof(string), typeof(AnimalPanelViewModel), new PropertyMetadata("", null));
            AnimalModel = BindableProperty.Register("AnimalModel", typeof(GameObject), typeof(AnimalPanelViewModel), new PropertyMetadata(null));
            ShowFaithUp = BindableProperty.Register("ShowFaithUp", typeof(GuiCore.Visibility), typeof(AnimalPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            HideFaithUp = BindableProperty.Register("HideFaithUp", typeof(GuiCore.Visibility), typeof(AnimalPanelViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden, null));
        }
    }
}
