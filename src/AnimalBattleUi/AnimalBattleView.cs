/*
 * Keeps a battle window pinned above a unit's model on screen. OnDisplay takes the AnimalEpBar
 * from DataContext and starts a task on the global TaskManager that moves the window on each step.
 * OnDestroy stops that task through the stored handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using AnimalEp;
using App;
using App.Attributes;
using Ui;
using UnityEngine;

namespace AnimalBattleUi
{
	[Name("UIAnimalBattle")]
	public class AnimalBattleView : BaseWindow
	{
		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameGlobals.GetInstance().TaskManager.StopTask(taskHandle, null);
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			epBar = base.DataContext as AnimalEpBar;
			this.backCollider.enabled = false;
			// The handle is kept so that OnDestroy can stop this task, which never ends by itself.
			taskHandle = GameGlobals.GetInstance().TaskManager.StartCoroutine(FollowTarget(), 0U);
		}

		private IEnumerator FollowTarget()
		{
			AnimalBattleView.PositionCoroutine coroutine = new AnimalBattleView.PositionCoroutine(0);
			coroutine.owner = this;
			return coroutine;
		}

		private TaskRuntime.TaskHandle taskHandle = null;

		private AnimalEpBar epBar = null;

		/// <summary>
		/// Hand-written iterator with three states. State 0 is the first step and state 1 is every
		/// later step. State -1 holds only while a step runs. MoveNext always returns true from the
		/// first two states, so the loop ends only when its task is stopped.
		/// </summary>
		private sealed class PositionCoroutine : IEnumerator<object>, IEnumerator, IDisposable
		{
			bool IEnumerator.MoveNext()
			{
				switch (this.state)
				{
				case 0:
					this.state = -1;
					break;
				case 1:
					this.state = -1;
					break;
				default:
					return false;
				}
				this.target = this.owner.epBar.GetView();
				if (this.target != null)
				{
					// Projects the model's world position into UI space. The window is then placed
					// 83 units left and 228 units up from that point, with z set to 0.
					Vector3 vector = Gui.GuiManager.WorldToUi(this.target.transform.position);
					this.owner.GameObject.transform.localPosition = new Vector3(vector.x - 83f, vector.y + 228f, 0f);
				}
				this.current = null;
				this.state = 1;
				return true;
			}

			object IEnumerator<object>.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			void IDisposable.Dispose()
			{
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return this.current;
				}
			}

			[DebuggerHidden]
			public PositionCoroutine(int state)
			{
				this.state = state;
			}

			private object current;

			private int state;

			public AnimalBattleView owner;

			public GameObject target;
		}
	}
}
