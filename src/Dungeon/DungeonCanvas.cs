/*
 * Builds a dungeon map page on each arrange pass from the DungeonStagePanel in its DataContext.
 * Stage nodes are moved onto a grid with cells 156 by 47, dotted paths join consecutive stages,
 * and background icons are added. Paths and icons are created only while no child with that name
 * exists, so repeated arranges do not duplicate them. When the UI manager's flag is set, a quest
 * arrow is placed over the current quest stage and bobbed up and down by a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DungeonStages;
using Annotations;
using App;
using App.Scenes;
using Canvases;
using ItemWrappers;
using UiFactories;
using Widgets;
using App.Layout;
using TaskRuntime;

namespace Dungeon
{
	[RegisteredName("DungeonCanvas")]
	internal class DungeonCanvas : CanvasPanel
	{
		/// <summary>
		/// Read from DataContext at each arrange; the placing and drawing methods all depend on it.
		/// </summary>
		private DungeonStagePanel m_StagePanel;
		private UISprite m_MagicArrow;
		/// <summary>
		/// Base height of the arrow's bob, 30 above the arrow's starting position.
		/// </summary>
		private float m_MagicArrowPosY = 0f;
		/// <summary>
		/// Time within the current one-second bob cycle.
		/// </summary>
		private float m_MagicArrowTimeLen = 0f;
		private TaskHandle m_AnimationTask;
		public static void Dummy()
		{
		}
		static DungeonCanvas()
		{
			global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(DungeonCanvas), new global::App.Bindings.Sources.PropertyMetadata("DungeonCanvas"));
		}
		public override void ArrangeOverride(ArrangeRect rect)
		{
			base.ArrangeOverride(rect);
			this.m_StagePanel = (DungeonStagePanel)this.GetValue(GuiElement.DataContextProperty);
			this.PlaceStages();
			List<ItemRef<SceneEntry>> needs = this.m_StagePanel.GetPageStages();
			Transform transform = base.GameObject.transform.Find("StartArrow");
			if (transform != null)
			{
				// Mirrors the start arrow horizontally; the scale is set rather than multiplied,
				// so it stays the same across arranges.
				transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			if (base.GameObject.transform.Find("img") == null)
			{
				this.DrawPaths(needs, base.GameObject.transform.gameObject);
			}
			if (base.GameObject.transform.Find("bgIcon") == null)
			{
				this.DrawBackgroundIcons(needs, base.GameObject.transform.gameObject);
			}
		}
		private void PlaceStages()
		{
			string modeName = this.m_StagePanel.GetModeName();
			List<ItemRef<SceneEntry>> stages = this.m_StagePanel.GetPageStages();
			for (int i = 0; i < stages.Count; i++)
			{
				ItemRef<SceneEntry> stage = stages[i];
				int questId = (int)GameGlobals.GetInstance().GetUiManager().GetValue("dungeon:questid");
				// Stage nodes are found by mode name plus a one-based index, so mode A needs
				// children A1, A2 and so on, one for each stage.
				string nodeName = modeName + (i + 1);
				Transform node = base.GameObject.transform.Find(nodeName);
				Vector3 position = this.GetStagePosition(stage.Value.x, stage.Value.y);
				node.localPosition = position;
				bool showArrow = false;
				// If ShowArrow is unset, no arrow is shown.
				object value = GameGlobals.GetInstance().GetUiManager().GetValue("dungeon:ShowArrow");
				if (value != null)
				{
					showArrow = (bool)value;
				}
				if (stage.ID == questId)
				{
					if (showArrow)
					{
						this.ShowQuestArrow(stage, base.GameObject.transform);
					}
				}
			}
		}
		private void ShowQuestArrow(ItemRef<SceneEntry> data, Transform parent)
		{
			// Only one arrow is ever created; later calls do nothing, and so do calls when a
			// QuestArrow child already exists.
			if (this.m_MagicArrow != null)
			{
				return;
			}
			Vector3 position = this.GetArrowPosition(data.Value.x, data.Value.y, data.Value.y);
			Transform existing = parent.Find("QuestArrow");
			if (existing == null)
			{
				this.m_MagicArrow = WidgetFactory.CreateSprite("QuestArrow", "Common", "renwuzhiyinjiantou", parent.gameObject, false, 0);
				// On the first row the arrow is flipped vertically, and GetArrowPosition gives it
				// a fixed height.
				if (data.Value.y <= 1)
				{
					this.m_MagicArrow.transform.localScale = new Vector3(1f, -1f, 1f);
				}
				this.m_MagicArrow.transform.localPosition = new Vector3(position.x, position.y, position.z);
				this.m_MagicArrowPosY = position.y + 30f;
				this.m_MagicArrow.depth = 450;
				this.m_AnimationTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.AnimateQuestArrow(), 0u);
			}
		}
		private IEnumerator AnimateQuestArrow()
		{
			while (this.m_MagicArrow != null)
			{
				this.m_MagicArrowTimeLen += Time.deltaTime;
				if (this.m_MagicArrowTimeLen >= 1f)
				{
					this.m_MagicArrowTimeLen = 0f;
				}
				Vector3 arrowPosition = this.m_MagicArrow.transform.localPosition;
				this.m_MagicArrow.transform.localPosition = new Vector3(arrowPosition.x, this.GetArrowY(this.m_MagicArrowTimeLen), arrowPosition.z);
				yield return null;
			}
		}
		/// <summary>
		/// Triangle wave over a one-second cycle: it rises from the base to 9 above it at 0.5, then
		/// falls back. Times 0.25 and 0.75 both give base plus 4.5.
		/// </summary>
		private float GetArrowY(float time)
		{
			if (time <= 0.5f)
			{
				return this.m_MagicArrowPosY + 18f * time;
			}
			return this.m_MagicArrowPosY - 18f * (time - 1f);
		}
		/// <summary>
		/// Uses the same column spacing as GetStagePosition, but 53 further right and 30 lower. A
		/// level of 1 or less, which the caller passes as the row, uses a fixed y of 230. Example:
		/// column 2, row 3 gives (249, -124).
		/// </summary>
		private Vector3 GetArrowPosition(int column, int row, int level)
		{
			int x = 93 + 156 * (column - 1);
			int y = 47 * (row - 1) + 30;
			if (level <= 1)
			{
				y = 230;
			}
			return new Vector3(x, -y, 0f);
		}
		private void DrawBackgroundIcons(List<ItemRef<SceneEntry>> needs, GameObject parent)
		{
			for (int i = 0; i < needs.Count; i++)
			{
				ItemRef<SceneEntry> stage = needs[i];
				// Stages without a bgIcon get no icon.
				if (!string.IsNullOrEmpty(stage.Value.bgIcon))
				{
					UISprite statusUI = WidgetFactory.CreateSprite("bgIcon", "Dungeon", stage.Value.bgIcon, parent, false, 0);
					statusUI.transform.localPosition = this.GetStagePosition(stage.Value.x, stage.Value.y);
				}
			}
		}
		/// <summary>
		/// Joins each stage to the next with dots, starting from an anchor offset (65, -88) from
		/// the stage position. There is one dot per 18 units of distance plus one, and the step is
		/// an integer, so the last dot stops short of the next anchor, where the next segment
		/// begins. Example: anchors 156 apart horizontally give 9 dots 17 apart. Fewer than two
		/// stages draw nothing.
		/// </summary>
		private void DrawPaths(List<ItemRef<SceneEntry>> needs, GameObject parent)
		{
			for (int i = 0; i < needs.Count - 1; i++)
			{
				ItemRef<SceneEntry> stage = needs[i];
				ItemRef<SceneEntry> nextStage = needs[i + 1];
				Vector3 vector = this.GetStagePosition(stage.Value.x, stage.Value.y) + new Vector3(65f, -88f, 0f);
				Vector3 vector2 = this.GetStagePosition(nextStage.Value.x, nextStage.Value.y) + new Vector3(65f, -88f, 0f);
				float magnitude = (vector2 - vector).magnitude;
				int num = 0;
				int num2 = 0;
				int num3 = (int)magnitude / 18 + 1;
				if (vector.x != vector2.x)
				{
					num = (int)(vector2.x - vector.x) / num3;
				}
				if (vector.y != vector2.y)
				{
					num2 = (int)(vector2.y - vector.y) / num3;
				}
				for (int j = 0; j < num3; j++)
				{
					Vector3 vector3 = new Vector3(vector.x + (j * num), vector.y + (j * num2), 0f);
					UISprite statusUI = WidgetFactory.CreateSprite("img", "Dungeon", "yindaoxiandian", parent, false, 0);
					statusUI.depth = 250;
					statusUI.transform.localPosition = vector3;
				}
			}
		}
		/// <summary>
		/// Converts a one-based grid cell to a local position: columns are 156 apart starting at x
		/// 40, and rows are 47 apart going down. Example: column 3, row 2 gives (352, -47).
		/// </summary>
		private Vector3 GetStagePosition(int column, int row)
		{
			int x = 40 + 156 * (column - 1);
			int y = 47 * (row - 1);
			return new Vector3(x, -y, 0f);
		}
	}
}
