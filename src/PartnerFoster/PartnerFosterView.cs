/*
 * Drives a data-bound panel that lists the main role and the player's partners, shows the selected
 * one's details, attributes and a 3D preview, and shows the results of a foster (training) request
 * with save and cancel buttons. The UI binds the static BindableProperty fields registered in the
 * static constructor, and the methods push new values with SetValue. The constructor subscribes to
 * four message keys, and SetPartnerData must then be called to send the first id request and build
 * the list. Choosing an item through SelectItemProperty sends a request for that id and draws
 * either the main role or a partner. The FighterInfo reply stores its Query in attrQuery and fills
 * the attribute and training text. ShowSelf starts LoadPreview, which creates previewActor, and
 * ShowPartner reuses that actor, so a partner can only be shown after the main role has been shown
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using x.Game;
using x.Game.MonoBehavior;
using UnityEngine;
using Actor;
using App;
using App.Assets;
using App.Bindings2;
using App.Catalogs;
using App.Collections;
using App.Events.Groups;
using App.Localization;
using App.Partners2;
using App.Player.Profile;
using App.Player.Vitals;
using App.Queries;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Messages;
using Models.Reward;
using Models.Task;
using Players;
using Protocol.Stats3;


namespace PartnerFoster {
  /// <summary>
  /// A view model whose state reaches the UI only through SetValue on the registered properties. It
  /// holds a preview actor, a MountRender instance and message subscriptions, and Dispose releases
  /// all three.
  /// </summary>
  class PartnerFosterView : global::Dependency.ViewModelBase, IDisposable {
    /// <summary>
    /// Holds the selected PartnerItemViewModel. OnPropertyChanged handles only this property, so
    /// setting it is what switches the panel between the main role and a partner.
    /// </summary>
    public static BindableProperty SelectItemProperty;
    public static BindableProperty ItemsProperty;
    public static BindableProperty CountProperty;
    public static BindableProperty AttrsProperty;
    public static BindableProperty IconProperty;
    public static BindableProperty PartnerNameProperty;
    public static BindableProperty RaceProperty;
    public static BindableProperty TypeProperty;
    public static BindableProperty WeaponProperty;
    public static BindableProperty FightingProperty;
    public static BindableProperty LvProperty;
    public static BindableProperty ExpProperty;
    public static BindableProperty ExpTextProperty;
    public static BindableProperty ExpShowProperty;
    public static BindableProperty Attr1Property;
    public static BindableProperty Attr2Property;
    public static BindableProperty Attr3Property;
    public static BindableProperty Attr1ValueProperty;
    public static BindableProperty Attr2ValueProperty;
    public static BindableProperty ShowEquipProperty;
    public static BindableProperty ShowSkillProperty;
    public static BindableProperty ShowDissloveProperty;
    public static BindableProperty PartnerTextProperty;
    public static BindableProperty PartnerValueProperty;
    public static BindableProperty ShowPlayerProperty;
    public static BindableProperty ShowPartnerProperty;
    public static BindableProperty ShowPartnerBtnProperty;

    /// <summary>
    /// Receives the root GameObject of the preview actor built in LoadPreview.
    /// </summary>
    public static BindableProperty PlayerModelProperty;
    public static BindableProperty EnableDissloveProperty;
    public static BindableProperty StrengthProperty;
    public static BindableProperty StrengthBaseProperty;
    public static BindableProperty ChangeStrengthProperty;
    public static BindableProperty AgilityProperty;
    public static BindableProperty AgilityBaseProperty;
    public static BindableProperty ChangeAgilityProperty;
    public static BindableProperty IntelligenceProperty;
    public static BindableProperty IntelligenceBaseProperty;
    public static BindableProperty ChangeIntelligenceProperty;
    public static BindableProperty CorporeityBaseProperty;
    public static BindableProperty CorporeityProperty;
    public static BindableProperty ChangeCorporeityProperty;
    public static BindableProperty MoneyProperty;
    public static BindableProperty RmbProperty;
    public static BindableProperty CanFosterProperty;
    public static BindableProperty IsShowSaveCancelProperty;
    public static BindableProperty IsShowFosterProperty;
    public static BindableProperty NotFosterIngProperty;
    public static BindableProperty UnlockVipFosterProperty;
    public static BindableProperty HaveStarProperty;
    public static BindableProperty StarProperty;
    
    /// <summary>
    /// The same group is handed to every PartnerItemViewModel built in RefreshPartnerList, so
    /// UnsubscribeAll in Dispose also covers whatever those items subscribe through it.
    /// </summary>
    private SubscriptionGroup subscriptions;
    /// <summary>
    /// A single list instance that is cleared and refilled on each rebuild. Its first entry is
    /// always the main role, followed by the partners in the order GetPartners returns them.
    /// </summary>
    private ObservableList<PartnerItemViewModel> items;
    /// <summary>
    /// Created eagerly in the constructor so that LoadPreview can hand it the preview model, and
    /// destroyed in Dispose.
    /// </summary>
    private MountRender mountRender;
    /// <summary>
    /// The full value of ExpProperty. The bar value is this width scaled by current exp over the
    /// exp needed for the level.
    /// </summary>
    private readonly int expBarWidth;
    /// <summary>
    /// Set by ShowSelf and ShowPartner. When it is true, RefreshDetailAttributes stops before it
    /// writes the partner growth rows.
    /// </summary>
    private bool isShowingSelf;
    //当前展示的角色,当前选中的英雄
    public int SelectedId;
    private ActorController previewActor;
    //当前选中
    private Catalog3 catalog;
    /// <summary>
    /// The Query from the last FighterInfo message. RefreshAttributes does nothing while it is
    /// null, and OnAttributeUpdate reuses it without a new request.
    /// </summary>
    private Query attrQuery;
    public bool IsDirty;
    //当前展示的就是选中的
    public bool IsCurrentSelected;
    // True from a training request until its result is saved or cancelled (set by PartnerTab).
    public bool IsLockBtn;
    /// <summary>
    /// Gates the rewrite of the four base values in RefreshAttributes. That method sets it true at
    /// the start and false at the end.
    /// </summary>
    private bool refreshBase;

    /// <summary>
    /// Has no effect of its own, though, as with any static member access, calling it makes the
    /// runtime run the static constructor first if it has not run yet.
    /// </summary>
    public static void Dummy() {
    }

    /// <summary>
    /// Registers each bindable property with its binding name, value type, owner type and default
    /// value. The defaults set the initial layout: the player section is visible, while the partner
    /// section, the partner button, save/cancel, the VIP foster unlock and the star are hidden.
    /// </summary>
    static PartnerFosterView() {
      SelectItemProperty = BindableProperty.Register("SelectItem", typeof(object), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      ItemsProperty = BindableProperty.Register("Items", typeof(ObservableList<PartnerItemViewModel>), typeof(PartnerFosterView), 
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      CountProperty = BindableProperty.Register("Count", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      AttrsProperty = BindableProperty.Register("Attrs", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata("foto"));
      PartnerNameProperty = BindableProperty.Register("PartnerName", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      RaceProperty = BindableProperty.Register("Race", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      TypeProperty = BindableProperty.Register("Type", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      WeaponProperty = BindableProperty.Register("Weapon", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      FightingProperty = BindableProperty.Register("Fighting", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      LvProperty = BindableProperty.Register("Lv", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      ExpProperty = BindableProperty.Register("Exp", typeof(int), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(10));
      ExpTextProperty = BindableProperty.Register("ExpText", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      ExpShowProperty = BindableProperty.Register("ExpShow", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView), new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      Attr1Property = BindableProperty.Register("Attr1", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      Attr2Property = BindableProperty.Register("Attr2", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      Attr3Property = BindableProperty.Register("Attr3", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      Attr1ValueProperty = BindableProperty.Register("Attr1Value", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      Attr2ValueProperty = BindableProperty.Register("Attr2Value", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      ShowEquipProperty = BindableProperty.Register("ShowEquip", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      ShowSkillProperty = BindableProperty.Register("ShowSkill", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      ShowDissloveProperty = BindableProperty.Register("ShowDisslove", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      PartnerTextProperty = BindableProperty.Register("PartnerText", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      PartnerValueProperty = BindableProperty.Register("PartnerValue", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      ShowPlayerProperty = BindableProperty.Register("ShowPlayer", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      ShowPartnerProperty = BindableProperty.Register("ShowPartner", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));
      ShowPartnerBtnProperty = BindableProperty.Register("ShowPartnerBtn", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));
      PlayerModelProperty = BindableProperty.Register("PlayerModel", typeof(global::UnityEngine.GameObject), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      EnableDissloveProperty = BindableProperty.Register("EnableDisslove", typeof(bool), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(true));
      //属性信息
      StrengthProperty = BindableProperty.Register("Strength", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      StrengthBaseProperty = BindableProperty.Register("StrengthBase", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      ChangeStrengthProperty = BindableProperty.Register("ChangeStrength", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      AgilityProperty = BindableProperty.Register("Agility", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      AgilityBaseProperty = BindableProperty.Register("AgilityBase", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      ChangeAgilityProperty = BindableProperty.Register("ChangeAgility", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      IntelligenceProperty = BindableProperty.Register("Intelligence", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      IntelligenceBaseProperty = BindableProperty.Register("IntelligenceBase", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      ChangeIntelligenceProperty = BindableProperty.Register("ChangeIntelligence", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      CorporeityBaseProperty = BindableProperty.Register("CorporeityBase", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
      CorporeityProperty = BindableProperty.Register("Corporeity", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      ChangeCorporeityProperty = BindableProperty.Register("ChangeCorporeity", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      MoneyProperty = BindableProperty.Register("Money", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      // The property field is named Rmb, but the binding name registered here is "RMB", and
      // bindings resolve by that name.
      RmbProperty = BindableProperty.Register("RMB", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(null));
      CanFosterProperty = BindableProperty.Register("CanFoster", typeof(bool), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(true));
      IsShowSaveCancelProperty = BindableProperty.Register("IsShowSaveCancel", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));
      IsShowFosterProperty = BindableProperty.Register("IsShowFoster", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Visible));
      NotFosterIngProperty = BindableProperty.Register("NotFosterIng", typeof(bool), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(true));
      UnlockVipFosterProperty = BindableProperty.Register("UnlockVipFoster", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));
      HaveStarProperty = BindableProperty.Register("HaveStar", typeof(global::App2.GuiCore.Visibility), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(global::App2.GuiCore.Visibility.Hidden));
      StarProperty = BindableProperty.Register("Star", typeof(string), typeof(PartnerFosterView),
                              new global::App.Bindings.Sources.PropertyMetadata(""));
    }

    /// <summary>
    /// Setup order: the list and flags are set, the mount view is instantiated from resources, and
    /// then the four message handlers are subscribed. The handlers stay live until Dispose calls
    /// UnsubscribeAll.
    /// </summary>
    public PartnerFosterView() {
      items = new ObservableList<PartnerItemViewModel>();
      // With this width, 50 exp of 200 gives a bar value of (int)(261 * 0.25) = 65.
      expBarWidth = 261;
      isShowingSelf = true;
      refreshBase = true;
      subscriptions = new SubscriptionGroup();
      mountRender = UnityEngine.Object.Instantiate(ResourceManager.GetInstance().Load<MountRender>("Comm/MountView")) as MountRender;
      subscriptions.SubscribeDefault(MessageKeys.FighterInfo, new Action<ArmyEvent>(this.OnFighterInfo));
      subscriptions.SubscribeDefault(MessageKeys.PartnerUpdate, new Action<ArmyEvent>(this.OnPartnerUpdate));
      subscriptions.SubscribeDefault(MessageKeys.CombatInfo, new Action<ArmyEvent>(this.OnCombatInfo));
      subscriptions.SubscribeDefault(MessageKeys.AttributeUpdate, new Action<ArmyEvent>(this.OnAttributeUpdate));
    }

    //切换到当前界面
    public void SetPartnerData(Catalog3 a) {
      // The catalog is stored before RefreshPartnerList because each item view model is
      // constructed with it.
      catalog = a;
      // Asks for the main role's data. The answer comes back as a FighterInfo message, which fills
      // attrQuery and the attribute text.
      RequestSender.GetInstance().SendIdRequestA(global::GameConstants.GameConstants2.MinRoleId);
      // Rebuilds the list and ends by setting SelectItemProperty to the main-role item, the
      // property that OnPropertyChanged reacts to.
      this.RefreshPartnerList();
      this.RefreshCurrency();
    }

    //初始化数据
    public void ResetView() {
      // Clears the four change labels and then shows the foster button again in place of
      // save/cancel.
      this.ResetChanges();
      this.SetSaveCancelVisible(false);
    }

    //重置数据
    private void ResetChanges() {
      // The leading "" makes every + a string concatenation, so each label becomes the default
      // color prefix followed by "0".
      this.SetValue(ChangeStrengthProperty, "" + ColorPalette.DefaultColor + 0);
      this.SetValue(ChangeAgilityProperty, "" + ColorPalette.DefaultColor + 0);
      this.SetValue(ChangeIntelligenceProperty, "" + ColorPalette.DefaultColor + 0);
      this.SetValue(ChangeCorporeityProperty, "" + ColorPalette.DefaultColor + 0);
    }

    /// <summary>
    /// Reads the currency-level row for the main player's level to show its money cost, and the
    /// charge row whose type is CULTURE_COST to show its rmb cost. Both values get the default
    /// color prefix.
    /// </summary>
    private void RefreshCurrency() {
      // The player's level is ActorInfo.Level: HandlePlayerInfo keeps the uid in Uid.
      var a = GameGlobals.GetInstance().GetDataManager().GetCurrencyLevelTable().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Level);
      this.SetValue(MoneyProperty, "" + ColorPalette.DefaultColor + a.Value.money); //金币
      var b = GameGlobals.GetInstance().GetDataManager().GetChargeTable().FindByChargeType(global::GameDefinitions.GameConstants2.ChargeType.CULTURE_COST);
      this.SetValue(RmbProperty, "" + ColorPalette.DefaultColor + b.rmb); //钻石
    }

    /// <summary>
    /// Shows exactly one of the two button groups: the foster button when a is false, the
    /// save/cancel pair when a is true. NotFosterIng is always the inverse of a.
    /// </summary>
    public void SetSaveCancelVisible(bool a) {
      this.SetValue(NotFosterIngProperty, !a);
      if(a) {
        this.SetValue(IsShowFosterProperty, global::App2.GuiCore.Visibility.Hidden);
        this.SetValue(IsShowSaveCancelProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(IsShowFosterProperty, global::App2.GuiCore.Visibility.Visible);
        this.SetValue(IsShowSaveCancelProperty, global::App2.GuiCore.Visibility.Hidden);
      }
    }

    /// <summary>
    /// a is the partner id, in practice SelectedId. The method finds the first Shop.ItemList entry
    /// whose GetHealth equals a. Current values show as "trained/cap", where the cap is the level
    /// row's GetValue1. Base values are the query totals minus the trained amount. Changes take the
    /// sign color from GetChangeColor. Save/cancel appears only when an entry exists and
    /// IsCurrentSelected is true; otherwise the changes reset and the foster button returns.
    /// </summary>
    private void RefreshAttributes(int a) {
      // No Query has arrived yet, so there are no totals to subtract from and nothing is written.
      if(attrQuery == null) {
        return;
      }
      // Set true right here, so each call that passes the null check rewrites the base values as
      // well.
      refreshBase = true;
      // At least four entries are needed. The base values use index 0 for strength, 2 for agility,
      // 1 for intelligence and 3 for corporeity, which is not index order.
      var secondAttrValues = attrQuery.GetIds();

      attrQuery.GetTags();
      var data = GameGlobals.GetInstance().GetDataManager().GetCurrencyLevelTable().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Level);
      var stats = GameGlobals.GetInstance().GetLocalPlayerState().Shop.ItemList;
      // The match is on GetHealth, not on a field named for an id. No match falls through to the
      // else branch and shows zeros.
      var findAdtAttr = stats.Find(item => item.GetHealth() == a);

      // A training result exists for the shown id and it is still the current selection, so the
      // pending deltas are shown and save/cancel replaces the foster button.
      if(findAdtAttr != null && IsCurrentSelected) {
        this.SetSaveCancelVisible(true);
        this.SetValue(StrengthProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetMana() + "/" + data.Value.GetValue1());
        this.SetValue(AgilityProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetAttack() + "/" + data.Value.GetValue1());
        this.SetValue(IntelligenceProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetDefense() + "/" + data.Value.GetValue1());
        this.SetValue(CorporeityProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetSpeed() + "/" + data.Value.GetValue1());
        if(refreshBase) {
          // Example: ids[0] = 150 and GetMana() = 30 give a strength base of 120, while Strength
          // shows "30/" plus the cap.
          this.SetValue(StrengthBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[0] - findAdtAttr.GetMana()));
          this.SetValue(AgilityBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[2] - findAdtAttr.GetAttack()));
          this.SetValue(IntelligenceBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[1] - findAdtAttr.GetDefense()));
          this.SetValue(CorporeityBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[3] - findAdtAttr.GetSpeed()));
        }
        // Each delta shows its color prefix, then the signed number. GetCritical, GetEvasion,
        // GetLuck and GetStamina feed strength, agility, intelligence and corporeity.
        this.SetValue(ChangeStrengthProperty, "" + this.GetChangeColor(findAdtAttr.GetCritical()) + findAdtAttr.GetCritical());
        this.SetValue(ChangeAgilityProperty, "" + this.GetChangeColor(findAdtAttr.GetEvasion()) + findAdtAttr.GetEvasion());
        this.SetValue(ChangeIntelligenceProperty, "" + this.GetChangeColor(findAdtAttr.GetLuck()) + findAdtAttr.GetLuck());
        this.SetValue(ChangeCorporeityProperty, "" + this.GetChangeColor(findAdtAttr.GetStamina()) + findAdtAttr.GetStamina());
      } else if(findAdtAttr != null) {
        this.SetValue(StrengthProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetMana() + "/" + data.Value.GetValue1());
        this.SetValue(AgilityProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetAttack() + "/" + data.Value.GetValue1());
        this.SetValue(IntelligenceProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetDefense() + "/" + data.Value.GetValue1());
        this.SetValue(CorporeityProperty, "" + ColorPalette.DefaultColor + findAdtAttr.GetSpeed() + "/" + data.Value.GetValue1());
        if(refreshBase) {
          this.SetValue(StrengthBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[0] - findAdtAttr.GetMana()));
          this.SetValue(AgilityBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[2] - findAdtAttr.GetAttack()));
          this.SetValue(IntelligenceBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[1] - findAdtAttr.GetDefense()));
          this.SetValue(CorporeityBaseProperty, "" + ColorPalette.DefaultColor + (secondAttrValues[3] - findAdtAttr.GetSpeed()));
        }
        this.ResetChanges();
        this.SetSaveCancelVisible(false);
      } else {
        this.SetValue(StrengthProperty, "" + ColorPalette.DefaultColor + "0/" + data.Value.GetValue1());
        this.SetValue(AgilityProperty, "" + ColorPalette.DefaultColor + "0/" + data.Value.GetValue1());
        this.SetValue(IntelligenceProperty, "" + ColorPalette.DefaultColor + "0/" + data.Value.GetValue1());
        this.SetValue(CorporeityProperty, "" + ColorPalette.DefaultColor + "0/" + data.Value.GetValue1());
        if(refreshBase) {
          this.SetValue(StrengthBaseProperty, "" + ColorPalette.DefaultColor + secondAttrValues[0]);
          this.SetValue(AgilityBaseProperty, "" + ColorPalette.DefaultColor + secondAttrValues[2]);
          this.SetValue(IntelligenceBaseProperty, "" + ColorPalette.DefaultColor + secondAttrValues[1]);
          this.SetValue(CorporeityBaseProperty, "" + ColorPalette.DefaultColor + secondAttrValues[3]);
        }
        this.ResetChanges();
        this.SetSaveCancelVisible(false);
      }
      // Cleared so the flag stays false between calls until the next call sets it again.
      refreshBase = false;
    }

    /// <summary>
    /// Picks a prefix by sign. For example 5 gives green, -3 gives red and 0 gives the default
    /// color; the caller appends the number itself, so the minus sign stays in the text.
    /// </summary>
    private string GetChangeColor(int var) {
      if(var > 0) {
        return ColorPalette.GreenColor;
      } else if(var < 0) {
        return ColorPalette.RedColor;
      } else {
        return ColorPalette.DefaultColor;
      }
    }

    //刷新伙伴列表
    private void RefreshPartnerList() {
      this.items.Clear();
      // Built with the subscription group and the current catalog like every partner item, and
      // kept in a so it can be selected at the end.
      var a = new PartnerItemViewModel(global::GameConstants.GameConstants2.MinRoleId, this.subscriptions, this.catalog);
      this.items.Add(a);
      var b = GameGlobals.GetInstance().GetLocalPlayerState().GetPartners();
      //自己处于第一排
      for(int i = 0; i < b.Count; i++) {
        var item = b[i];
        GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(item.partnerId);
        var data = new PartnerItemViewModel(item.partnerId, this.subscriptions, this.catalog);
        this.items.Add(data);
      }
      this.SetValue(ItemsProperty, items);
      this.SetValue(ItemsProperty, items);
      this.SetValue(CountProperty, "" + GameGlobals.GetInstance().GetCurrentUserData().Localize("huoban-xiedaihuoban") + GameGlobals.GetInstance().GetLocalPlayerState().GetPartners().Count + "/" + global::GameConstants.GameConstants2.MaxPartnerCount);
      // Points the selection at the freshly built main-role item. A PartnerUpdate message
      // therefore moves the selection back to the main role.
      this.SetValue(SelectItemProperty, a);
    }

    //刷新功能按钮状态
    public void RefreshFunctionVisibility() {
      if(GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(global::GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_SKILL)) {
        this.SetValue(ShowSkillProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(ShowSkillProperty, global::App2.GuiCore.Visibility.Hidden);
      }
      if(GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(global::GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_PARTNER)) {
        this.SetValue(ShowPartnerBtnProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(ShowPartnerBtnProperty, global::App2.GuiCore.Visibility.Hidden);
      }
      if(GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(global::GameDefinitions.GameConstants2.FunctionUnlockType.FUNCTION_EQUIPENHANCE)) {
        this.SetValue(ShowEquipProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(ShowEquipProperty, global::App2.GuiCore.Visibility.Hidden);
      }
      // The VIP foster unlock is the VIP row's flag that no other reader names (the flag is chosen).
      if(GameGlobals.GetInstance().GetLocalPlayerState().Progress.IsFlagNine()) {
        this.SetValue(UnlockVipFosterProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(UnlockVipFosterProperty, global::App2.GuiCore.Visibility.Hidden);
      }

    }

    //界面切换
    protected override void OnPropertyChanged(BindableProperty a, object b, object c) {
      base.OnPropertyChanged(a, b, c);
      if(a == SelectItemProperty) {
        var targetRid = (PartnerItemViewModel)c;
        if(null == targetRid)
          return;
        if(-1 == targetRid.PartnerId)
          return;
        // Example: SelectedId is 1001 and 1002 is picked, so IsCurrentSelected becomes false, and
        // the next RefreshAttributes hides any pending training delta. Picking 1001 again keeps
        // the flag.
        if(SelectedId != targetRid.PartnerId)
          IsCurrentSelected = false;
        SelectedId = targetRid.PartnerId;
        // The request goes out before the view is drawn. Its FighterInfo reply later fills the
        // attribute and training text for this id.
        RequestSender.GetInstance().SendIdRequestA(SelectedId);
        //主角
        if(targetRid.PartnerId == global::GameConstants.GameConstants2.MinRoleId) {
          this.ShowSelf();
        } else {
          this.ShowPartner(targetRid.PartnerId);
        }
      }
    }

    //展示自己
    private void ShowSelf() {
      isShowingSelf = true;
      this.SetValue(ShowPartnerProperty, global::App2.GuiCore.Visibility.Hidden);
      this.SetValue(ShowPlayerProperty, global::App2.GuiCore.Visibility.Visible);
      this.SetValue(HaveStarProperty, global::App2.GuiCore.Visibility.Hidden);

      var wData = GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Job);
      var zData = GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Job);
      var loadLan = GameGlobals.GetInstance().GetCurrentUserData();

      this.SetValue(PartnerNameProperty, ColorPalette.PurpleColor + GameGlobals.GetMainPlayer().GetActorInfo().Name);
      this.SetValue(RaceProperty, loadLan.Localize("huoban-zhujue") + "   " + zData.Value.Title);
      this.SetValue(WeaponProperty, loadLan.LocalizeFormat("huobanzhaomu-wuqixianding", new object[] { "weapon", GameHelpers.GetWeaponLabel(wData.Value.GetPrimaryType(), true) + "/" + GameHelpers.GetWeaponLabel(wData.Value.GetSecondaryType(), true) }));
      this.SetValue(TypeProperty, "");
      this.SetValue(IconProperty, global::Config.GameConstants2.ApplySex(wData.Value.icon, GameGlobals.GetMainPlayer().GetActorInfo().Sex));

      int curExp = GameGlobals.GetMainPlayer().GetActorInfo().Exp;
      int Exp = GameGlobals.GetInstance().GetDataManager().Exp().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Level).Value.GetFirstValue();
      this.SetValue(LvProperty, "" + ColorPalette.GreenColor + "LV" + GameGlobals.GetMainPlayer().GetActorInfo().Level);
      //经验百分比
      if(curExp <= 0) {
        this.SetValue(ExpProperty, 0);
        this.SetValue(ExpShowProperty, global::App2.GuiCore.Visibility.Hidden);
      } else {
        // Example: 50 of 200 exp gives (int)(261 * 0.25) = 65.
        var expProgress = (int)(expBarWidth * ((float)curExp / Exp));
        // Any positive exp shows at least 22: 1 of 1000 gives (int)0.261 = 0, which is raised to
        // 22.
        expProgress = Mathf.Max(22, expProgress);
        this.SetValue(ExpProperty, expProgress);
        this.SetValue(ExpShowProperty, global::App2.GuiCore.Visibility.Visible);
      }
      this.SetValue(ExpTextProperty, "" + ColorPalette.DefaultColor + curExp + "/" + Exp);
      // Runs through TaskManager, and that coroutine replaces previewActor, which ShowPartner
      // later depends on.
      GameGlobals.GetInstance().TaskManager.StartCoroutine(LoadPreview(), 0u);

      this.SetValue(ShowDissloveProperty, global::App2.GuiCore.Visibility.Hidden);
    }

    // 玩家刷属性
    private void RefreshDetailAttributes(Query a) {
      var list = a.GetIds();
      var list2 = a.GetTags();
      var loadLan = GameGlobals.GetInstance().GetCurrentUserData();

      //战力
      this.SetValue(FightingProperty, ColorPalette.GreenColor + loadLan.Translate("fightingcapacity", false) + " : " + a.GetMode());

      var attack1 = "";
      attack1 += loadLan.Localize("EXTATTR_HP") + "  " + list2[0] + "\n";
      attack1 += loadLan.Localize("EXTATTR_SPEED") + "  " + list2[28] + "\n";
      attack1 += loadLan.Localize("EXTATTR_PATK") + "  " + list2[11] + "\n";
      attack1 += loadLan.Localize("EXTATTR_PDEF") + "  " + list2[13] + "\n";
      attack1 += loadLan.Localize("EXTATTR_MATK") + "  " + list2[12] + "\n";
      attack1 += loadLan.Localize("EXTATTR_MDEF") + "  " + list2[14] + "\n";
      attack1 += loadLan.Localize("EXTATTR_TAO") + "  " + GameHelpers.FormatDuration(list2[29]);

      this.SetValue(AttrsProperty, attack1);

      var lt1 = "";
      var lt2 = "";
      lt1 += loadLan.Localize("EXTATTR_PATK") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_PDEF") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_PDEF_ANTI") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_HITP") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_CRIP") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_PENP") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_CRIX") + "  \n";
      lt1 += loadLan.Localize("EXTATTR_DAM_REVISE") + "  ";

      // The last two entries are divided by 100 and formatted "0.##": 1250 shows as "12.5%" and
      // 1234 as "12.34%".
      lt2 = ColorPalette.OrangeColor + list2[11] + "\n" + list2[13] + "\n" + list2[15] + "\n" + list[6] + "\n" + list[4] + "\n" + list[8] + "\n" + ((list2[23] / 100f).ToString("0.##")) + "%\n" + ((list2[25] / 100f).ToString("0.##")) + "%\n";

      this.SetValue(Attr1Property, lt1);
      this.SetValue(Attr1ValueProperty, lt2);

      var lt3 = "";
      var lt4 = "";
      lt3 += loadLan.Localize("EXTATTR_MATK") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_MDEF") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_MDEF_ANTI") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_DODP") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_RESP") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_PARP") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_PARX") + "  \n";
      lt3 += loadLan.Localize("EXTATTR_DAM_ANTI") + "  \n";

      lt4 = ColorPalette.OrangeColor + list2[12] + "\n" + list2[14] + "\n" + list2[16] + "\n" + list[7] + "\n" + list[5] + "\n" + list[9] + "\n" + (list2[24] / 100f).ToString("0.##") + "%\n" + (list2[26] / 100f).ToString("0.##") + "%\n";

      this.SetValue(Attr2Property, lt3);
      this.SetValue(Attr2ValueProperty, lt4);

      // Starts with the element attack line and adds five element defense lines from tags 6 to 10.
      var strYuanSu = this.BuildElementAttack(list2);
      strYuanSu += loadLan.Localize("EXTATTR_EDEF_MET") + "  " + list2[6] + "\n";
      strYuanSu += loadLan.Localize("EXTATTR_EDEF_WOO") + "  " + list2[7] + "\n";
      strYuanSu += loadLan.Localize("EXTATTR_EDEF_WAT") + "  " + list2[8] + "\n";
      strYuanSu += loadLan.Localize("EXTATTR_EDEF_FIR") + "  " + list2[9] + "\n";
      strYuanSu += loadLan.Localize("EXTATTR_EDEF_EAR") + "  " + list2[10] + "\n";

      this.SetValue(Attr3Property, strYuanSu);
     
      //我不是宠物,不用刷宠物
      if(isShowingSelf) {
         return;
      }
      
      var strPer1 = "";
      var strPer2 = "";

      var fightHeros = GameGlobals.GetInstance().GetLocalPlayerState().GetPartners();
      // IsSelectedPartner matches partnerId against SelectedId. With no match the partner text is
      // left as it was.
      var itemData = fightHeros.Find(this.IsSelectedPartner);
      
      if(itemData != null) {
        strPer1 += ColorPalette.DefaultColor 
            + loadLan.Localize("EXTATTR_HP") + "\n"
            + loadLan.Localize("EXTATTR_PATK") + "\n"
            + loadLan.Localize("EXTATTR_PDEF") + "\n"
            + loadLan.Localize("EXTATTR_MATK") + "\n"
            + loadLan.Localize("EXTATTR_MDEF");

        var effects = GameGlobals.GetInstance().GetLocalPlayerState().Tower;
        // Each suffix is empty when the effect value truncated to int is 0, and otherwise green "
        // +N". For example 2.7 gives " +2".
        var plu = (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_HPGROWTH) == 0 ? "" : ColorPalette.GreenColor + " +" + (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_HPGROWTH); //hp

        var pu1 = (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_PATKGROWTH) == 0 ? "" : ColorPalette.GreenColor + " +" + (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_PATKGROWTH); //物攻
        var pu2 = (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_PDEFGROWTH) == 0 ? "" : ColorPalette.GreenColor + " +" + (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_PDEFGROWTH); //物防
        var pu3 = (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_MATKGROWTH) == 0 ? "" : ColorPalette.GreenColor + " +" + (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_MATKGROWTH); //法攻
        var pu4 = (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_MDEFGROWTH) == 0 ? "" : ColorPalette.GreenColor + " +" + (int)effects.GetEffectValue(global::GameDefinitions.GameConstants2.EffectType.EFFECT_MDEFGROWTH); //法防
        //伙伴数据
        var dataSet = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(itemData.partnerId).Value;
        strPer2 += "" + ColorPalette.OrangeColor
        + GameHelpers.CalculateExpCost(dataSet.hpGrowth, itemData.GetLevel(), dataSet.GetWisdom()) + plu + "\n" + ColorPalette.OrangeColor
        + GameHelpers.CalculateExpCost(dataSet.pAtkGrowth, itemData.GetLevel(), dataSet.GetWisdom()) + pu1 + "\n" + ColorPalette.OrangeColor
        + GameHelpers.CalculateExpCost(dataSet.pDefGrowth, itemData.GetLevel(), dataSet.GetWisdom()) + pu2 + "\n" + ColorPalette.OrangeColor
        + GameHelpers.CalculateExpCost(dataSet.mAtkGrowth, itemData.GetLevel(), dataSet.GetWisdom()) + pu3 + "\n" + ColorPalette.OrangeColor
        + GameHelpers.CalculateExpCost(dataSet.mDefGrowth, itemData.GetLevel(), dataSet.GetWisdom()) + pu4;

        this.SetValue(PartnerTextProperty, strPer1);
        this.SetValue(PartnerValueProperty, strPer2);
      }
    }

    /// <summary>
    /// The divine beast in battle (CurrentDailyId) is the equipped skill; -1 or 0 means none, and the line shows the localized "none"
    /// text.
    /// </summary>
    private string BuildElementAttack(List<int> secondAttrs) {
      var loadLan = GameGlobals.GetInstance().GetCurrentUserData();
      var t1 = loadLan.Localize("huoban-wuxinggongji") + "  ";

      var equipSkill = GameGlobals.GetInstance().GetLocalPlayerState().CurrentDailyId;  //装备的技能
      if(equipSkill == -1 || equipSkill == 0) {
        t1 += loadLan.Localize("jineng-none");
      } else {
        // GetExtraInt4 of this item row is used both as the index into secondAttrs and as the
        // element passed to GetElementName, so it must be a valid index into the tag list.
        var equipSkillData = GameGlobals.GetInstance().GetDataManager().GetItemInfoTable().GetItem(equipSkill).Value;  //装备的技能
        t1 += secondAttrs[equipSkillData.GetExtraInt4()] + " (" + GameHelpers.GetElementName(equipSkillData.GetExtraInt4()) + ")";
      }
      return t1 += "\n";
    }

    //点击头像
    private void ShowPartner(int a) {
      this.isShowingSelf = false;
      var loadLan = GameGlobals.GetInstance().GetCurrentUserData();

      //伙伴数据
      var dataSet = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(a);
      var itemData = GameGlobals.GetInstance().GetLocalPlayerState().Partners[a];

      this.SetValue(IconProperty, dataSet.Value.icon);
      this.SetValue(PartnerNameProperty, dataSet.Value.name);
      this.SetValue(RaceProperty, GameHelpers.GetEthnicityLabel(dataSet.Value.GetEthnicityType()) + "  " + GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(dataSet.Value.GetCharm()).Value.Title);
      this.SetValue(TypeProperty, dataSet.Value.GetTitle().ToString());
      this.SetValue(FightingProperty, "" + loadLan.Localize("fightingcapacity") + " : " + 99999);
      this.SetValue(WeaponProperty, loadLan.LocalizeFormat("huobanzhaomu-wuqixianding", new object[] { "weapon", GameHelpers.GetWeaponLabel(dataSet.Value.GetWeaponType(), true) })); //伙伴武器
      var curExp = GameGlobals.GetMainPlayer().GetActorInfo().Exp;
      var playerExp = GameGlobals.GetInstance().GetDataManager().Exp().GetItem(GameGlobals.GetMainPlayer().GetActorInfo().Level).Value.GetFirstValue();
      this.SetValue(LvProperty, "" + ColorPalette.GreenColor + "LV" + GameGlobals.GetMainPlayer().GetActorInfo().Level);
      //经验百分比
      if(curExp <= 0) {
        this.SetValue(ExpProperty, 0);
        this.SetValue(ExpShowProperty, global::App2.GuiCore.Visibility.Hidden);
      } else {
        var expProgress = (int)(expBarWidth * ((float)curExp / playerExp));
        expProgress = Mathf.Max(22, expProgress);
        this.SetValue(ExpProperty, expProgress);
        this.SetValue(ExpShowProperty, global::App2.GuiCore.Visibility.Visible);
      }
      this.SetValue(ExpTextProperty, "" + ColorPalette.DefaultColor + curExp + "/" + playerExp);

      // Needs previewActor, which exists only after ShowSelf's LoadPreview has run. The model is
      // swapped, weapons are cleared and the actor is turned 180 degrees about Y.
      previewActor.ChangeModel(dataSet.Value.GetDescription(), ActorConfigInitInfo.CreatePreviewActor());
      previewActor.ClearWeapons();
      previewActor.SetRotation(Quaternion.Euler(0f, 180f, 0f));

      this.SetValue(ShowPartnerProperty, global::App2.GuiCore.Visibility.Visible);
      this.SetValue(ShowPlayerProperty, global::App2.GuiCore.Visibility.Hidden);
      this.SetValue(ShowDissloveProperty, global::App2.GuiCore.Visibility.Visible); //遣散按钮

      // The disband button is disabled only when the matching Tasks entry, found by GetHealth
      // equal to a, has a GetStamina state of fight or level-up. No entry leaves it enabled.
      var fellowData = GameGlobals.GetInstance().GetLocalPlayerState().Tasks;
      var pData = fellowData.Find(item => item.GetHealth() == a);
      if(pData == null) {
        this.SetValue(EnableDissloveProperty, true); //可遣散
      } else if(pData.GetStamina() == global::GameConstants.GameConstants2.PartnerStateFight || pData.GetStamina() == global::GameConstants.GameConstants2.PartnerStateLevelUp) {
        this.SetValue(EnableDissloveProperty, false);
      } else {
        this.SetValue(EnableDissloveProperty, true);
      }

      // The star text and icon appear only for a level above 0.
      if(itemData.GetLevel() > 0) {
        this.SetValue(StarProperty, GameHelpers.GetStarText(itemData.GetLevel()));
        this.SetValue(HaveStarProperty, global::App2.GuiCore.Visibility.Visible);
      } else {
        this.SetValue(HaveStarProperty, global::App2.GuiCore.Visibility.Hidden);
      }
    }
    /// <summary>
    /// Removes the preview actor, destroys the instantiated mount view and drops every
    /// subscription, so no message handler runs afterwards.
    /// </summary>
    public void Dispose() {
      PlayerManager.GetInstance().DeleteActor(previewActor);
      UnityEngine.Object.Destroy(mountRender.gameObject);
      this.subscriptions.UnsubscribeAll();
    }
    /// <summary>
    /// All of the work runs before the single yield, on the first step of the coroutine. The
    /// previous actor is unregistered before a new preview NPC is created from the main player's
    /// name and weapon config. Its root goes to mountRender and PlayerModelProperty.
    /// </summary>
    private System.Collections.IEnumerator LoadPreview() {
      if(this.previewActor != null) {
        this.previewActor.Unregister();
      }
      this.previewActor = PlayerManager.GetInstance().CreatePreviewNpc(-99999, GameGlobals.GetMainPlayer().GetActorName());
      this.previewActor.ApplyWeaponConfig(GameGlobals.GetMainPlayer().GetWeaponConfig());
      this.previewActor.SetRotation(UnityEngine.Quaternion.Euler(0f, 180f, 0f));
      // Each new actor gets the handler, so every model change rescales it through OnModelChanged.
      this.previewActor.ModelChanged += new Actor.ModelChangedHandler(this.OnModelChanged);
      this.mountRender.SetModel(this.previewActor.GetRootObject());
      var position = this.previewActor.GetRootObject().transform.localPosition;
      // Lowers the root by 3 units on Y: a local position of (0, 1, 0) becomes (0, -2, 0).
      this.previewActor.GetRootObject().transform.localPosition = new UnityEngine.Vector3(position.x, position.y - 3f, position.z);
      this.SetValue(PlayerModelProperty, this.previewActor.GetRootObject());
      yield return null;
    }

    /// <summary>
    /// The message is read as a RewardRecord. attrQuery is stored first because RefreshAttributes
    /// reads it, and the detail text is filled before the training values.
    /// </summary>
    private void OnFighterInfo(ArmyEvent a) {
      var b = a as RewardRecord;
      this.attrQuery = b.Query;
      this.RefreshDetailAttributes(b.Query);
      this.RefreshAttributes(SelectedId);
    }

    private void OnPartnerUpdate(ArmyEvent a) {
      this.RefreshPartnerList();
    }

    private void OnCombatInfo(ArmyEvent a) {
      // Only stores the catalog. Items already in the list keep the one they were built with until
      // the next rebuild.
      this.catalog = (a as TaskRecord).Catalog;
    }

    private void OnAttributeUpdate(ArmyEvent a) {
      // Reuses the last stored Query without a new request, and does nothing if none has arrived
      // yet.
      this.RefreshAttributes(this.SelectedId);
    }

    /// <summary>
    /// Predicate for the List.Find call in RefreshDetailAttributes.
    /// </summary>
    private bool IsSelectedPartner(PlayerProfile2 a) {
      return a.partnerId == this.SelectedId;
    }

    /// <summary>
    /// Scales the model uniformly so that its configured height times the scale equals 10.5. For
    /// example, m_height 2.1 gives a scale of 5.
    /// </summary>
    private void OnModelChanged(ModelType a) {
      const float hh = 10.5f;
      var ss = hh / this.previewActor.GetModelConfig().m_height;
      this.previewActor.GetModelObject().transform.localScale = new Vector3(ss, ss, ss);
    }
  }
}
