/*
 * Moves the target along a direction at a speed that accelerates and is clamped per axis. Each
 * call adds acceleration to velocity and then adds direction times velocity times deltaTime to the
 * offset. The target is then placed relative to the anchor or at the offset itself.
 */
using App.Ui.Base;
using Effects.Context;
using UnityEngine;
using x.Game;
using Gui;

namespace Effects.Offset
{
	public class OffsetEffect : PartnerEventHandlerBase
	{
		private Vector2 velocity;
		private Vector2 acceleration;
		private Vector2 maxVelocity;
		private Vector2 direction;
		private Vector3 offset;

		public OffsetEffect(Vector2 p0, Vector2 v, Vector2 a0, Vector2 a)
		{
			this.direction = p0;
			this.velocity = v;
			this.acceleration = a0;
			this.maxVelocity = a;
		}

		private void UpdateVelocity()
		{
			this.velocity += this.acceleration * Time.deltaTime;
			// Example: velocity y 50, acceleration y -100, limit 60 and deltaTime 0.1 give 40.
			// With direction y 1, the offset then grows by 4.
			this.velocity.x = Mathf.Clamp(this.velocity.x, -this.maxVelocity.x, this.maxVelocity.x);
			this.velocity.y = Mathf.Clamp(this.velocity.y, -this.maxVelocity.y, this.maxVelocity.y);
		}

		public override void OnPartnerRefresh(EffectContext ctx)
		{
			// When active, the offset starts at zero relative to the anchor. Otherwise it starts
			// from the target's current local position.
			if (ctx.settings.IsActive)
			{
				this.offset = Vector3.zero;
			}
			else
			{
				this.offset = ctx.target.transform.localPosition;
			}
		}

		public override void OnPartnerSelected(EffectContext ctx)
		{
			if (ctx.target == null)
			{
				return;
			}
			this.UpdateVelocity();
			Vector3 b = new Vector3(this.direction.x * this.velocity.x, this.direction.y * this.velocity.y);
			this.offset += b * Time.deltaTime;
			if (ctx.settings.IsActive)
			{
				// Anchors outside the GUI layer are converted from world to UI space. GUI-layer
				// anchors use their position directly.
				if (ctx.anchor.layer != Layers.GUI)
				{
					ctx.target.transform.localPosition = GuiManager.WorldToUi(ctx.anchor.transform.position) + this.offset;
				}
				else
				{
					ctx.target.transform.localPosition = ctx.anchor.transform.position + this.offset;
				}
			}
			else
			{
				ctx.target.transform.localPosition = this.offset;
			}
		}
	}
}
