/*
 * Turns several kinds of battle input into a BattleContext and runs it as one BattleSequencer
 * task: hand-built tutorial and bonus lineups, a looping single-skill preview, battle reports
 * pushed by the server, and PvE entries that are simulated locally. Server reports already carry
 * their rounds, so FromBattleRecord converts each Round into a BattleActorData, AnimalSkillEvent
 * or WeaponRequest and goes straight to RunBattle. Local battles go through StartBattle instead:
 * it builds Fighters, lets BattleSimulator produce SkillActions, converts them with ConvertAction,
 * and the nested BattleHandler copies each unit's header stats into its Fighter and records the
 * results. The currentBattle and currentContext fields are shared by every entry point, and
 * RunBattle refuses to start while the previous task is unfinished. Initialize must run first so
 * that the two battle events reach their callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleCore;
using Game.Battle.Buffs;
using TaskRuntime;
using App.Events;
using BattleFlow;
using global::App.Utilities;
using App.ActorVisibility;
using App.Battle.Listeners;
using App.Battle.Totems;
using App.Battle2;
using App.Characters3;
using App.Cutscenes;
using App.Equipment.Templates;
using App.Localization;
using App.Registry;
using App.SkillPrefabs;
using App.Text2;
using App.Tutorial;
using App.Tutorials;
using ArmyEvents;
using Battle;
using Battle3;
using BattleActions;
using CustomBattleActions;
using Game.Battle.Fighters;
using Game.Entities;
using Game.Formations;
using Game.Positions;
using Game.Squads;
using GameData;
using Gameplay2;
using ItemWrappers;
using Logging;
using Messages;
using Messages2;
using Models.Battle;
using Models.Score;
using Players;
using Protocol.Battle;
using Protocol.Combat;
using Protocol.Units;
using SceneManagement;
using Snapshots;

using BattleActorState = x.Game.BattleActorState;
using BattleField = x.Game.BattleField;
using BattleType = x.Game.BattleType;
using PositionType = x.Game.PositionType;
using Role = Messages2.Actor2.Role;
using SkillRange = GameDefinitions.GameConstants2.SkillRange;
using SkillRule = GameDefinitions.GameConstants2.SkillRule;
using SkillType = GameDefinitions.GameConstants2.SkillType;

namespace App.Battle
{
    /// <summary>
    /// Everything here is reached through GameGlobals, and Instance simply returns that object. The
    /// instance fields describe a single battle task at a time, while the static helpers convert
    /// server data and need no instance state.
    /// </summary>
    public class BattleManager
    {
        /// <summary>
        /// The tag that FromActor and BattleHandler.OnLog pass to DebugLog.LogFormatted, so that
        /// their per-unit dumps can be filtered together.
        /// </summary>
        public const string LogTag = "Battle";

        /// <summary>
        /// Holds the handle of the last started task: a BattleSequencer from RunBattle, or a
        /// PreBattleSequence from StartBattleTaskAsync. It stays set after the task ends until
        /// ClearFinishedBattle runs, so every reader also checks IsDone() and treats a finished
        /// handle the same as no battle.
        /// </summary>
        private TaskHandle currentBattle;
        // The context of the battle RunBattle last started.
        private BattleContext currentContext;

        /// <summary>
        /// Created in Initialize and kept in fields so that the handlers assigned there stay
        /// attached to their subscriptions.
        /// </summary>
        private EventSubscription battleInitSubscription;
        private EventSubscription pveStartSubscription;

        /// <summary>
        /// Passed to PlayBattleCutscene together with the current scene id each time RunBattle
        /// starts a battle. It must therefore be set before the battle starts, not after.
        /// </summary>
        private int stageId;
        /// <summary>
        /// This speed and timeMultiplier are multiplied into Unity's global time scale by
        /// ApplyBattleSpeed each time either setter runs.
        /// </summary>
        private float battleSpeed;
        private float timeMultiplier;
        /// <summary>
        /// Only stored and returned by RoundCount; nothing in this class reads it.
        /// </summary>
        private int roundCount;

        /// <summary>
        /// Both factors start at 1, so their product is 1. The constructor does not write
        /// Time.timeScale, so the scale stays unchanged until one of the setters is used.
        /// </summary>
        public BattleManager()
        {
            battleSpeed = 1f;
            timeMultiplier = 1f;
        }

        /// <summary>
        /// Hand-builds a tutorial lineup with one attacker and four defenders. Each unit also gets
        /// a Squad whose Actor2 header mirrors the config, because BattleHandler.OnLog later reads
        /// HP, energy, threshold, unit id and skill ids only from that header, not from
        /// BattleUnitConfig.
        /// </summary>
        public void StartTutorialBattle()
        {
            var setting = new BattleContext();
            setting.Mode = BattleType.SingleMode;
            TextLocalizer db = GameGlobals.Get().GetCurrentUserData();
            // left 1
            {
                var actor = new BattleUnitConfig();
                // Hp and MaxHp start equal. SetInitiative receives Hp and SetDefense receives
                // MaxHp, which is the same pairing FromActor reads back (initiative as current HP,
                // defense as maximum).
                actor.MaxHp = actor.Hp = 800;
                actor.energy_Max = 800;
                actor.ActorId = 1001;
                actor.weaponId = 15192;
                actor.h_weaponId = 15196;
                actor.modelName = "txm_ds_boxueshi";
                actor.iconName = "taishanglaojun";
                actor.name = db.Localize("zhandouzhiyin-1");
                actor.role = Role.PARTNER;
                actor.side = BattleField.Side.Attacker;
                actor.pos = BattleField.Position.R1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                // The header's energy starts at 0 and its cooldown, which OnLog passes to
                // SetEnergyThreshold, is energy_Max. This unit therefore has to fill 0 up to 800
                // before that threshold is reached.
                actor.fighterData.GetHeader().energy = 0;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(100001);
                // Thirty-two zeroed slots, passed through SetUnitIds to fighter.SetSecBaseTotals
                // in OnLog. Slot 0 copies MaxHp, and the others stay 0 unless they are set below.
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                // Float Random.Range includes both ends, so this slot gets a value from 450 to 550
                // after truncation. For example, a roll of 0.95 gives 500 × 0.95 = 475, and 1.1
                // gives 550.
                @params[27] = (int)(500f * UnityEngine.Random.Range(0.9f, 1.1f));
                @params[19] = 10000;
                @params[28] = 10;
                actor.fighterData.SetUnitIds(@params);
                // A zeroed list of the same length, handed on to fighter.SetSecBaseRatios.
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // test monsters
            {
                // A defender built the same way. Its h_weaponId of 0 becomes the header's stamina,
                // which SetSkillState receives in the position FromActor treats as the special
                // skill.
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy_Max = 400;
                actor.ActorId = 1002;
                actor.weaponId = 15191;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_fanyongxing";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-2");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = 0;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = (int)(500f * UnityEngine.Random.Range(0.9f, 1.1f));
                @params[19] = 10000;
                @params[28] = 4;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // right 1
            {
                // This block and the next two build identical defenders that differ only in
                // ActorId and pos. Each has weapon id -1 in SetAccuracy, and slot 27 stays 0
                // instead of being randomised.
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy_Max = 400;
                actor.ActorId = 1003;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.R1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = 0;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 2
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy_Max = 400;
                actor.ActorId = 1004;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L2;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = 0;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 3
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy_Max = 400;
                actor.ActorId = 1005;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = 0;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // The battlefield is the one nearest to the main player's current position. The player
            // is healed before the battle is simulated.
            setting.Field = GameGlobals.Get().GetGameFlow().FindNearestBattleField(GameGlobals.GetMainPlayer().GetPosition());
            GameGlobals.Get().GetActorManager().MainPlayer.Heal();
            // BattleUnitActivator is passed in the handler slot and TutorialScene in the listener
            // slot, so StartBattle uses them instead of creating its default BattleHandler and
            // BattleEventListener. The seed is 0.
            GameGlobals.Get().GetBattleManager().StartBattle(setting, 0, new BattleUnitActivator(setting), new TutorialScene());
        }

        /// <summary>
        /// Builds a larger lineup: four attackers with full energy and seven defenders, run through
        /// StartBattle with their own handler and listener types. Unlike the tutorial, each
        /// header's energy is copied from actor.energy, not set to 0.
        /// </summary>
        public void StartBonusBattle()
        {
            var setting = new BattleContext();
            setting.Mode = BattleType.SingleMode;
            TextLocalizer db = GameGlobals.Get().GetCurrentUserData();
            // left 1
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                // Energy equals energy_Max (1000/1000), so the header's energy already matches the
                // cooldown threshold OnLog installs at the start of the battle.
                actor.energy = 1000;
                actor.energy_Max = 1000;
                actor.ActorId = 1001;
                actor.weaponId = 15192;
                actor.h_weaponId = 15197;
                actor.modelName = "txm_ds_boxueshi";
                actor.iconName = "taishanglaojun";
                actor.name = db.Localize("zhandouzhiyin-1");
                actor.role = Role.PLAYER;
                actor.side = BattleField.Side.Attacker;
                // The only unit in either lineup with Role.PLAYER. It is built directly here, so
                // no GetExtra data is attached to its header.
                actor.pos = BattleField.Position.M2R;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = (int)(500f * UnityEngine.Random.Range(0.9f, 1.1f));
                @params[19] = 10000;
                @params[28] = 10;
                // Slot 29 is set to 5000 for every attacker here and to 1000 for every defender,
                // while the tutorial units leave it at 0.
                @params[29] = 5000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // left 2
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy = 1000;
                actor.energy_Max = 1000;
                actor.ActorId = 1002;
                actor.weaponId = 15193;
                actor.h_weaponId = 15198;
                actor.modelName = "nr1_sc_leizhenzi";
                actor.iconName = "leizhenzi";
                actor.name = db.Localize("zhandouzhiyin-4");
                actor.role = Role.PARTNER;
                actor.side = BattleField.Side.Attacker;
                actor.pos = BattleField.Position.M3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(100001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = (int)(500f * UnityEngine.Random.Range(0.9f, 1.1f));
                @params[19] = 10000;
                @params[28] = 7;
                @params[29] = 5000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // left 3
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 800;
                actor.energy = 1000;
                actor.energy_Max = 1000;
                actor.ActorId = 1003;
                actor.weaponId = 15194;
                actor.h_weaponId = 15199;
                actor.modelName = "fgj1_ss_niutou";
                actor.iconName = "niutou";
                actor.name = db.Localize("zhandouzhiyin-5");
                actor.role = Role.PARTNER;
                actor.side = BattleField.Side.Attacker;
                actor.pos = BattleField.Position.L3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(100001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 6;
                @params[29] = 5000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // left 4
            {
                var actor = new BattleUnitConfig();
                // This attacker has 2000 HP, where the other three have 800.
                actor.MaxHp = actor.Hp = 2000;
                actor.energy = 1000;
                actor.energy_Max = 1000;
                actor.ActorId = 1004;
                actor.weaponId = 15195;
                actor.h_weaponId = 15200;
                actor.modelName = "rx2_cb_heshang";
                actor.iconName = "heshang";
                actor.name = db.Localize("zhandouzhiyin-6");
                actor.role = Role.PARTNER;
                actor.side = BattleField.Side.Attacker;
                actor.pos = BattleField.Position.M1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(100001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 5;
                @params[29] = 5000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // test monsters
            {
                // These three defenders share the fanyongxing model, 2000 HP and energy 0 of 400,
                // and differ only in ActorId and cell.
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 2000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1005;
                actor.weaponId = 15191;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_fanyongxing";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-2");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.R1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 4;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // test monsters
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 2000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1006;
                actor.weaponId = 15191;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_fanyongxing";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-2");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.M2R;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 4;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // test monsters
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 2000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1007;
                actor.weaponId = 15191;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_fanyongxing";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-2");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.R3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 4;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }
            // right 1
            {
                // The last five defenders share the xiaomuren model with weapon id -1 and 1000 HP,
                // and differ only in ActorId and cell.
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 1000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1008;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.M1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 2
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 1000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1009;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L1;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 3
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 1000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1010;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L2;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 4
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 1000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1011;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.M3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            // right 5
            {
                var actor = new BattleUnitConfig();
                actor.MaxHp = actor.Hp = 1000;
                actor.energy = 0;
                actor.energy_Max = 400;
                actor.ActorId = 1012;
                actor.weaponId = -1;
                actor.h_weaponId = 0;
                actor.modelName = "jx7_w_xiaomuren";
                actor.iconName = "shawujing";
                actor.name = db.Localize("zhandouzhiyin-3");
                actor.role = Role.MONSTER;
                actor.side = BattleField.Side.Defender;
                actor.pos = BattleField.Position.L3;
                actor.fighterData = new Squad();
                actor.fighterData.SetHeader(new Actor2());
                actor.fighterData.GetHeader().SetFaction(actor.role);
                actor.fighterData.GetHeader().SetSlot(actor.ActorId);
                actor.fighterData.GetHeader().SetInitiative(actor.Hp);
                actor.fighterData.GetHeader().SetDefense(actor.MaxHp);
                actor.fighterData.GetHeader().Level = 1;
                actor.fighterData.GetHeader().energy = actor.energy;
                actor.fighterData.GetHeader().SetCooldown(actor.energy_Max);
                actor.fighterData.GetHeader().SetAccuracy(actor.weaponId);
                actor.fighterData.GetHeader().SetCritical(1);
                actor.fighterData.GetHeader().SetStamina(actor.h_weaponId);
                actor.fighterData.GetHeader().SetArmor(1);
                actor.fighterData.GetHeader().SetBonus(110001);
                var @params = new List<int>(new int[32]);
                @params[0] = actor.MaxHp;
                @params[27] = 0;
                @params[19] = 10000;
                @params[28] = 3;
                @params[29] = 1000;
                actor.fighterData.SetUnitIds(@params);
                actor.fighterData.SetOrderIds(new List<int>(new int[32]));
                setting.Actors.Add(actor);
            }

            setting.Field = GameGlobals.Get().GetGameFlow().FindNearestBattleField(GameGlobals.GetMainPlayer().GetPosition());
            GameGlobals.Get().GetActorManager().MainPlayer.Heal();
            // ActorVisibilitySync goes in as the handler and TutorialBattleScene as the listener.
            GameGlobals.Get().GetBattleManager().StartBattle(setting, 0, new ActorVisibilitySync(setting), new TutorialBattleScene());
        }

        /// <summary>
        /// Builds a display-only battle for one skill. It places a caster and dummy units, chooses
        /// targets and damage with ResolvePreviewTargets, wraps a single BattleActorData in the
        /// endlessly repeating SkillPreviewAction, and calls RunBattle directly. No simulator runs,
        /// and the actions are fixed up front.
        /// </summary>
        public void PreviewSkill(int skillId, int heroId)
        {
            SkillDataRecord skill = GameGlobals.Get().GetDataManager().GetSkillTable().GetSkill(skillId);
            var setting = new BattleContext();
            setting.Actors = new List<BattleUnitConfig>();
            setting.Actions = new List<BattleAction>();
            setting.IsPreviewMode = true;

            // player
            var playerConfig = new BattleUnitConfig();
            // The caster's id is 1001, and the preview action uses the same value as its
            // sortOrder. h_weaponId carries the skill id itself.
            playerConfig.ActorId = 1001;
            playerConfig.h_weaponId = skillId;
            // With a hero id, the model comes from the hero table. With 0, the model is built from
            // the main player's job and sex plus the stats of the weapon the skill names, and the
            // caster is flagged as the user player.
            if (heroId != 0)
            {
                ItemRef<HeroData> hero = GameGlobals.Get().GetDataManager().GetHeroTable().GetItem(heroId);
                playerConfig.modelName = hero.Value.GetDescription();
            }
            else
            {
                ItemRef<EquipmentTemplate> weapon = GameGlobals.Get().GetDataManager().GetEquipmentTable().GetItem((int)skill.Value.GetWeapon());
                playerConfig.modelName = GameGlobals.Get().GetActorManager().BuildWeaponName(GameGlobals.Get().GetActorManager().MainPlayer.GetProfile().Job, GameGlobals.Get().GetActorManager().MainPlayer.GetProfile().Sex, weapon.Value.GetStat1(), weapon.Value.GetWeaponType());
                playerConfig.isUserPlayer = true;
                playerConfig.userPlayerId = (int)skill.Value.GetWeapon();
                playerConfig.genderId = GameGlobals.GetMainPlayer().GetProfile().Sex;
            }
            playerConfig.side = BattleField.Side.Attacker;
            playerConfig.pos = BattleField.Position.M2R;
            // Every preview unit gets int.MaxValue HP. Targets that should look wounded are then
            // set to half of that (1073741823) by ResolvePreviewTargets.
            playerConfig.Hp = playerConfig.MaxHp = int.MaxValue;
            playerConfig.role = Role.MONSTER;
            // Loads the skill's prefab for genderId, which this method sets only in the weapon
            // branch above.
            skill.LoadPrefabById(playerConfig.genderId);
            setting.Actors.Add(playerConfig);

            // Heal layout: seven allies fill every listed attacker cell except M2R, which the
            // caster holds, so the left side has eight units. One enemy stands at M2R. Ally ids
            // run from 1002 to 1008 and the enemy's id is 1011.
            if (skill.Value.GetSkillType() == SkillType.Heal)
            {
                BattleField.Position[] allyPositions =
                {
                    BattleField.Position.L1, BattleField.Position.M1, BattleField.Position.R1, BattleField.Position.L2,
                    BattleField.Position.L3, BattleField.Position.M3, BattleField.Position.R3,
                };
                for (int i = 0; i < allyPositions.Length; i++)
                {
                    var ally = new BattleUnitConfig();
                    ally.ActorId = 1002 + i;
                    ally.modelName = "jx7_w_xiaomuren";
                    ally.side = BattleField.Side.Attacker;
                    ally.pos = allyPositions[i];
                    ally.Hp = ally.MaxHp = int.MaxValue;
                    setting.Actors.Add(ally);
                }
                var enemy = new BattleUnitConfig();
                enemy.ActorId = 1011;
                enemy.modelName = "jx7_w_fanyongxing";
                enemy.side = BattleField.Side.Defender;
                enemy.pos = BattleField.Position.M2R;
                enemy.Hp = enemy.MaxHp = int.MaxValue;
                setting.Actors.Add(enemy);
            }
            else
            {
                // Every other skill type gets eight enemies, one in each listed defender cell
                // including M2R, with ids 1011 to 1018.
                BattleField.Position[] enemyPositions =
                {
                    BattleField.Position.L1, BattleField.Position.M1, BattleField.Position.R1, BattleField.Position.L2,
                    BattleField.Position.M2R, BattleField.Position.L3, BattleField.Position.M3, BattleField.Position.R3,
                };
                for (int i = 0; i < enemyPositions.Length; i++)
                {
                    var enemy = new BattleUnitConfig();
                    enemy.ActorId = 1011 + i;
                    enemy.modelName = "jx7_w_fanyongxing";
                    enemy.side = BattleField.Side.Defender;
                    enemy.pos = enemyPositions[i];
                    enemy.Hp = enemy.MaxHp = int.MaxValue;
                    setting.Actors.Add(enemy);
                }
            }

            // Units are keyed by the numeric value of their cell. ResolvePreviewTargets indexes
            // these maps with fixed keys from 1 to 8, so a branch throws KeyNotFoundException if
            // one of its keys has no unit.
            var leftActors = new Dictionary<int, BattleUnitConfig>();
            var rightActors = new Dictionary<int, BattleUnitConfig>();
            foreach (BattleUnitConfig unit in setting.Actors)
            {
                if (unit.side == BattleField.Side.Attacker)
                {
                    leftActors[(int)unit.pos] = unit;
                }
                else
                {
                    rightActors[(int)unit.pos] = unit;
                }
            }

            int[] targets;
            int[] damage;
            Action<BattleController, BattleAction> onExecuted;
            // Fills the target ids and the damage for each target, and fills onExecuted only for
            // the random rules, which choose targets again on every replay.
            ResolvePreviewTargets(skill, leftActors, rightActors, out targets, out damage, out onExecuted);

            // The action is filled by hand, the way BmSkillActionToModel would fill it from a
            // server round. The per-target arrays are sized 8, the largest target count any branch
            // returns, rather than the actual count.
            var action = new BattleActorData();
            action.sortOrder = 1001;
            action.skillId = skillId;
            action.OnExecuted = onExecuted;
            action.targets = targets;
            action.damage = damage;
            action.skillSource = skill.Value.GetSource();
            // All eight slots show the skill's buff id, and GetEffectState turns that id into the
            // control state used for every slot below.
            action.displayDamage = Enumerable.Repeat(skill.Value.GetBuffId(), 8).ToArray();
            action.state = new int[8];
            action.scarletState = new bool[8];
            action.scarletStateId = new int[8];
            action.scarletStateRound = new int[8];
            // Each parameter slot holds an empty array rather than null, so code that loops over
            // the parameters of any target index finds nothing to process.
            action.processParams1 = new int[0];
            action.parameters1 = new int[8][];
            for (int i = 0; i < action.parameters1.Length; i++)
            {
                action.parameters1[i] = new int[0];
            }
            action.parameterBuffs = new BuffEffect[8][];
            for (int i = 0; i < action.parameterBuffs.Length; i++)
            {
                action.parameterBuffs[i] = new BuffEffect[0];
            }
            BattleActorState actorState = GetEffectState(action.displayDamage[0]);
            action.statesHasDamage = Enumerable.Repeat(actorState, 8).ToArray();

            var actions = new List<BattleAction>();
            actions.Add(new SkillPreviewAction(action));
            setting.Actions = actions;
            // The mode is set only after the action list is assigned. RunBattle then starts the
            // sequencer on the fixed list, and it returns null if another battle is still running.
            setting.Mode = BattleType.SkillPreview;
            RunBattle(setting);
        }

        /// <summary>
        /// Chooses a fixed set of target cells for each skill range and rule. Heals hit the left
        /// map with positive amounts, and everything else hits the right map with negative amounts.
        /// Some branches halve a target's HP first so the effect has something to show. Any range
        /// or rule combination not listed throws NotSupportedException.
        /// </summary>
        private void ResolvePreviewTargets(SkillDataRecord skill, Dictionary<int, BattleUnitConfig> leftActors, Dictionary<int, BattleUnitConfig> rightActors, out int[] targets, out int[] damage, out Action<BattleController, BattleAction> onExecuted)
        {
            // The preview amount is 10000, or 0 when the six coefficients read below add up to
            // zero. For example, a skill whose six values are all 0.0 shows 0 on every target.
            int baseDamage = 10000;
            if (skill.Value.GetAura().ToFloat() + skill.Value.GetTrigger().ToFloat() + skill.Value.GetEcho().ToFloat() + skill.Value.GetBurst().ToFloat() + skill.Value.GetShadow().ToFloat() + skill.Value.GetEnding().ToFloat() == 0)
            {
                baseDamage = 0;
            }
            onExecuted = null;
            SkillRange range = skill.Value.GetSkillRange();
            SkillRule rule = skill.Value.GetSkillRule();

            if (skill.Value.GetSkillType() == SkillType.Heal)
            {
                if (range == SkillRange.Single)
                {
                    BattleUnitConfig target = leftActors[3];
                    // The unit itself is changed through the shared config reference, so the actor
                    // is built with half HP and the heal has room to show.
                    target.Hp = target.MaxHp / 2;
                    targets = new int[] { target.ActorId };
                    damage = new int[] { baseDamage };
                    return;
                }
                if (range == SkillRange.Two)
                {
                    BattleUnitConfig first = leftActors[3];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = leftActors[7];
                    second.Hp = second.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId };
                    damage = new int[] { baseDamage, baseDamage };
                    return;
                }
                if (range == SkillRange.Three)
                {
                    BattleUnitConfig first = leftActors[1];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = leftActors[3];
                    second.Hp = second.MaxHp / 2;
                    BattleUnitConfig third = leftActors[7];
                    third.Hp = third.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId, third.ActorId };
                    damage = new int[] { baseDamage, baseDamage, baseDamage };
                    return;
                }
                if (range == SkillRange.Four)
                {
                    BattleUnitConfig first = leftActors[2];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = leftActors[5];
                    second.Hp = second.MaxHp / 2;
                    BattleUnitConfig third = leftActors[3];
                    third.Hp = third.MaxHp / 2;
                    BattleUnitConfig fourth = leftActors[8];
                    fourth.Hp = fourth.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId, third.ActorId, fourth.ActorId };
                    damage = new int[] { baseDamage, baseDamage, baseDamage, baseDamage };
                    return;
                }
                // Each heal row returns a fixed set of cells: front 1–3, middle 4–5, back 6–8.
                // These rows leave HP at full.
                if (range == SkillRange.Row)
                {
                    if (rule == SkillRule.Front)
                    {
                        targets = new int[] { leftActors[1].ActorId, leftActors[2].ActorId, leftActors[3].ActorId };
                        damage = new int[] { baseDamage, baseDamage, baseDamage };
                        return;
                    }
                    if (rule == SkillRule.Middle)
                    {
                        targets = new int[] { leftActors[4].ActorId, leftActors[5].ActorId };
                        damage = new int[] { baseDamage, baseDamage };
                        return;
                    }
                    if (rule == SkillRule.Back)
                    {
                        targets = new int[] { leftActors[6].ActorId, leftActors[7].ActorId, leftActors[8].ActorId };
                        damage = new int[] { baseDamage, baseDamage, baseDamage };
                        return;
                    }
                    throw new NotSupportedException();
                }
                if (range == SkillRange.All)
                {
                    targets = new int[]
                    {
                        leftActors[1].ActorId, leftActors[2].ActorId, leftActors[3].ActorId, leftActors[4].ActorId,
                        leftActors[5].ActorId, leftActors[6].ActorId, leftActors[7].ActorId, leftActors[8].ActorId,
                    };
                    damage = new int[] { baseDamage, baseDamage, baseDamage, baseDamage, baseDamage, baseDamage, baseDamage, baseDamage };
                    return;
                }
                // The center shape lists five cells in the order 2, 3, 5, 4, 1. The damage array
                // is filled in the same order.
                if (range == SkillRange.Center)
                {
                    targets = new int[] { leftActors[2].ActorId, leftActors[3].ActorId, leftActors[5].ActorId, leftActors[4].ActorId, leftActors[1].ActorId };
                    damage = new int[] { baseDamage, baseDamage, baseDamage, baseDamage, baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }

            // All enemy branches below use -baseDamage, so with a non-zero coefficient each listed
            // target shows -10000.
            if (range == SkillRange.Single)
            {
                if (rule == SkillRule.Front)
                {
                    targets = new int[] { rightActors[2].ActorId };
                    damage = new int[] { -baseDamage };
                    return;
                }
                if (rule == SkillRule.Hp)
                {
                    // The Hp rule always targets cell 6 at half HP, so it looks like the weakest
                    // enemy.
                    BattleUnitConfig target = rightActors[6];
                    target.Hp = target.MaxHp / 2;
                    targets = new int[] { target.ActorId };
                    damage = new int[] { -baseDamage };
                    return;
                }
                if (rule == SkillRule.Random)
                {
                    // SkillPreviewAction replays the same action object forever. This callback
                    // replaces its targets with a new random pick on each execution, and the line
                    // after it makes the first pick. The damage array keeps its fixed length of
                    // one.
                    onExecuted = (battle, executed) =>
                    {
                        (executed as BattleActorData).targets = GetTargetsDamage(1, rightActors);
                    };
                    targets = GetTargetsDamage(1, rightActors);
                    damage = new int[] { -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Column)
            {
                if (rule == SkillRule.Front)
                {
                    targets = new int[] { rightActors[2].ActorId, rightActors[7].ActorId, rightActors[5].ActorId, rightActors[4].ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Nearby_Column)
                {
                    targets = new int[] { rightActors[2].ActorId, rightActors[7].ActorId, rightActors[5].ActorId, rightActors[4].ActorId };
                    // The same four cells as the Front column, but the last two take half damage:
                    // with baseDamage 10000, the amounts are -10000, -10000, -5000 and -5000.
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage / 2, -baseDamage / 2 };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Row)
            {
                if (rule == SkillRule.Front)
                {
                    targets = new int[] { rightActors[3].ActorId, rightActors[2].ActorId, rightActors[1].ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Middle)
                {
                    targets = new int[] { rightActors[5].ActorId, rightActors[4].ActorId };
                    damage = new int[] { -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Back)
                {
                    targets = new int[] { rightActors[8].ActorId, rightActors[7].ActorId, rightActors[6].ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.All)
            {
                if (rule == SkillRule.Front)
                {
                    targets = new int[]
                    {
                        rightActors[1].ActorId, rightActors[2].ActorId, rightActors[3].ActorId, rightActors[4].ActorId,
                        rightActors[5].ActorId, rightActors[6].ActorId, rightActors[7].ActorId, rightActors[8].ActorId,
                    };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage, -baseDamage, -baseDamage, -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Center)
            {
                if (rule == SkillRule.Front)
                {
                    targets = new int[] { rightActors[2].ActorId, rightActors[3].ActorId, rightActors[5].ActorId, rightActors[4].ActorId, rightActors[1].ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Random)
                {
                    // One random enemy plus every cell that GetAdjacent returns for its position.
                    // The main target takes full damage and its neighbours take half. For example,
                    // two neighbours give targets {main, n1, n2} with damage {-10000, -5000,
                    // -5000}. Each replay recomputes the area, and every adjacent cell must be a
                    // key in rightActors.
                    onExecuted = (battle, executed) =>
                    {
                        int pickedTarget = GetTargetsDamage(1, rightActors)[0];
                        BattleUnitConfig picked = rightActors.Values.First(unit => unit.ActorId == pickedTarget);
                        int[] nearby = BattleField.GetAdjacent(picked.pos);
                        var pickedIds = new List<int>();
                        pickedIds.Add(pickedTarget);
                        foreach (int position in nearby)
                        {
                            pickedIds.Add(rightActors[position].ActorId);
                        }
                        (executed as BattleActorData).targets = pickedIds.ToArray();
                        (executed as BattleActorData).damage = pickedIds.ConvertAll(id => -baseDamage / 2).ToArray();
                        (executed as BattleActorData).damage[0] = -baseDamage;
                    };
                    // The first area is built the same way as in the callback, so the initial
                    // execution already has targets and matching damage.
                    int mainTarget = GetTargetsDamage(1, rightActors)[0];
                    BattleUnitConfig main = rightActors.Values.First(unit => unit.ActorId == mainTarget);
                    int[] adjacent = BattleField.GetAdjacent(main.pos);
                    var ids = new List<int>();
                    ids.Add(mainTarget);
                    foreach (int position in adjacent)
                    {
                        ids.Add(rightActors[position].ActorId);
                    }
                    targets = ids.ToArray();
                    damage = ids.ConvertAll(id => -baseDamage / 2).ToArray();
                    damage[0] = -baseDamage;
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Two)
            {
                if (rule == SkillRule.Random)
                {
                    onExecuted = (battle, executed) =>
                    {
                        (executed as BattleActorData).targets = GetTargetsDamage(2, rightActors);
                    };
                    targets = GetTargetsDamage(2, rightActors);
                    damage = new int[] { -baseDamage, -baseDamage };
                    return;
                }
                // The Hp rule halves cells 6 and 5, in that order. Three and Four below follow the
                // same pattern with their own fixed cells.
                if (rule == SkillRule.Hp)
                {
                    BattleUnitConfig first = rightActors[6];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = rightActors[5];
                    second.Hp = second.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId };
                    damage = new int[] { -baseDamage, -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Three)
            {
                if (rule == SkillRule.Random)
                {
                    onExecuted = (battle, executed) =>
                    {
                        (executed as BattleActorData).targets = GetTargetsDamage(3, rightActors);
                    };
                    targets = GetTargetsDamage(3, rightActors);
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Hp)
                {
                    BattleUnitConfig first = rightActors[7];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = rightActors[4];
                    second.Hp = second.MaxHp / 2;
                    BattleUnitConfig third = rightActors[2];
                    third.Hp = third.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId, third.ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            if (range == SkillRange.Four)
            {
                if (rule == SkillRule.Random)
                {
                    onExecuted = (battle, executed) =>
                    {
                        (executed as BattleActorData).targets = GetTargetsDamage(4, rightActors);
                    };
                    targets = GetTargetsDamage(4, rightActors);
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                if (rule == SkillRule.Hp)
                {
                    BattleUnitConfig first = rightActors[1];
                    first.Hp = first.MaxHp / 2;
                    BattleUnitConfig second = rightActors[4];
                    second.Hp = second.MaxHp / 2;
                    BattleUnitConfig third = rightActors[5];
                    third.Hp = third.MaxHp / 2;
                    BattleUnitConfig fourth = rightActors[8];
                    fourth.Hp = fourth.MaxHp / 2;
                    targets = new int[] { first.ActorId, second.ActorId, third.ActorId, fourth.ActorId };
                    damage = new int[] { -baseDamage, -baseDamage, -baseDamage, -baseDamage };
                    return;
                }
                throw new NotSupportedException();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Collects the ActorId of every unit in the map, shuffles the list with
        /// RendererUtil.Shuffle, and returns the first count ids. If count is larger than the map,
        /// every id comes back. For example, count 2 over eight enemies gives two distinct random
        /// ids.
        /// </summary>
        private int[] GetTargetsDamage(int count, Dictionary<int, BattleUnitConfig> actors)
        {
            var list = new List<int>();
            foreach (KeyValuePair<int, BattleUnitConfig> kvp in actors)
            {
                list.Add(kvp.Value.ActorId);
            }
            RendererUtil.Shuffle(list);
            return list.Take(count).ToArray();
        }

        /// <summary>
        /// The flags are checked in a fixed order and the first one equal to 1 wins. A buff marking
        /// both GetDefense and GetAttack therefore gives SLIENCE. Buff id 0 returns NORMAL without
        /// a table lookup, and any other id is looked up in the buff table.
        /// </summary>
        private BattleActorState GetEffectState(int buffId)
        {
            //不处理无效BUFF和0
            if (buffId == 0)
            {
                return BattleActorState.NORMAL;
            }
            //在查找对应的BUFFID
            ItemRef<PlayerState> buffInfo = GameGlobals.Get().GetDataManager().GetBuffTable().GetItem(buffId);

            //根据战斗控制状态进行遍历查找
            if (buffInfo.Value.GetDefense() == 1)
            {
                return BattleActorState.SLIENCE;
            }
            else if (buffInfo.Value.GetAttack() == 1)
            {
                return BattleActorState.CONFUSION;
            }
            else if (buffInfo.Value.GetMana() == 1)
            {
                return BattleActorState.SLEEP;
            }
            else if (buffInfo.Value.GetGold() == 1)
            {
                return BattleActorState.PETRIFY;
            }
            else if (buffInfo.Value.GetExperience() == 1)
            {
                return BattleActorState.FROZEN;
            }
            else if (buffInfo.Value.GetStamina() == 1)
            {
                return BattleActorState.DAZE;
            }
            return BattleActorState.NORMAL;
        }

        /// <summary>
        /// Must run before any battle event is raised. BattleInit is routed to
        /// OnServerEventCallback (server report) and BattlePveStart to OnClientEventCallback (local
        /// simulation). Both subscriptions are kept in fields.
        /// </summary>
        public void Initialize()
        {
            UnityEngine.Debug.Log("Init BattleManager");
            battleInitSubscription = EventBus.Subscribe(MessageKeys.BattleInit);
            battleInitSubscription.Handler = OnServerEventCallback;
            pveStartSubscription = EventBus.Subscribe(MessageKeys.BattlePveStart);
            pveStartSubscription.Handler = OnClientEventCallback;

            // Installs a new DataRegistry as the Registry2 instance each time Initialize runs.
            Registry2.SetInstance(new DataRegistry());

            // These are static hooks on BattleSimulator, so they apply to every simulator created
            // after this point, not only to those started here.
            BattleSimulator.OnCreated = OnSimulatorCreated;
            BattleSimulator.OnFinalized = OnSimulatorFinalized;
        }

        /// <summary>
        /// Finds the preview root by its absolute scene path. Unity's Destroy removes it at the end
        /// of the current frame, and the method does nothing when no such object exists.
        /// </summary>
        public void DestroySkillPreviews()
        {
            var go = UnityEngine.GameObject.Find("/SkillPreviews");
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        /// <summary>
        /// Clears the handle only once its task reports done, so calling this while a battle runs
        /// has no effect. After it runs, CurrentBattle returns null.
        /// </summary>
        public void ClearFinishedBattle()
        {
            if (currentBattle != null && currentBattle.IsDone())
            {
                currentBattle = null;
            }
        }

        // Called with StageId (the battle id of a battle whose result counts) before it is reset to 0;
        // nothing in the code reads a counted battle's id back, and the caller needs nothing back.
        public void CommitEnergy(int energy)
        {
        }

        public int RoundCount
        {
            get
            {
                return roundCount;
            }
            set
            {
                roundCount = value;
            }
        }

        #region Speed Control

        /// <summary>
        /// The setter writes Time.timeScale immediately. For example, BattleSpeed 2 with
        /// TimeMultiplier 0.5 gives a time scale of 1, and either factor at 0 makes the scale 0.
        /// </summary>
        public float BattleSpeed
        {
            get
            {
                return battleSpeed;
            }
            set
            {
                battleSpeed = value;
                ApplyBattleSpeed();
            }
        }

        public float TimeMultiplier
        {
            get
            {
                return timeMultiplier;
            }
            set
            {
                timeMultiplier = value;
                ApplyBattleSpeed();
            }
        }

        private void ApplyBattleSpeed()
        {
            // Time.timeScale is global to Unity, so it also changes every scaled timer outside the
            // battle, including the one-second pause in SkillPreviewAction.
            UnityEngine.Time.timeScale = BattleSpeed * TimeMultiplier;
        }

        #endregion

        /// <summary>
        /// Read by RunBattle when it asks the cutscene manager for a pre-battle cutscene.
        /// </summary>
        public int StageId
        {
            get
            {
                return stageId;
            }
            set
            {
                stageId = value;
            }
        }

        #region Helpers

        /// <summary>
        /// Builds the config from the header and then keeps the whole Squad. BattleHandler.OnLog
        /// reads unit.fighterData, so units passed to StartBattle need it, while a config from
        /// FromActor alone leaves it unset.
        /// </summary>
        public static BattleUnitConfig FromFighter(Squad fighter)
        {
            var actor = FromActor(fighter.GetHeader());

            actor.fighterData = fighter;

            return actor;
        }

        /// <summary>
        /// Maps header getters onto config fields: GetHealth to side, GetSlot to ActorId,
        /// GetFaction to role, GetBonus to templateId, GetAttack to pos, GetRange to pos_type,
        /// GetInitiative to Hp and GetDefense to MaxHp. Each role then fills its own name, model
        /// and energy, and animals and immortals are moved to fixed cells.
        /// </summary>
        public static BattleUnitConfig FromActor(Actor2 player)
        {
            var actor = new BattleUnitConfig();
            actor.side = (BattleField.Side)player.GetHealth();
            actor.ActorId = player.GetSlot();
            actor.role = player.GetFaction();
            actor.templateId = player.GetBonus();
            actor.level = player.Level;
            actor.weaponId = player.GetAccuracy();
            // The special skill: the one the simulator casts on the player's pick once the energy is full (the header's
            // stamina, Fighter.SetSkillState's skillId); the battle window's skill button shows and picks it.
            actor.SpecialSkillId = player.GetStamina();
            actor.pos = (BattleField.Position)player.GetAttack();
            actor.side = (BattleField.Side)player.GetHealth();
            actor.pos_type = (PositionType)player.GetRange();
            actor.Hp = player.GetInitiative();
            // An initiative of -1 means full health. For example, initiative -1 with defense 800
            // gives Hp 800, while initiative 300 keeps Hp 300.
            if (player.GetInitiative() == -1)
            {
                actor.Hp = player.GetDefense();
            }
            actor.MaxHp = player.GetDefense();
            if (player.GetFaction() == Role.PLAYER)
            {
                actor.isUserPlayer = true;
                // Only players are flagged as the user player. Their model name is built from the
                // template, gender, icon and player id in the header's extra data.
                actor.userPlayerId = player.GetExtra().GetPlayerId();
                actor.name = player.GetExtra().Name;
                actor.modelName = PlayerManager.GetInstance().BuildClientPlayerName(player.GetBonus(), player.GetExtra().GetGender(), player.GetExtra().GetIcon(), player.GetExtra().GetPlayerId());
                actor.energy = player.energy;
                actor.energy_Max = player.GetCooldown();
                actor.genderId = player.GetExtra().GetId();
                actor.h_weaponId = player.GetStamina();
            }
            else if (player.GetFaction() == Role.PARTNER)
            {
                // Partner names and models come from the hero table, looked up by the header's
                // bonus value, which is the same value stored in templateId.
                ItemRef<HeroData> partnerCfg = GameGlobals.Get().GetDataManager().GetHeroTable().GetItem(player.GetBonus());
                actor.modelName = partnerCfg.Value.GetDescription();
                actor.name = partnerCfg.Value.name;
                actor.energy = player.energy;
                actor.energy_Max = player.GetCooldown();
                actor.h_weaponId = player.GetStamina();
            }
            else if (player.GetFaction() == Role.MONSTER)
            {
                ItemRef<Character> monsterCfg = GameGlobals.Get().GetDataManager().GetMonsterTable().GetItem(player.GetBonus());
                actor.modelName = monsterCfg.Value.GetSummary();
                // A monster uses the name from its extra data when present. Otherwise it gets its
                // table title prefixed by the colour that ColorPalette gives for its rank.
                if (player.GetExtra() != null)
                {
                    actor.name = player.GetExtra().Name;
                }
                else
                {
                    actor.name = ColorPalette.GetLevelColor(monsterCfg.Value.GetRank()) + monsterCfg.Value.GetTitle();
                }
                actor.energy = player.energy;
                actor.h_weaponId = player.GetStamina();
                actor.energy_Max = player.GetCooldown();
            }
            else if (player.GetFaction() == Role.ANIMAL)
            {
                actor.energy = player.energy;
                actor.energy_Max = player.GetCooldown();
                actor.h_weaponId = player.GetStamina();
                // Animals are always placed at T1 regardless of their header. This is why
                // BattleHandler.OnLog may fail to find them by position and fall back to
                // GetFrontActor.
                actor.pos = BattleField.Position.T1;
            }
            else if (player.GetFaction() == Role.IMMORTAL)
            {
                // indicate carries the immortal's morale. StartBattle passes it to SetRoundCount,
                // OnLog uses it as the slot index for GetActorAtSlot, and the callbacks use it as
                // the Immortal1 or Immortal2 dictionary key.
                actor.indicate = player.GetMorale();
                actor.pos = BattleField.Position.W1;
            }
            DebugLog.LogFormatted(LogTag, "fighter: {0}, side: {1}, role: {2}, job: {3}, pos: {4}, posType: {5}, hp: {6}, maxhp: {7}, energy: {8}/{9}", new object[] { actor.ActorId, actor.side, actor.role, actor.templateId, actor.pos, actor.pos_type, actor.Hp, actor.MaxHp, actor.energy, actor.energy_Max });
            return actor;
        }

        /// <summary>
        /// Builds a context for a battle the server has already resolved. The units come from the
        /// report's squads, the rounds become ready-made actions, and the winner is copied, so
        /// nothing is simulated on the client.
        /// </summary>
        public static BattleContext FromBattleRecord(BattleReport info)
        {
            var battleInfo = new BattleContext();
            var actions = new List<BattleAction>();
            battleInfo.Actions = actions;
            DebugLog.LogInfo("start battle: " + info.GetLabel());
            battleInfo.Report = info;
            battleInfo.Field = GameGlobals.Get().GetGameFlow().FindNearestBattleField(GameGlobals.Get().GetActorManager().MainPlayer.GetPosition());

            // battle result
            switch (info.result)
            {
                // LEFT_WIN becomes 1, RIGHT_WIN becomes 2 and DRAW becomes 0. Any other result
                // leaves WinSide at the context's default value.
                case BattleReport.BattleResult.LEFT_WIN:
                    battleInfo.WinSide = 1;
                    break;
                case BattleReport.BattleResult.RIGHT_WIN:
                    battleInfo.WinSide = 2;
                    break;
                case BattleReport.BattleResult.DRAW:
                    battleInfo.WinSide = 0;
                    break;
            }
            if (info.GetSettings() != null)
            {
                battleInfo.Reward = info.GetSettings();
            }

            // Each squad header becomes a config through FromActor. The counters and the animal
            // and immortal slots are filled on the side, and every unit, including animals and
            // immortals, is also added to Actors.
            foreach (Actor2 a in info.GetSquads())
            {
                var actor = FromActor(a);
                // Only monsters whose GetHealth (the value FromActor casts to side) is 2 are
                // counted. A non-zero monster-table power goes to DinjunCount and zero power goes
                // to JunshiCount.
                if (a.GetFaction() == Role.MONSTER && a.GetHealth() == 2)
                {
                    ItemRef<Character> cfg = GameGlobals.Get().GetDataManager().GetMonsterTable().GetItem(a.GetBonus());
                    if (cfg.Value.GetPower() != 0)
                    {
                        battleInfo.DinjunCount++;
                    }
                    else
                    {
                        battleInfo.JunshiCount++;
                    }
                }
                else if (a.GetFaction() == Role.ANIMAL)
                {
                    // A health of 1 fills Animal1 and anything else fills Animal2. A second animal
                    // on the same side replaces the first.
                    if (a.GetHealth() == 1)
                    {
                        battleInfo.Animal1 = actor;
                    }
                    else
                    {
                        battleInfo.Animal2 = actor;
                    }
                }
                else if (a.GetFaction() == Role.IMMORTAL)
                {
                    // Dictionary.Add throws ArgumentException if two immortals on the same side
                    // carry the same morale value.
                    if (a.GetHealth() == 1)
                    {
                        battleInfo.Immortal1.Add(a.GetMorale(), actor);
                    }
                    else
                    {
                        battleInfo.Immortal2.Add(a.GetMorale(), actor);
                    }
                }
                battleInfo.Actors.Add(actor);
            }
            // The report's reward drops where its right side's monsters die (ActorController.Die): DropCells are their
            // cells (BattleField positions), Drops the reward's items, one taken at each death on a drop cell.
            if (battleInfo.Reward != null)
            {
                battleInfo.DropCells = battleInfo.Actors.Where(u => u.side == BattleField.Side.Defender && u.role == Role.MONSTER).Select(u => (int)u.pos).ToList();
                battleInfo.Drops.AddRange(battleInfo.Reward.item.Select(s => new global::Models.RewardCounts.RewardCounts2 { itemId = s.itemId, quantity = s.GetCount() }));
            }

            // Rounds are converted in report order. Categories other than the three skill kinds
            // are skipped, so they produce no action.
            for (var i = 0; i < info.GetBuildings().Count; ++i)
            {
                Round action = info.GetBuildings()[i];
                switch (action.GetCategory())
                {
                    case xNetwork.EventType.SKILL:
                        actions.Add(BmSkillActionToModel(action));
                        break;
                    case xNetwork.EventType.ANIMAL_SKILL:
                        actions.Add(BmSkillActionToAnimalModel(action));
                        break;
                    case xNetwork.EventType.WEAPON_SKILL:
                        actions.Add(BmSkillActionToWeaponModel(action));
                        break;
                }
            }
            return battleInfo;
        }

        /// <summary>
        /// The report's actions are already final, so after the message's mode and config overwrite
        /// the context's values, the player is healed and the context goes straight to RunBattle
        /// without simulation.
        /// </summary>
        private void OnServerEventCallback(ArmyEvent @event)
        {
            var msg = @event as BattleStartEvent;
            var battleInfo = FromBattleRecord(msg.Report);
            DebugLog.LogError(battleInfo.Mode + " ::: " + msg.Mode);
            battleInfo.Mode = msg.Mode;
            battleInfo.BattleConfig = msg.Config;
            GameGlobals.Get().GetActorManager().MainPlayer.Heal();
            GameGlobals.Get().GetBattleManager().RunBattle(battleInfo);
        }

        /// <summary>
        /// Builds the units with FromFighter, so each keeps the Squad that BattleHandler.OnLog
        /// reads. It counts and slots them like FromBattleRecord, then simulates locally with the
        /// message's checksum as the seed and the default handler and listener.
        /// </summary>
        private void OnClientEventCallback(ArmyEvent @event)
        {
            var msg = @event as BattleEntryRecord;
            var battleInfo = new BattleContext();
            battleInfo.Mode = msg.BattleType;
            battleInfo.LastModeInfo = msg.Count;

            foreach (Squad item in msg.Battle.GetRecords())
            {
                var actor = FromFighter(item);

                var actorInfo = item.GetHeader();
                if (actorInfo.GetFaction() == Role.MONSTER && actorInfo.GetHealth() == 2)
                {
                    ItemRef<Character> cfg = GameGlobals.Get().GetDataManager().GetMonsterTable().GetItem(actorInfo.GetBonus());
                    if (cfg.Value.GetPower() != 0)
                    {
                        battleInfo.DinjunCount++;
                    }
                    else
                    {
                        battleInfo.JunshiCount++;
                    }
                }
                else if (actorInfo.GetFaction() == Role.ANIMAL)
                {
                    if (actorInfo.GetHealth() == 1)
                    {
                        battleInfo.Animal1 = actor;
                    }
                    else
                    {
                        battleInfo.Animal2 = actor;
                    }
                }
                else if (actorInfo.GetFaction() == Role.IMMORTAL)
                {
                    if (actorInfo.GetHealth() == 1)
                    {
                        battleInfo.Immortal1.Add(actorInfo.GetMorale(), actor);
                    }
                    else
                    {
                        battleInfo.Immortal2.Add(actorInfo.GetMorale(), actor);
                    }
                }
                battleInfo.Actors.Add(actor);
            }

            // This path takes the battlefield from SceneManager, while the server-report path uses
            // GameFlow's FindNearestBattleField.
            battleInfo.Field = SceneManager.GetInstance().FindNearestBattleField(GameGlobals.GetMainPlayer().GetPosition());
            GameGlobals.Get().GetBattleManager().StartBattle(battleInfo, msg.Battle.GetChecksum(), null, null);
        }

        /// <summary>
        /// Converts one server round into an action. Every per-target array is sized by the item
        /// count and filled by the same index, so position i in each array describes the same
        /// target.
        /// </summary>
        private static BattleActorData BmSkillActionToModel(Round action)
        {
            var a = new BattleActorData();
            a.sortOrder = action.GetSequence();
            a.skillId = action.id;
            a.targets = new int[action.GetItems().Count];
            a.damage = new int[action.GetItems().Count];
            a.displayDamage = new int[action.GetItems().Count];
            a.state = new int[action.GetItems().Count];
            a.scarletState = new bool[action.GetItems().Count];
            a.scarletStateId = new int[action.GetItems().Count];
            a.scarletStateRound = new int[action.GetItems().Count];
            a.statesHasDamage = new BattleActorState[action.GetItems().Count];
            a.sequence = action.GetTurn();
            a.attackTarget = action.GetPhase();
            a.skillSource = action.GetDuration();
            a.processParams1 = action.GetValues().ToArray();
            a.parameters1 = new int[action.GetItems().Count][];
            a.parameterBuffs = new BuffEffect[action.GetItems().Count][];
            a.processParamBuffs = new BuffEffect[action.GetItems().Count][];
            int index = 0;
            foreach (Entity actor in action.GetItems())
            {
                a.scarletState[index] = false;
                a.scarletStateId[index] = 0;
                // Pairs the target with the effect entries that carry its id. When several match,
                // the last one's values remain. processParamBuffs entries stay null for targets
                // without a match.
                foreach (AttackReport s in action.GetEffects())
                {
                    if (s.id == actor.id)
                    {
                        a.scarletState[index] = true;
                        a.scarletStateId[index] = s.GetDamage();
                        a.scarletStateRound[index] = (int)s.GetHitType();
                        a.processParamBuffs[index] = BuffsToValues(s.GetUnits());
                    }
                }
                a.targets[index] = actor.id;
                a.state[index] = (int)actor.GetHitType();
                a.damage[index] = actor.GetLifetime();
                a.displayDamage[index] = actor.GetPriority();
                // A target with no flags gets an empty array rather than null.
                a.parameters1[index] = actor.GetFlags() != null ? actor.GetFlags().ToArray() : new int[0];
                a.statesHasDamage[index] = (BattleActorState)actor.state;
                a.parameterBuffs[index] = BuffsToValues(actor.GetEffects());
                index++;
            }
            a.attackTarget = action.GetPhase();
            a.energy = action.energy;
            // The skill-used list is built the same way for all three round kinds by
            // BmGetSkillUsed.
            a.skillUsed = BmGetSkillUsed(action);
            return a;
        }

        /// <summary>
        /// Each Formation3 modifier becomes one ActionResult, in order. A non-zero GetAngle marks
        /// the result as coming from the user player.
        /// </summary>
        private static BattleCore.ActionResult[] BmGetSkillUsed(Round a)
        {
            var list = new List<BattleCore.ActionResult>();
            foreach (Formation3 i in a.GetModifiers())
            {
                var item = new BattleCore.ActionResult()
                {
                    skillId = i.GetDepth(),
                    skillUseType = i.GetOffset(),
                    skillUsed = i.GetSpacing(),
                    skillUsedEnergy = i.energy,
                    skillSource = i.GetWidth(),
                    isUserPlayer = i.GetAngle() != 0,
                };
                item.processBuffs = BuffsToValues(i.GetEffects());
                list.Add(item);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Copies each unit state into a BuffEffect, with energy as the value and GetUnitId as the
        /// buff id, keeping the input order. An empty list gives an empty array.
        /// </summary>
        private static BuffEffect[] BuffsToValues(IList<UnitState> bs)
        {
            var ls = new List<BuffEffect>();

            foreach (var b in bs)
            {
                ls.Add(new BuffEffect()
                {
                    value = b.energy,
                    buffId = b.GetUnitId(),
                });
            }
            return ls.ToArray();
        }

        /// <summary>
        /// An animal round fills only targets, state, damage, buffs, energy and the skill-used
        /// list. Fields such as displayDamage and the scarlet arrays keep whatever
        /// AnimalSkillEvent's defaults are.
        /// </summary>
        private static BattleActorData BmSkillActionToAnimalModel(Round action)
        {
            var a = new AnimalSkillEvent();
            a.sortOrder = action.GetSequence();
            a.skillId = action.id;
            a.sequence = action.GetTurn();
            a.targets = new int[action.GetItems().Count];
            a.state = new int[action.GetItems().Count];
            a.damage = new int[action.GetItems().Count];
            a.energy = action.energy;
            a.parameterBuffs = new BuffEffect[action.GetItems().Count][];
            int index = 0;
            foreach (Entity actor in action.GetItems())
            {
                a.targets[index] = actor.id;
                a.state[index] = (int)actor.GetHitType();
                a.damage[index] = actor.GetLifetime();
                a.parameterBuffs[index] = BuffsToValues(actor.GetEffects());
                index++;
            }
            a.energy = action.energy;
            a.skillUsed = BmGetSkillUsed(action);
            return a;
        }

        /// <summary>
        /// A weapon round fills display damage and flags as well as the animal round's fields, but
        /// no scarlet state.
        /// </summary>
        private static WeaponRequest BmSkillActionToWeaponModel(Round action)
        {
            var a = new WeaponRequest();
            a.sortOrder = action.GetSequence();
            a.skillId = action.id;
            a.sequence = action.GetTurn();
            a.targets = new int[action.GetItems().Count];
            a.state = new int[action.GetItems().Count];
            a.damage = new int[action.GetItems().Count];
            a.displayDamage = new int[action.GetItems().Count];
            a.parameters1 = new int[action.GetItems().Count][];
            a.energy = action.energy;
            a.parameterBuffs = new BuffEffect[action.GetItems().Count][];
            int index = 0;
            foreach (Entity actor in action.GetItems())
            {
                a.targets[index] = actor.id;
                a.state[index] = (int)actor.GetHitType();
                a.damage[index] = actor.GetLifetime();
                a.parameterBuffs[index] = BuffsToValues(actor.GetEffects());
                a.displayDamage[index] = actor.GetPriority();
                a.parameters1[index] = actor.GetFlags().ToArray();
                index++;
            }
            a.energy = action.energy;
            a.skillUsed = BmGetSkillUsed(action);
            return a;
        }

        #endregion

        #region API

        /// <summary>
        /// Returns null without doing anything while the previous task is unfinished, so callers
        /// must handle a null handle. Otherwise it closes the battle panels, records the context
        /// for IsReplaying and starts a BattleSequencer, which receives any cutscene chosen for the
        /// current scene and StageId.
        /// </summary>
        public TaskHandle RunBattle(BattleContext info)
        {
            if (currentBattle != null && !currentBattle.IsDone())
            {
                UnityEngine.Debug.LogError("battle already running!");
                return null;
            }

            GameGlobals.Get().GetGuiManager().CloseBattlePanels();
            currentContext = info;
            Cutscene2 cutscene = GameGlobals.Get().GetCutsceneManager().PlayBattleCutscene(GameGlobals.Get().GetGameFlow().GetCurrentSceneId(), StageId);
            // Before a cutscene is played with the battle, every AI is cleared through
            // GetAiManager.
            if (cutscene != null)
            {
                GameGlobals.Get().GetAiManager().ClearAll();
                currentBattle = new BattleSequencer(info, cutscene);
            }
            else
            {
                currentBattle = new BattleSequencer(info);
            }
            TaskManager.Instance().StartTask(currentBattle, 0u);
            return currentBattle;
        }

        private IEnumerator DirectStartCutsceneBattle(Cutscene2 cutscene, BattleContext battleInfo)
        {
            while (!cutscene.IsFinished)
            {
                yield return null;
            }
            var battleRunner = new BattleSequencer(battleInfo);
            TaskManager.Instance().StartTask(battleRunner, 0u);

            while (!battleRunner.IsBattleUnloaded)
            {
                yield return null;
            }
        }

        /// <summary>
        /// True while the running battle is a replay of a recorded one (BattleContext.isReplay).
        /// </summary>
        public bool IsReplaying()
        {
            return currentBattle != null && !currentBattle.IsDone() && currentContext != null && currentContext.isReplay;
        }

        /// <summary>
        /// The handle can belong to a finished task until ClearFinishedBattle runs, so callers
        /// check IsDone themselves.
        /// </summary>
        public TaskHandle CurrentBattle()
        {
            {
                return currentBattle;
            }
        }

        /// <summary>
        /// Any unfinished task that is not a BattleSequencer, such as the PreBattleSequence stored
        /// by StartBattleTaskAsync, counts as active. A sequencer counts as active only while its
        /// IsRunning is true.
        /// </summary>
        public bool IsBattleActive
        {
            get
            {
                if (currentBattle == null || currentBattle.IsDone())
                {
                    return false;
                }
                var sequencer = currentBattle as BattleSequencer;
                return sequencer == null || sequencer.IsRunning;
            }
        }

        /// <summary>
        /// The command is delivered only when an unfinished task implements IEventListener, and it
        /// is silently dropped otherwise. Calling without an argument sends a new empty
        /// BattleEvent.
        /// </summary>
        public void SubmitCommand(BattleEvent command = null)
        {
            if (currentBattle == null || currentBattle.IsDone())
            {
                return;
            }

            var listener = currentBattle as IEventListener;
            if (listener != null)
            {
                if (command == null)
                {
                    command = new BattleEvent();
                }
                listener.OnEvent(command);
            }
        }

        /// <summary>
        /// Pauses or resumes only a task that implements IPausable. Time.timeScale and BattleSpeed
        /// are left unchanged.
        /// </summary>
        public void SetPaused(bool paused)
        {
            if (currentBattle == null || currentBattle.IsDone())
            {
                return;
            }
            var pausable = currentBattle as IPausable;
            if (pausable != null)
            {
                if (paused)
                {
                    pausable.Pause();
                    return;
                }
                pausable.Resume();
            }
        }

        public static BattleManager Instance()
        {
            {
                return GameGlobals.Get().GetBattleManager();
            }
        }

        /// <summary>
        /// The returned handle is the coroutine's, not the PreBattleSequence's. The sequence itself
        /// becomes currentBattle once the coroutine first runs.
        /// </summary>
        public TaskHandle StartBattleTask(BattleConfig info)
        {
            GameGlobals.Get().GetGuiManager().CloseBattlePanels();
            return GameGlobals.Get().TaskManager.StartCoroutine(StartBattleTaskAsync(info), 0u);
        }

        private IEnumerator StartBattleTaskAsync(BattleConfig info)
        {
            var runner = new PreBattleSequence(info);
            // Storing the runner makes RunBattle, SubmitCommand and the other checks see it as the
            // running battle while it works.
            currentBattle = runner;
            TaskManager.Instance().StartTask(runner, 0u);
            while (!runner.IsFinished)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Simulates a battle locally and then plays it. Each config becomes a Fighter on the
        /// attacker list or the enemy list, and the two schedulers and the seed go to
        /// BattleSimulator.StartPve. The simulator's actions are converted and the context is
        /// handed to RunBattle.
        /// </summary>
        public TaskHandle StartBattle(BattleContext info, int seed = 0, BattleHandler handler = null, BattleEventListener listener = null)
        {
            // These handlers are static on BattleSimulator, so every call replaces them for all
            // simulators.
            BattleSimulator.DebugHandler = LogSimulatorMessage;
            BattleSimulator.WarningHandler = LogSimulatorWarning;
            var allies = new List<Fighter>();
            var enemies = new List<Fighter>();
            var leftPosPartners = new Dictionary<int, FormationSlot>();
            var rightPosPartners = new Dictionary<int, FormationSlot>();
            foreach (BattleUnitConfig actorModelConfig in info.Actors)
            {
                var model = new Fighter(actorModelConfig.ActorId, (int)actorModelConfig.side, (int)actorModelConfig.pos, (int)actorModelConfig.pos_type, (int)actorModelConfig.role);
                if (actorModelConfig.side == BattleField.Side.Attacker)
                {
                    allies.Add(model);
                    // Only units that are not special kinds get a formation slot, keyed by
                    // ActorId. Dictionary.Add throws if two such units on one side share an id.
                    if (!model.IsSpecialKind())
                    {
                        leftPosPartners.Add(actorModelConfig.ActorId, new FormationSlot((int)actorModelConfig.pos, (int)actorModelConfig.pos_type));
                    }
                }
                else
                {
                    enemies.Add(model);
                    if (!model.IsSpecialKind())
                    {
                        rightPosPartners.Add(actorModelConfig.ActorId, new FormationSlot((int)actorModelConfig.pos, (int)actorModelConfig.pos_type));
                    }
                }
                // Immortals carry their morale in indicate, and that value becomes the fighter's
                // round count.
                if (actorModelConfig.role == Role.IMMORTAL)
                {
                    model.SetRoundCount(actorModelConfig.indicate);
                }
            }
            var leftActors = new FighterScheduler(allies, leftPosPartners, null);
            var rightActors = new FighterScheduler(enemies, rightPosPartners, null);
            // Without a custom handler, the default one stores win side, reason and result in this
            // same context, and it also fills BattleFormation from skill casts.
            if (handler == null)
            {
                handler = new BattleHandler(info);
            }
            BattleSimulator simulator = BattleSimulator.StartPve(leftActors, rightActors, seed, handler);
            // convertData is an iterator, so ConvertAction runs only as Actions is enumerated, and
            // an unsupported action type throws at that point, not here.
            info.Actions = convertData(simulator.RunBattle());
            info.IsBattleBackup = true;
            // Starts empty and receives one Position3 from BattleHandler.OnSkillCast for each
            // qualifying skill cast.
            info.BattleFormation = new List<Position3>();
            if (listener == null)
            {
                listener = new BattleEventListener();
            }
            info.Listener = listener;
            return RunBattle(info);
        }

        /// <summary>
        /// Builds the subclass that matches the action type and fills every per-target array by the
        /// same index. Action types other than the three skill kinds throw NotSupportedException.
        /// </summary>
        private BattleAction ConvertAction(SkillAction battleAction)
        {
            BattleAction result = null;
            if (battleAction.ActionType == x.Game.BattleActionType.Skill || battleAction.ActionType == x.Game.BattleActionType.AnimalSkill || battleAction.ActionType == x.Game.BattleActionType.WeaponSkill)
            {
                BattleActorData skill = null;
                if (battleAction.ActionType == x.Game.BattleActionType.Skill)
                {
                    skill = new BattleActorData();
                }
                else if (battleAction.ActionType == x.Game.BattleActionType.AnimalSkill)
                {
                    skill = new AnimalSkillEvent();
                }
                else if (battleAction.ActionType == x.Game.BattleActionType.WeaponSkill)
                {
                    skill = new WeaponRequest();
                }
                // The simulator's Order becomes sequence and its ActorId becomes sortOrder, so
                // sortOrder holds the acting fighter's id, as it does in PreviewSkill.
                skill.sequence = battleAction.Order;
                skill.sortOrder = battleAction.ActorId;
                skill.skillId = battleAction.SkillId;
                skill.targets = new int[battleAction.Targets.Count];
                skill.damage = new int[battleAction.Targets.Count];
                skill.displayDamage = new int[battleAction.Targets.Count];
                skill.parameters1 = new int[battleAction.Targets.Count][];
                skill.statesHasDamage = new BattleActorState[battleAction.Targets.Count];
                skill.state = new int[battleAction.Targets.Count];
                skill.scarletState = new bool[battleAction.Targets.Count];
                skill.scarletStateId = new int[battleAction.Targets.Count];
                skill.scarletStateRound = new int[battleAction.Targets.Count];
                skill.skillSource = battleAction.SelfBuff;
                skill.processParams1 = battleAction.Ids.ToArray();
                skill.parameterBuffs = new BuffEffect[battleAction.Targets.Count][];
                skill.processParamBuffs = new BuffEffect[battleAction.Targets.Count][];
                skill.energy = battleAction.Counter;
                skill.attackTarget = battleAction.Delay;
                for (int i = 0; i < battleAction.Targets.Count; i++)
                {
                    var t = battleAction.Targets[i];
                    skill.targets[i] = t.HandlerType;
                    skill.damage[i] = t.Y;
                    skill.displayDamage[i] = t.Shield;
                    skill.parameters1[i] = battleAction.Targets[i].Buffs.ToArray();
                    skill.statesHasDamage[i] = (BattleActorState)t.Tag;
                    skill.state[i] = t.Amount;
                    skill.parameterBuffs[i] = EffectsToValues(battleAction.Targets[i].Effects);
                    // Energy is cleared when any target effect comes from the acting fighter
                    // itself. For example, Counter 30 with actor 5 and an effect whose
                    // FighterSequenceId is 5 gives energy 0. Once energy is 0, later targets are
                    // not checked.
                    if (skill.energy > 0)
                    {
                        foreach (EffectEntry effect in battleAction.Targets[i].Effects)
                        {
                            if (effect.FighterSequenceId == battleAction.ActorId)
                            {
                                skill.energy = 0;
                                break;
                            }
                        }
                    }
                    // A target group whose GroupId equals the target's HandlerType sets the
                    // scarlet fields. Only the first such group is used.
                    var group = battleAction.TargetGroups.FirstOrDefault(g => g.GroupId == t.HandlerType);
                    if (group == null)
                    {
                        skill.scarletState[i] = false;
                    }
                    else
                    {
                        skill.scarletState[i] = true;
                        skill.scarletStateId[i] = group.FighterSequenceId;
                        skill.scarletStateRound[i] = group.Value;
                        skill.processParamBuffs[i] = EffectsToValues(group.Ends);
                    }
                }
                // One ActionResult for each simulator result, mapped field by field in order.
                skill.skillUsed = new BattleCore.ActionResult[battleAction.Results.Count];
                for (int h = 0; h < battleAction.Results.Count; h++)
                {
                    skill.skillUsed[h] = new BattleCore.ActionResult();
                    skill.skillUsed[h].skillId = battleAction.Results[h].ActorId;
                    skill.skillUsed[h].skillUseType = battleAction.Results[h].TargetId;
                    skill.skillUsed[h].skillUsed = battleAction.Results[h].Amount;
                    skill.skillUsed[h].skillUsedEnergy = battleAction.Results[h].Extra;
                    skill.skillUsed[h].skillSource = battleAction.Results[h].Count;
                    skill.skillUsed[h].isUserPlayer = battleAction.Results[h].IsFlagged;
                    skill.skillUsed[h].processBuffs = EffectsToValues(battleAction.Results[h].Effects);
                }
                result = skill;
            }
            else
            {
                throw new NotSupportedException();
            }
            return result;
        }

        /// <summary>
        /// Each effect becomes a BuffEffect, with Value as the value and FighterSequenceId as the
        /// buff id.
        /// </summary>
        private BuffEffect[] EffectsToValues(IList<EffectEntry> effects)
        {
            var values = new BuffEffect[effects.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = new BuffEffect() { value = effects[i].Value, buffId = effects[i].FighterSequenceId };
            }
            return values;
        }

        private IEnumerable<BattleAction> convertData(IEnumerable<SkillAction> actions)
        {
            foreach (SkillAction battleAction in actions)
            {
                // A null simulator action comes out as a null entry instead of being skipped, so
                // the positions of the remaining actions are kept.
                if (battleAction == null)
                {
                    yield return null;
                    continue;
                }
                yield return ConvertAction(battleAction);
            }
        }

        #endregion

        private static void OnSimulatorCreated(object simulator)
        {
        }

        private static void OnSimulatorFinalized(object simulator)
        {
        }

        /// <summary>
        /// Simulator debug output goes to DebugLog under the xBattle tag, and warnings go through
        /// LogNamedValue below.
        /// </summary>
        private static void LogSimulatorMessage(object message)
        {
            DebugLog.LogTagged("xBattle", message);
        }

        private static void LogSimulatorWarning(object message)
        {
            DebugLog.LogNamedValue("xBattle", message);
        }

        /// <summary>
        /// Plays the same prepared action over and over. The loop has no exit, so the preview ends
        /// only when the battle task itself is torn down.
        /// </summary>
        public class SkillPreviewAction : CustomBattleAction
        {
            private BattleActorData action;

            public SkillPreviewAction(BattleActorData action)
            {
                this.action = action;
            }

            public override IEnumerator ExecuteRoutine(BattleController battle)
            {
                while (true)
                {
                    // The action's routine is stepped one frame at a time until it completes.
                    IEnumerator routine = BattleController.ExecuteAction(battle, action);
                    while (routine.MoveNext())
                    {
                        yield return null;
                    }
                    // Then it waits one second of scaled time before repeating, because deltaTime
                    // follows Time.timeScale. For example, at BattleSpeed 2 the pause lasts half a
                    // second of real time.
                    float delay = 1f;
                    while (delay > 0f)
                    {
                        delay -= UnityEngine.Time.deltaTime;
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// The default observer StartBattle gives the simulator. It links the simulator to the
        /// context, copies each unit's header stats into its Fighter, and writes the outcome and
        /// manual skill casts back into the same context.
        /// </summary>
        public class BattleHandler : BattleObserver
        {
            protected BattleContext battleInfo2;
            protected BattleSimulator battle2;

            public BattleHandler(BattleContext info)
            {
                battleInfo2 = info;
            }

            /// <summary>
            /// Receives the winning side and reason from the simulator and stores both in the
            /// context along with the derived result.
            /// </summary>
            public override void OnFighterAction(int winSide, int reason)
            {
                battleInfo2.WinReason = reason;
                battleInfo2.WinSide = winSide;
                // The result the server checks: 1 a win of the player's side, 2 anything else (chosen).
                battleInfo2.Result = winSide == 1 ? 1 : 2;
            }

            /// <summary>
            /// Must run before OnReset, because it sets the simulator reference that OnReset uses.
            /// It also gives the context a way to queue a chosen position into the simulator.
            /// </summary>
            public override void OnLog(BattleSimulator battle)
            {
                battle2 = battle;
                battleInfo2.Simulator = battle;
                battleInfo2.OnPositionSelected = pos => battle.EnqueueAction(pos);
                foreach (BattleUnitConfig unit in battleInfo2.Actors)
                {
                    // Matches fighters by side, cell and cell type. An animal moved to T1 or an
                    // immortal moved to W1 by FromActor may not match, so it falls back to the
                    // front fighter or the fighter at the indicate slot. A unit still without a
                    // fighter throws InvalidOperationException.
                    Fighter fighter = battle2.FindActorByPositionAndType((int)unit.side, (int)unit.pos, (int)unit.pos_type);
                    if (fighter == null)
                    {
                        if (unit.role == Role.ANIMAL)
                        {
                            fighter = battle2.GetFrontActor((int)unit.side);
                        }
                        else if (unit.role == Role.IMMORTAL)
                        {
                            fighter = battle2.GetActorAtSlot((int)unit.side, unit.indicate);
                        }
                    }
                    if (fighter == null)
                    {
                        throw new InvalidOperationException();
                    }
                    // Every unit must carry fighterData here, which FromFighter and the hand-built
                    // lineups provide. Stats come from the header: initiative as HP, cooldown as
                    // the energy threshold and bonus as the unit id.
                    Actor2 header = unit.fighterData.GetHeader();
                    fighter.SetHp(unit.fighterData.GetHeader().GetInitiative());
                    fighter.Level = unit.fighterData.GetHeader().Level;
                    fighter.energy = unit.fighterData.GetHeader().energy;
                    fighter.SetEnergyThreshold(unit.fighterData.GetHeader().GetCooldown());
                    fighter.SetUnitId(unit.fighterData.GetHeader().GetBonus());
                    fighter.SetExtraEnergy(unit.fighterData.GetMorale());
                    DebugLog.LogFormatted(LogTag, " id : " + fighter.GetFighterIndex() + "  skillenergy: " + fighter.GetExtraEnergy() + " energy: " + fighter.energy + "  maxEnergy: " + fighter.GetEnergyThreshold(), new object[0]);
                    fighter.LoadSkillEnergyCost();
                    // The six header values are passed in this order: accuracy, critical, luck,
                    // stamina, armor and evasion. The lineups above store the weapon id in
                    // accuracy and the special skill id in stamina.
                    fighter.SetSkillState(header.GetAccuracy(), header.GetCritical(), header.GetLuck(), header.GetStamina(), header.GetArmor(), header.GetEvasion());
                    // The two 32-slot lists from the Squad, filled in the lineup builders, become
                    // the fighter's base totals and ratios.
                    fighter.SetSecBaseTotals(unit.fighterData.GetUnitIds());
                    fighter.SetSecBaseRatios(unit.fighterData.GetOrderIds());
                    fighter.SetEffectValue(unit.fighterData.GetSpeed());
                }
            }

            public override void OnTurnEnd(int turn)
            {
            }

            /// <summary>
            /// Copies the context's Auto flag into the simulator and refreshes every fighter's
            /// action type on both teams, so a change to Auto takes effect at the next reset.
            /// </summary>
            public override void OnReset()
            {
                battle2.Auto = battleInfo2.Auto;
                foreach (Fighter fighter in battle2.GetTeamAMembers())
                {
                    fighter.UpdateActionType();
                }
                foreach (Fighter fighter in battle2.GetTeamBMembers())
                {
                    fighter.UpdateActionType();
                }
            }

            /// <summary>
            /// Records a cast only for side 1, at a cell whose pos_type is POTY_JOIN, by a partner
            /// or the player. Casts on other sides, by units that are not found, or by other roles
            /// return without recording.
            /// </summary>
            public override void OnSkillCast(int round, int side, int pos)
            {
                if (side != 1)
                {
                    return;
                }
                BattleUnitConfig unit = battleInfo2.Actors.Find(u => (int)u.side == side && (int)u.pos == pos && u.pos_type == PositionType.POTY_JOIN);
                if (unit == null)
                {
                    return;
                }
                if (unit.role != Role.PARTNER && unit.role != Role.PLAYER)
                {
                    return;
                }
                // Y carries the cell and X the round. For example, a cast in round 3 from cell 5
                // adds X 3, Y 5 to BattleFormation, and the broadcast that follows carries Score
                // 5.
                var formation = new Position3();
                formation.SetYCoord(pos);
                formation.SetXCoord(round);
                battleInfo2.BattleFormation.Add(formation);
                EventBus.Broadcast(MessageKeys.BattleDoPlayerTriggerSkill, new ScoreRecord() { Score = pos });
            }
        }
    }
}
