/*
 * Coroutine body for LoadPreviewModel, run as a two-state enumerator. The first MoveNext creates
 * the preview actor or swaps its model to the selected hero, turns it around and hooks the rescale
 * handler. It then hands the actor to the render view, lowers it by 3 along y, publishes its root
 * to PlayerModel and yields once. The next MoveNext ends the run. Reset throws.
 */
using Players;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game.MonoBehavior;

namespace App.Partners3
{
	internal partial class PartnerPanel
	{
		private sealed class PreviewModelEnumerator : IEnumerator<object>, IEnumerator, IDisposable
		{
			private object current;
			/// <summary>
			/// 0 is not started, 1 is yielded once, and -1 is finished or mid-step; any other value
			/// ends at once.
			/// </summary>
			private int state;
			public PartnerPanel owner;
			public Vector3 originalPosition;

			bool IEnumerator.MoveNext()
			{
				switch (state)
				{
				case 0:
					state = -1;
					if (owner.previewActor == null)
					{
						// The first run creates the actor with a fixed id from the hero
						// description; later runs keep that actor and only change its model.
						owner.previewActor = PlayerManager.GetInstance().CreatePreviewNpc(-99999, GameGlobals.GetInstance().GetDataManager().Partner().GetItem(owner.SelectedPartnerId).Value.GetDescription());
					}
					else
					{
						owner.previewActor.ChangeModel(GameGlobals.GetInstance().GetDataManager().Partner().GetItem(owner.SelectedPartnerId).Value.GetDescription(), ActorConfigInitInfo.CreatePreviewActor());
					}
					owner.previewActor.ClearWeapons();
					owner.previewActor.SetRotation(Quaternion.Euler(0f, 180f, 0f));
					// Any earlier subscription is removed first, so the handler runs once
					// per model change when the same actor is reused.
					owner.previewActor.ModelChanged -= owner.OnModelChanged;
					owner.previewActor.ModelChanged += owner.OnModelChanged;
					owner.mountRender.SetModel(owner.previewActor.GetRootObject());
					// The lowered position is taken from whatever localPosition the root has at
					// this point, after SetModel.
					originalPosition = owner.previewActor.GetRootObject().transform.localPosition;
					owner.previewActor.GetRootObject().transform.localPosition = new Vector3(originalPosition.x, originalPosition.y - 3f, originalPosition.z);
					owner.SetValue(PartnerPanel.PlayerModel, owner.previewActor.GetRootObject());
					current = null;
					// Yields null once so the task manager resumes it on a later step, where case
					// 1 finishes it.
					state = 1;
					return true;
				case 1:
					state = -1;
					break;
				}
				return false;
			}

			object IEnumerator<object>.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return current;
				}
			}

			[System.Diagnostics.DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new System.NotSupportedException();
			}

			void IDisposable.Dispose()
			{
			}

			object IEnumerator.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return current;
				}
			}

			[System.Diagnostics.DebuggerHidden]
			public PreviewModelEnumerator(int initialState)
			{
				state = initialState;
			}
		}
	}
}
