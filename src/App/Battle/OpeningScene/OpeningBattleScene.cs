/*
 * Waits for its actor's range trigger, plays an opening cutscene, then starts a scripted
 * single-mode battle built from hard-coded units. OnEnterRange hides the player actor and stores a
 * coroutine in ie, and Tick steps that coroutine once per call until it ends, so the sequence runs
 * across frames. The coroutine builds the enemy side, the partner side and one helper unit, starts
 * the battle with an OpeningScene2 instance, and removes the watcher's own actor. Every unit
 * follows one template: plain fields, a squad header fed from those fields, and two 32-slot int
 * lists in which at most four slots are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using Actor;
using BattleCore;
using App.Localization;
using Game.BotBehavior;
using Game.Opening2;
using Game.Squads;
using Messages2;
using RoleActorSpawning;
using Side = x.Game.BattleField.Side;
using Position = x.Game.BattleField.Position;
namespace App.Battle.OpeningScene
{
	internal class OpeningBattleScene : BotBattleWatcher
	{
		/// <summary>
		/// Slot indices into the 32-entry list passed to SetUnitIds; each unit fills only these
		/// four slots and leaves the rest at zero.
		/// </summary>
		const int LifeIndex = 0;
		const int ElementIndex = 19;
		const int HitRatioIndex = 27;
		const int SpeedIndex = 28;

		/// <summary>
		/// The sequence that Tick advances; null when no sequence is running.
		/// </summary>
		IEnumerator ie;

		public OpeningBattleScene() : base() { }

		public override void Attach(ActorController ctx)
		{
			base.Attach(ctx);
		}

		/// <summary>
		/// After the base tick, one MoveNext advances the sequence by one yield; a false result
		/// means it has finished, so ie is cleared and later ticks skip it.
		/// </summary>
		public override void Tick()
		{
			base.Tick();
			if (ie != null && !ie.MoveNext())
			{
				ie = null;
			}
		}

		protected override void OnEnterRange()
		{
			// Does nothing while a battle is already running, so entering the range during a
			// battle cannot start a second one.
			if (BattleManager.Instance().CurrentBattle() != null)
			{
				return;
			}
			// Hides the player and blanks its name before the cutscene; assigning ie runs none of
			// the iterator body, which starts on the next Tick, and it replaces any sequence still
			// pending.
			GameGlobals.Instance().GetSingleMode().PlayerActor.SetVisible(false);
			GameGlobals.Instance().GetSingleMode().PlayerActor.GetActorInfo().Name = "";
			ie = _MouseUp();
		}


		/// <summary>
		/// Yields null on each step until the Opening02 cutscene reports finished, then builds and
		/// starts the battle within a single step.
		/// </summary>
		IEnumerator _MouseUp()
		{
			var ltr = GameGlobals.Instance().GetCutsceneManager().PlayCutscene("Opening02");
			while (!ltr.IsFinished)
			{
				yield return null;
			}

			BattleContext battleField = new BattleContext();
			battleField.BattleType = BattleType.SingleMode;
			// Enemies go in before partners, each list already sorted by speed, and the helper is
			// appended last.
			battleField.Units.AddRange(CreateEnemyUnits());
			battleField.Units.AddRange(CreatePartnerUnits());
			// The helper is stored in Animal1 as well as added to Units.
			battleField.Animal1 = CreateHelperUnit();
			battleField.Units.Add(battleField.Animal1);
			// Uses the battlefield nearest this watcher's actor and stops the main player before
			// StartBattle is called.
			battleField.Scene = GameGlobals.Instance().GetGameFlow().FindNearestBattleField(this.Actor.GetTransform().position);
			GameGlobals.Instance().GetActorManager().MainPlayer.StopMove();
			GameGlobals.Instance().GetBattleManager().StartBattle(battleField, 0, new RoleActorSpawnAction(battleField), new OpeningScene2());
			// The watcher's actor is removed only after the battle has been started; the next
			// MoveNext on this iterator then returns false.
			GameGlobals.Instance().GetActorManager().RemoveActor(this.Actor);
		}

		/// <summary>
		/// Builds the attacker-side helper with Id 9999, apart from partner Ids 1001 to 1005 and
		/// enemy Ids 1 to 4, so FindUnitById matches each unit once. Energy starts at 0 against a
		/// MaxEnergy of 2. Hp, MaxHp and Position are not assigned here, so the header and life
		/// slot get whatever BattleUnitConfig holds by default.
		/// </summary>
		public BattleUnitConfig CreateHelperUnit()
		{
			BattleUnitConfig unit = new BattleUnitConfig();

			unit.Role = Actor2.Role.ANIMAL;
			unit.Side = Side.Attacker;
			unit.MaxEnergy = 2;
			unit.Energy = 0;
			unit.Id = 9999;
			unit.templateId = 120002;
			unit.SkillId = 19005;
			// The header setters take the unit's own values: SetSlot gets Id, SetInitiative gets
			// Hp, SetDefense gets MaxHp, SetCooldown gets MaxEnergy and SetStamina gets SkillId,
			// and every unit below repeats this pattern.
			unit.Squad = new Squad();
			unit.Squad.SetHeader(new Actor2());
			unit.Squad.GetHeader().SetFaction(unit.Role);
			unit.Squad.GetHeader().SetSlot(unit.Id);
			unit.Squad.GetHeader().SetInitiative(unit.Hp);
			unit.Squad.GetHeader().SetDefense(unit.MaxHp);

			unit.Squad.GetHeader().Level = 1;
			unit.Squad.GetHeader().energy = 0;
			unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
			unit.Squad.GetHeader().SetAccuracy(15181);
			unit.Squad.GetHeader().SetCritical(1);

			unit.Squad.GetHeader().SetStamina(unit.SkillId);
			unit.Squad.GetHeader().SetArmor(1);

			// The list starts as 32 zeros. The hit ratio base is scaled by a float between 0.9 and
			// 1.1 and truncated, so 68000 gives roughly 61200 to 74800. The helper's speed of 0
			// affects no ordering, because the helper is in neither sorted list.
			List<int> gem = new List<int>(new int[32]);
			gem[LifeIndex] = unit.MaxHp;
			gem[HitRatioIndex] = (int)(68000 * Random.Range(0.9f, 1.1f));
			gem[ElementIndex] = 10000;	
			gem[SpeedIndex] = 0;		
			unit.Squad.SetUnitIds(gem);

			// The list passed to SetOrderIds stays all zeros for every unit.
			List<int> skl = new List<int>(new int[32]);
			unit.Squad.SetOrderIds(skl);

			return unit;
		}

		/// <summary>
		/// Builds the five attacker partners, each with a fixed Id, board position, model and
		/// localized name, then sorts them by the speed slot, highest first.
		/// </summary>
		public List<BattleUnitConfig> CreatePartnerUnits()
		{
			// Display names come from localization keys on the current user data.
			TextLocalizer languageT = GameGlobals.Instance().GetCurrentUserData();
			
			List<BattleUnitConfig> list = new List<BattleUnitConfig>();

			{
				BattleUnitConfig unit = new BattleUnitConfig();
				// The chained assignment starts Hp at MaxHp; the header calls below read both
				// values, so they must be set before the Squad block.
				unit.MaxHp = unit.Hp = 20000;
				unit.MaxEnergy = 3000;
				unit.Id = 1001;
				// SetAccuracy below receives this same number.
				unit.SpecialSkillId = 15175;
				unit.CharacterKey = "shawujing";
				unit.SkillId = 15018;
				unit.ModelName = "dx1_ss_shawuming";
				unit.DisplayName = languageT.Localize("Opening-NPC1");
				unit.Role = Actor2.Role.PARTNER;
				unit.Side = Side.Attacker;
				unit.Position = Position.M1;

				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = 0;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15175);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(100001);

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				// The base of 5900 times the random factor gives roughly 5310 to 6490.
				gem[HitRatioIndex] = (int)(5900 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;
				gem[SpeedIndex] = 1;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				list.Add(unit);
			}

			{
				BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 8000;
				unit.MaxEnergy = 3000;
				unit.Id = 1002;
				unit.SkillId = 15003;
				unit.ModelName = "txf_ds_longnv01";
				unit.CharacterKey = "bailong";
				unit.DisplayName = languageT.Localize("Opening-NPC3");
				unit.Role = Actor2.Role.PARTNER;
				unit.Side = Side.Attacker;
				unit.Position = Position.L2;
			
				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = 0;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				// Unit 1002 sets no SpecialSkillId, so its header gets its own fixed number here;
				// unit 1004 does the same below.
				unit.Squad.GetHeader().SetAccuracy(15104);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(100001);

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(7000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 6;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				list.Add(unit);
			}

			{
				BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 55000;
				unit.MaxEnergy = 600;
				// Starts with 400 of 600 energy, and the header's energy is copied from this value
				// rather than set to 0.
				unit.Energy = 400;
				unit.Id = 1003;
				unit.SkillId = 15005;
				// The skill its header names (SetAccuracy below) and the guide has the player tap.
				unit.SpecialSkillId = 15090;
				unit.CharacterKey = "sunwukong";
				unit.ModelName = "rx2_cb_liuermihou";
				unit.DisplayName = languageT.Localize("Opening-NPC2");
				unit.Role = Actor2.Role.PLAYER;
				unit.Side = Side.Attacker;
				unit.Position = Position.M2R;
			
				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = unit.Energy;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15090);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(100001);

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(15000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;			
				gem[SpeedIndex] = 4;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				list.Add(unit);
			}

			{
				BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 40000;
				unit.MaxEnergy = 3000;
				unit.Id = 1004;
				unit.SkillId = 15041;
				unit.ModelName = "rx3_sc_yaohou";
				unit.CharacterKey = "yaohou";
				unit.DisplayName = languageT.Localize("Opening-NPC4");
				unit.Role = Actor2.Role.PARTNER;
				unit.Side = Side.Attacker;
				unit.Position = Position.L3;
			
				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = 0;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15176);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(100001);

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(5000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 3;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				list.Add(unit);
			}

			{
				BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 40000;
				unit.MaxEnergy = 800;
				// Starts at 600 of 800 energy, and SetAccuracy below reads SpecialSkillId directly
				// instead of a literal.
				unit.Energy = 600;
				unit.Id = 1005;
				unit.SkillId = 15001;
				unit.CharacterKey = "heshang";
				unit.SpecialSkillId = 15087;
				unit.ModelName = "rx2_cb_heshang";
				unit.DisplayName = languageT.Localize("Opening-NPC5");
				unit.Role = Actor2.Role.PARTNER;
				unit.Side = Side.Attacker;
				unit.Position = Position.R3;
			
				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = unit.Energy;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(unit.SpecialSkillId);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(100001);

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(3000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 8;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				list.Add(unit);
			}

			// With speeds 1, 6, 4, 3 and 8, the sorted order is 1005, 1002, 1003, 1004, 1001.
			list.Sort(Opening_PlaySortBySpeed);

			return list;
		}

		/// <summary>
		/// Builds the four defenders: two share a model and name key at L1 and R1, one stands at M1
		/// and the one with the most HP at M3. It then sorts them by speed, highest first.
		/// </summary>
		public List<BattleUnitConfig> CreateEnemyUnits()
	{
		TextLocalizer languageT = GameGlobals.Instance().GetCurrentUserData();
			
		List<BattleUnitConfig> battleFightDataList = new List<BattleUnitConfig>();
			
      {
        BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 30000;
				unit.MaxEnergy = 3000;
				// Units 1 and 3 set no SkillId, and SetStamina is given 0 for them.
				unit.Id = 1;
				unit.ModelName = "hy1_w_yuanhou";
				unit.DisplayName = languageT.Localize("Opening-Enemy1");
				unit.Role = Actor2.Role.MONSTER;
				unit.Position = Position.L1;
				unit.Side = Side.Defender;

				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = 0;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15088);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(0);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(110001);	

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(3500 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 2;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				battleFightDataList.Add(unit);

			}

      {
        BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 40000;
				// Unit 2 has a MaxEnergy of 400 but starts with no energy assigned, and its header
				// energy is set to 0.
				unit.MaxEnergy = 400;
				unit.Id = 2;
				unit.ModelName = "hy1_w_yuanjing";
				unit.DisplayName = languageT.Localize("Opening-Enemy2");
				unit.Role = Actor2.Role.MONSTER;
				unit.Position = Position.M1;
				unit.Side = Side.Defender;
				unit.SkillId = 15002;

				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = 0;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15089);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(110001);	

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(5000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 7;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				battleFightDataList.Add(unit);
			}

      {
        BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 30000;
				unit.MaxEnergy = 3000;
				unit.Energy = 0;
				unit.Id = 3;
				unit.ModelName = "hy1_w_yuanhou";
				unit.DisplayName = languageT.Localize("Opening-Enemy1");
				unit.Role = Actor2.Role.MONSTER;
				unit.Position = Position.R1;
				unit.Side = Side.Defender;

				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = unit.Energy;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(15088);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(0);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(110001);	

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(3500 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 2;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				battleFightDataList.Add(unit);
			}

      {
        BattleUnitConfig unit = new BattleUnitConfig();
				unit.MaxHp = unit.Hp = 60000;
				// Unit 4 begins at 2200 of 2400 energy, with the header mirroring it and
				// SetAccuracy receiving its SpecialSkillId.
				unit.Energy = 2200;
				unit.MaxEnergy = 2400;
				unit.Id = 4;
				unit.SpecialSkillId = 15174;
				unit.SkillId = 15004;
				unit.ModelName = "hy1_w_xionghun";
				unit.DisplayName = languageT.Localize("Opening-Enemy");
				unit.Role = Actor2.Role.MONSTER;
				unit.Position = Position.M3;
				unit.Side = Side.Defender;

				unit.Squad = new Squad();
				unit.Squad.SetHeader(new Actor2());
				unit.Squad.GetHeader().SetFaction(unit.Role);
				unit.Squad.GetHeader().SetSlot(unit.Id);
				unit.Squad.GetHeader().SetInitiative(unit.Hp);
				unit.Squad.GetHeader().SetDefense(unit.MaxHp);

				unit.Squad.GetHeader().Level = 1;
				unit.Squad.GetHeader().energy = unit.Energy;
				unit.Squad.GetHeader().SetCooldown(unit.MaxEnergy);
				unit.Squad.GetHeader().SetAccuracy(unit.SpecialSkillId);
				unit.Squad.GetHeader().SetCritical(1);

				unit.Squad.GetHeader().SetStamina(unit.SkillId);
				unit.Squad.GetHeader().SetArmor(1);

				unit.Squad.GetHeader().SetBonus(110001);	

				List<int> gem = new List<int>(new int[32]);
				gem[LifeIndex] = unit.MaxHp;
				gem[HitRatioIndex] = (int)(2000 * Random.Range(0.9f, 1.1f));
				gem[ElementIndex] = 10000;	
				gem[SpeedIndex] = 5;
				unit.Squad.SetUnitIds(gem);

				List<int> skl = new List<int>(new int[32]);
				unit.Squad.SetOrderIds(skl);

				battleFightDataList.Add(unit);
			}

			// Speeds 2, 7, 2 and 5 sort to unit 2, then unit 4, then units 1 and 3, whose relative
			// order is not fixed because List.Sort is not stable.
			battleFightDataList.Sort(Opening_PlaySortBySpeed);
			return battleFightDataList;
	}


	/// <summary>
	/// Subtracts a's speed slot from b's, so a negative result puts a first and higher speeds come
	/// earlier: with a at 8 and b at 6 the result is -2 and a leads.
	/// </summary>
	private int Opening_PlaySortBySpeed (BattleUnitConfig a, BattleUnitConfig b)
	{
		return b.Squad.GetUnitIds()[SpeedIndex] - a.Squad.GetUnitIds()[SpeedIndex];
	}
	}
}
