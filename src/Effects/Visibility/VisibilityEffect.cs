/*
 * Ties a UI element to an actor. Refresh caches the target's renderers and widgets and runs one
 * update at once. Each update enables or disables them to match the actor's visibility, and pins
 * the target to a named socket converted to UI space plus the settings position. It also applies
 * the settings level to widget depths.
 */
using System.Collections.Generic;
using Actor;
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using x.Game.MonoBehavior;
using Gui;

namespace Effects.Visibility
{
	internal class VisibilityEffect : PartnerEventHandlerBase
	{
		private string boneName;

		private ActorController m_common;

		private Renderer[] renderers;

		private UIWidget[] widgets;

		public VisibilityEffect(ActorController com, string bone)
		{
			this.m_common = com;
			this.boneName = bone;
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			this.renderers = ctx.target.GetComponentsInChildren<Renderer>();
			this.widgets = ctx.target.GetComponentsInChildren<UIWidget>();
			this.OnPartnerSelected(ctx);
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			// Without an actor or its root object, opacity is set to 0 and nothing else is
			// touched.
			if (this.m_common == null || this.m_common.GetRootObject() == null)
			{
				ctx.opacity = 0f;
				return;
			}
			bool flag = this.m_common.IsVisible();
			Renderer[] array = this.renderers;
			foreach (Renderer renderer in array)
			{
				renderer.enabled = flag;
			}
			// Widgets are fetched again on each call, so ones added after refresh are covered as
			// well; renderers use the cached list.
			this.widgets = ctx.target.GetComponentsInChildren<UIWidget>();
			UIWidget[] array2 = this.widgets;
			UIWidget[] array3 = array2;
			foreach (UIWidget uiwidget in array3)
			{
				uiwidget.enabled = flag;
			}
			GameObject gameObject = this.m_common.FindSocket(this.boneName);
			if (gameObject == null)
			{
				return;
			}
			Vector3 position = gameObject.transform.position;
			position = GuiManager.WorldToUi(position);
			position += ctx.settings.Position;
			// A negative z moves the target far to the left instead of placing it at that point.
			if (position.z < 0f)
			{
				position.x = -10000f;
			}
			ctx.target.transform.localPosition = position;
			int depth = ctx.settings.Level;
			// A level of 0 leaves all depths untouched.
			if (depth == 0)
			{
				return;
			}
			if (ctx.settings.Anchor != null)
			{
				ctx.settings.Anchor.Depth = ctx.settings.Level;
			}
			else
			{
				UIDepthRecord componentInChildren = ctx.settings.Root.GetComponentInChildren<UIDepthRecord>();
				if (componentInChildren != null)
				{
					// Recorded base depths are offset by the level: base 5 with level 2000 gives
					// 2005. Without a record, every widget gets the level itself.
					foreach (KeyValuePair<UIWidget, int> current in componentInChildren.m_depths)
					{
						current.Key.depth = current.Value + ctx.settings.Level;
					}
				}
				else
				{
					array3 = ctx.settings.Root.GetComponentsInChildren<UIWidget>();
					UIWidget[] array4 = array3;
					foreach (UIWidget uiwidget2 in array4)
					{
						uiwidget2.depth = ctx.settings.Level;
					}
				}
			}
		}
	}
}
