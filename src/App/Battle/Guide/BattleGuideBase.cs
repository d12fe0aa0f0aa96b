/*
 * Turns each battle event hook into a call on an optional delegate that a derived guide assigns,
 * so a subclass can react to rounds, turns, damage, HP and energy without overriding the hooks.
 * OnBattleSetup has to run first: it stores the context that the cell helpers and FindUnitById
 * read, and it builds two lookups keyed by actor id from the round panel's skill list. The
 * remaining helpers spawn guide arrows or a red loop marker and return the GameObject to the
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;
using x.NGUI.MonoBehavior;
using Actor;
using BattleCore;
using Gui;
using App.Assets;
using App.Battle.Listeners;
using App.Items2;
using BattleUi;
using BattleViews;
using UiFactories;
using Widgets;
using Side = x.Game.BattleField.Side;
using Position = x.Game.BattleField.Position;
namespace App.Battle.Guide
{

	internal class BattleGuideBase : BattleEventListener
	{
		/// <summary>
		/// Null until OnBattleSetup runs, and CreateGuideArrowAtCell, CreateRedLoopAtCell and
		/// FindUnitById all dereference it.
		/// </summary>
		protected BattleContext BattleSetup;
		/// <summary>
		/// Each delegate stays null unless a subclass sets it, and the matching hook then does
		/// nothing.
		/// </summary>
		protected System.Action<BattleUnitConfig, int> UnitTurnStarted;
		protected System.Action<BattleUnitConfig, int, int> UnitDamaged;
		protected System.Action<BattleUnitConfig, int, int> UnitHpChanged;
		protected System.Action<int> EnergyChanged;
		protected System.Action RoundStarted;

		protected Dictionary<int, BattleActorView> SkillViewModelsById = new Dictionary<int, BattleActorView>();
		protected Dictionary<int, GuiElement> SkillItemsById = new Dictionary<int, GuiElement>();

		public override void OnBattleSetup(BattleContext _fightInfo)
		{
			BattleSetup = _fightInfo;
			
			RefreshSkillItems();
		}

		/// <summary>
		/// Walks every child of the panel's Skills list, reads its BattleActorView from DataContext
		/// and files both under the actor's Id; when an Id repeats, the last child wins.
		/// </summary>
		void RefreshSkillItems()
		{
			SkillItemsById.Clear();
			SkillViewModelsById.Clear();
			var skillDetail = GameGlobals.Instance().GetGuiManager().GetPopup<BattleRoundPanel>();
			
			ItemsControl child1 = skillDetail.FindChildElement("Skills") as ItemsControl;
			foreach (object obj in child1.GetChildren())
			{
				GuiElement itemComponent = obj as GuiElement;
				BattleActorView skill_1Node = (itemComponent.DataContext) as BattleActorView;

				SkillViewModelsById[skill_1Node.Actor.Id] = skill_1Node;
				SkillItemsById[skill_1Node.Actor.Id] = itemComponent;
			}
		}

		public override void OnRoundStart()
		{
			if (RoundStarted != null)
			{
				RoundStarted();
			}
		}

		public override void OnUnitTurnStarted(BattleUnitConfig _actor, int turn)
		{
			if (UnitTurnStarted != null)
			{
				UnitTurnStarted(_actor,turn);
			}
		}

		public override void OnEnergyChanged(int id)
		{
			if (EnergyChanged != null)
			{
				EnergyChanged(id);
			}
		}

		public override void OnUnitDamaged(BattleUnitConfig b, int hp, int cure)
		{
			if (UnitDamaged != null)
			{
				UnitDamaged(b, hp, cure);
			}
		}

		public override void OnUnitHpChanged(BattleUnitConfig b, int hp, int cure)
		{
			// Rebuilds the lookups before forwarding, so a handler reacting to an attacker's death
			// sees the refreshed skill list; the test reads the unit's own Hp, not the hp
			// argument.
			if (b.Side == Side.Attacker && b.Hp <= 0)
			{
				RefreshSkillItems();
			}

			if (UnitHpChanged != null)
			{
				UnitHpChanged(b, hp, cure);
			}
		}

		/// <summary>
		/// Unlike the other arrow helpers, this one passes false to the factory and then pins the
		/// arrow image with the given orientation.
		/// </summary>
		protected GameObject CreateGuideArrowAtPosition(string sprite, int screenx, int screeny,int arrowOri)
		{
			GameObject obj = WidgetFactory.CreateGuideArrow(sprite, screenx, screeny, false);
			GuideArrow pointer = obj.GetComponent<GuideArrow>();
			pointer.SetImageTargetPos(screenx, screeny, arrowOri);
			pointer.m_autoHide = false;
			return obj;
		}

		/// <summary>
		/// Creates the arrow at 0,0 through CreateGuideArrowAtScreen, which already turns auto-hide
		/// off, then hands it the actor to follow.
		/// </summary>
		protected GameObject CreateGuideArrowForActor(string sprite, ActorController target)
		{
			GameObject obj = CreateGuideArrowAtScreen(sprite, 0, 0);
			GuideArrow pointer = obj.GetComponent<GuideArrow>();
			pointer.SetTargetActor(target);
			return obj;
		}

		protected GameObject CreateGuideArrowAtScreen(string sprite, int worldx, int worldy)
		{
			GameObject obj = WidgetFactory.CreateGuideArrow(sprite, worldx, worldy, true);
			GuideArrow pointer = obj.GetComponent<GuideArrow>();
			pointer.m_autoHide = false;
			return obj;
		}

		/// <summary>
		/// The converted point is truncated to int, so a UI x of 312.8 becomes 312.
		/// </summary>
		protected GameObject CreateGuideArrowAtWorldPoint(string _sprite, Vector3 wpos)
		{
			wpos = GuiManager.WorldToUi(wpos);
			GameObject obj = WidgetFactory.CreateGuideArrow(_sprite, (int)wpos.x, (int)wpos.y, true);
			GuideArrow pointer = obj.GetComponent<GuideArrow>();
			pointer.m_autoHide = false;
			return obj;
		}

		protected GameObject CreateGuideArrowAtCell(string sprite, Side side, Position pos)
		{
			Vector3 targetPos;Quaternion rot;
			
			targetPos = BattleSetup.Scene.GetCellPosition(side,pos,out rot);
			targetPos = GuiManager.WorldToUi(targetPos);

			// Places the arrow 20 units left of the converted cell point: a UI x of 300.6
			// truncates to 300 and lands at 280.
			GameObject obj = WidgetFactory.CreateGuideArrow(sprite, (int)targetPos.x-20, (int)targetPos.y, true);
			GuideArrow pointer = obj.GetComponent<GuideArrow>();
			pointer.m_autoHide = false;
			return obj;
		}

		protected GameObject CreateRedLoopAtCell(Side side, Position pos)
		{
			Vector3 targetPos;Quaternion rot;
			// The loop stays at the world position with no UI conversion, and the cell rotation
			// returned in rot is replaced by identity.
			targetPos = BattleSetup.Scene.GetCellPosition(side,pos,out rot);

			GameObject instance = ResourceManager.GetInstance().Load<GameObject>("Comm/Arrows_RedLoop");
			return GameObject.Instantiate(instance, targetPos, Quaternion.identity) as GameObject;
		}

		protected BattleUnitConfig FindUnitById(int id)
		{
			// Returns the first unit with that Id, or null when none matches.
			return BattleSetup.Units.Find(bl => bl.Id == id);
		}
	}


}
