/*
 * Plays a two-phase effect on the host's "iconFg" element over about two seconds. The timer starts
 * at 2. The start effect plays while the timer is above 1; then it is destroyed and the end effect
 * plays until the timer reaches 0, and is destroyed too. Each yielded step subtracts
 * Time.deltaTime, so the phase lengths follow real frame time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UiFactories;
using UnityEngine;
using Widgets;
using Object = UnityEngine.Object;

namespace App.Partners3
{
	internal partial class PartnerPanel
	{
		private sealed class PromoteEffectEnumerator : IEnumerator<object>, IEnumerator, IDisposable
		{
			private object current;
			/// <summary>
			/// 0 is start, 1 is the start phase, 2 is the end phase, and -1 is finished or
			/// mid-step.
			/// </summary>
			private int state;
			public PartnerPanel panel;
			public GuiElement iconParent;
			public float timer;
			public GameObject startEffect;
			public GameObject endEffect;

			bool IEnumerator.MoveNext()
			{
				switch (state)
				{
				case 0:
					state = -1;
					iconParent = panel.Host.FindChildElement("iconFg");
					timer = 2f;
					startEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01_1", iconParent, new Vector2(0f, 0f));
					break;
				case 1:
					state = -1;
					break;
				case 2:
					state = -1;
					return ContinueEndEffect();
				default:
					return false;
				}
				// For example, at 60 frames a second each step takes off about 0.0167, so the
				// start phase lasts about 60 frames.
				if (timer > 1f)
				{
					timer -= Time.deltaTime;
					current = null;
					state = 1;
					return true;
				}
				Object.Destroy(startEffect);
				endEffect = WidgetFactory.CreateEffect("Comm/UI_Promote01", iconParent, new Vector2(0f, 0f));
				// The end phase begins in the same step that destroys the start effect, with no
				// frame between them.
				return ContinueEndEffect();
			}

			/// <summary>
			/// Shared by the phase switch and state 2. It returns false only after destroying the
			/// end effect.
			/// </summary>
			private bool ContinueEndEffect()
			{
				if (timer > 0f)
				{
					timer -= Time.deltaTime;
					current = null;
					state = 2;
					return true;
				}
				Object.Destroy(endEffect);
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
			public PromoteEffectEnumerator(int initialState)
			{
				state = initialState;
			}
		}
	}
}
