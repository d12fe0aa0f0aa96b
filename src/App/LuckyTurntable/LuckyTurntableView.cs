/*
 * Runs a turntable window. OnDisplay creates the view model. Game-object generation steps through
 * the base generator one step at a time, then binds the pointer and speed buttons and starts five
 * endless gear-rotation coroutines, which OnDestroy stops. Each button handler first runs its
 * one-shot callback, then passes spin, double-reward or speed choices to the view model, and
 * mirrors some values into the UI manager under string keys. A spin starts only if the UI manager
 * has a "Lesson:wheel" value, the pending count is zero, or the RMB wallet covers that count;
 * otherwise a message box shows a description text.
 */
using global::Controls;
using TaskRuntime;
using App.Attributes;
using App.Descriptions;
using App.LuckyTurntable2;
using App.Widgets.Radio;
using Game.MessageBox;
using GameConstants;
using ItemWrappers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Ui;
using UiMarkup;
using UnityEngine;
using x;
using x.Game;
namespace App.LuckyTurntable
{
	[NameAttribute("UILuckyTurntable")]
	internal class LuckyTurntableView : BaseWindow
	{
		/// <summary>
		/// Hand-written iterator with three states: 0 means not started, 1 means suspended after a
		/// yield, and -1 means running or finished. Each MoveNext advances the base generator by
		/// one step and yields MarkupLoader.AddWork(1). When the base generator has no more steps,
		/// it binds the children and starts the coroutines, then returns false.
		/// </summary>
		private sealed class InitGameObjectsEnumerator : IEnumerator<object>, IEnumerator, IDisposable
		{
			private object current;
			private int state;
			public LuckyTurntableView Owner;
			public IEnumerator pendingEnumerator;
			bool IEnumerator.MoveNext()
			{
				switch (this.state)
				{
				case 0:
					this.state = -1;
					// The base generator is created on the first MoveNext, not in the constructor.
					this.pendingEnumerator = this.Owner.BaseGenerateGameObjects();
					break;
				case 1:
					this.state = -1;
					break;
				default:
					return false;
				}
				// The yielded value changes per step, but the base step's own Current is not
				// passed on.
				if (this.pendingEnumerator.MoveNext())
				{
					this.current = MarkupLoader.AddWork(1);
					this.state = 1;
					return true;
				}
				// These lookups run only after the base generator reports no more steps, so they
				// see everything it produced.
				this.Owner.Pointer = this.Owner.FindChildElement("Pointer").GameObject;
				this.Owner.Speed0Button = (this.Owner.FindChildElement("Speed0") as RadioButton);
				this.Owner.Speed3Button = (this.Owner.FindChildElement("Speed3") as RadioButton);
				// Each coroutine never ends by itself, so its handle is stored for OnDestroy to
				// stop.
				this.Owner.chiLun1Task = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.Owner.SpinChiLun(this.Owner.FindChildElement("ChiLun1").GameObject), 0u);
				this.Owner.chiLun2Task = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.Owner.SpinChiLun(this.Owner.FindChildElement("ChiLun2").GameObject), 0u);
				this.Owner.chiLun3Task = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.Owner.SpinChiLun(this.Owner.FindChildElement("ChiLun3").GameObject), 0u);
				this.Owner.chiLun4Task = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.Owner.SpinChiLun(this.Owner.FindChildElement("ChiLun4").GameObject), 0u);
				this.Owner.bigChiLunTask = GameGlobals.GetInstance().TaskManager.StartCoroutine(this.Owner.SpinBigChiLun(this.Owner.FindChildElement("ChiLunBig").GameObject), 0u);
				return false;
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
			public InitGameObjectsEnumerator(int a)
			{
				this.state = a;
			}
		}
		/// <summary>
		/// Endless iterator that yields null every step and rotates the image around -Z by
		/// deltaTime * 20 degrees each time. At 60 fps that is about 0.33 degrees per frame, or 20
		/// degrees per second.
		/// </summary>
		private sealed class SpinBigChiLunEnumerator : IEnumerator<object>, IEnumerator, IDisposable
		{
			private object current;
			private int state;
			public UnityEngine.GameObject image;
			public LuckyTurntableView Owner;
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
				this.image.transform.Rotate(new UnityEngine.Vector3(0f, 0f, -1f), UnityEngine.Time.deltaTime * 20f);
				this.current = null;
				this.state = 1;
				// It always returns true, so only StopTask on its handle ends it.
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
			public SpinBigChiLunEnumerator(int a)
			{
				this.state = a;
			}
		}
		/// <summary>
		/// Same scheme as the big gear, but it turns around +Z, the opposite axis, and 4.5 times
		/// faster: 20 * 4.5 = 90 degrees per second.
		/// </summary>
		private sealed class SpinChiLunEnumerator : IEnumerator<object>, IEnumerator, IDisposable
		{
			private object current;
			private int state;
			public UnityEngine.GameObject image;
			public LuckyTurntableView Owner;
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
				this.image.transform.Rotate(new UnityEngine.Vector3(0f, 0f, 1f), UnityEngine.Time.deltaTime * 20f * 4.5f);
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
			public SpinChiLunEnumerator(int a)
			{
				this.state = a;
			}
		}
		private const float RotateSpeed = 20f;
		/// <summary>
		/// Each of these one-shot callbacks is invoked at most once by its handler and then
		/// cleared; assign it again to re-arm it.
		/// </summary>
		public Action OnReduceSpeed3Once;
		public Action OnReduceSpeed0Once;
		public Action OnDoubleRewardOnce;
		public Action OnStartRotateOnce;
		public Action OnStopRotateOnce;
		/// <summary>
		/// Set in OnDisplay; every click handler dereferences it, so they depend on OnDisplay
		/// having run first.
		/// </summary>
		private LuckyTurntableViewModel viewModel;
		public GameObject Pointer;
		public RadioButton Speed0Button;
		public RadioButton Speed3Button;
		/// <summary>
		/// These stay null until game-object generation finishes, which is why OnDestroy
		/// null-checks each one.
		/// </summary>
		private TaskHandle chiLun1Task;
		private TaskHandle chiLun2Task;
		private TaskHandle chiLun3Task;
		private TaskHandle chiLun4Task;
		private TaskHandle bigChiLunTask;
		public override void OnDisplay()
		{
			base.OnDisplay();
			this.DataContext = new LuckyTurntableViewModel(this);
			this.viewModel = (this.DataContext as LuckyTurntableViewModel);
		}
		/// <summary>
		/// Returns a new enumerator in state 0 on each call, so every generation pass starts from
		/// the beginning.
		/// </summary>
		public override IEnumerator DoGenerateGameObjects()
		{
			return new LuckyTurntableView.InitGameObjectsEnumerator(0)
			{
				Owner = this
			};
		}
		/// <summary>
		/// The nested enumerator cannot make a base call through Owner:
		/// Owner.DoGenerateGameObjects() would dispatch to the override above and recurse. This
		/// wrapper gives it access to the base implementation.
		/// </summary>
		private IEnumerator BaseGenerateGameObjects()
		{
			return base.DoGenerateGameObjects();
		}
		private IEnumerator SpinBigChiLun(UnityEngine.GameObject image)
		{
			return new LuckyTurntableView.SpinBigChiLunEnumerator(0)
			{
				Owner = this,
				image = image
			};
		}
		private IEnumerator SpinChiLun(UnityEngine.GameObject image)
		{
			return new LuckyTurntableView.SpinChiLunEnumerator(0)
			{
				Owner = this,
				image = image
			};
		}
		/// <summary>
		/// Only the coroutines that were actually started get stopped, so a window destroyed in
		/// mid-generation still tears down cleanly.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (this.chiLun1Task != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.chiLun1Task, null);
			}
			if (this.chiLun2Task != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.chiLun2Task, null);
			}
			if (this.chiLun3Task != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.chiLun3Task, null);
			}
			if (this.chiLun4Task != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.chiLun4Task, null);
			}
			if (this.bigChiLunTask != null)
			{
				GameGlobals.GetInstance().TaskManager.StopTask(this.bigChiLunTask, null);
			}
		}
		public void Close(StateButton btn)
		{
			this.Release();
		}
		public void ClickStartRotate(StateButton btn)
		{
			if (this.OnStartRotateOnce != null)
			{
				this.OnStartRotateOnce();
				this.OnStartRotateOnce = null;
			}
			// The checks run in order, and any of the three passing shows the reward area and
			// starts a spin.
			if (GameGlobals.GetInstance().GetUiManager().Take("Lesson:wheel") != null)
			{
				this.viewModel.ApplyRewardVisibility(GuiCore.Visibility.Visible);
				this.viewModel.StartSpin();
				return;
			}
			if (this.viewModel.PendingCount == 0)
			{
				this.viewModel.ApplyRewardVisibility(GuiCore.Visibility.Visible);
				this.viewModel.StartSpin();
				return;
			}
			// For example, PendingCount 10 with an RMB balance of 9 fails this check and falls
			// through to the message box.
			if (GameGlobals.GetInstance().GetLocalPlayerController().MoveSystem.GetWalletBalance(WalletType.RMB) >= this.viewModel.PendingCount)
			{
				this.viewModel.ApplyRewardVisibility(GuiCore.Visibility.Visible);
				this.viewModel.StartSpin();
				return;
			}
			// If the description is missing or empty, the message box shows the id number itself
			// as text.
			ItemRef<DescriptionData> item = GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(GameConstants2.LuckyTurntableDescriptionId);
			string text = "";
			if (item != null)
			{
				text = item.Value.des;
			}
			if (string.IsNullOrEmpty(text))
			{
				text = GameConstants2.LuckyTurntableDescriptionId.ToString();
			}
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.OK, null, null, null);
		}
		public void ClickStopRotate(StateButton btn)
		{
			if (this.OnStopRotateOnce != null)
			{
				this.OnStopRotateOnce();
				this.OnStopRotateOnce = null;
			}
			// The callback still runs while auto-spinning; only StartDoubleSpin is skipped.
			if (!this.viewModel.IsAutoSpinning)
			{
				this.viewModel.StartDoubleSpin();
			}
		}
		public void ClickDoubleReward(StateButton btn)
		{
			if (this.OnDoubleRewardOnce != null)
			{
				this.OnDoubleRewardOnce();
				this.OnDoubleRewardOnce = null;
			}
			// Both the view model and the UI manager key get the same visibility;
			// CancelDoubleReward sets them back to Visible together.
			this.viewModel.SetDoubleReward(GuiCore.Visibility.Hidden);
			GameGlobals.GetInstance().GetUiManager().SetValue("LuckyTurnTable:IsDouble", GuiCore.Visibility.Hidden);
		}
		public void CancelDoubleReward(StateButton btn)
		{
			this.viewModel.SetDoubleReward(GuiCore.Visibility.Visible);
			GameGlobals.GetInstance().GetUiManager().SetValue("LuckyTurnTable:IsDouble", GuiCore.Visibility.Visible);
		}
		public void ReduceSpeed0(RadioButton btn)
		{
			if (this.OnReduceSpeed0Once != null)
			{
				this.OnReduceSpeed0Once();
				this.OnReduceSpeed0Once = null;
			}
			// Unlike ReduceSpeed3, this also resets StopIndex to 0.
			this.viewModel.Speed = 0f;
			this.viewModel.StopIndex = 0;
			this.viewModel.RefreshSpinState();
			// The published speed is read back from the view model after RefreshSpinState.
			GameGlobals.GetInstance().GetUiManager().SetValue("LuckyTurnTable:Speed", this.viewModel.Speed);
			this.viewModel.StopPendingTask();
		}
		public void ReduceSpeed3(RadioButton btn)
		{
			if (this.OnReduceSpeed3Once != null)
			{
				this.OnReduceSpeed3Once();
				this.OnReduceSpeed3Once = null;
			}
			// This handler sets speed 0.75 and leaves StopIndex unchanged; the rest of the
			// sequence matches ReduceSpeed0.
			this.viewModel.Speed = 0.75f;
			this.viewModel.RefreshSpinState();
			GameGlobals.GetInstance().GetUiManager().SetValue("LuckyTurnTable:Speed", this.viewModel.Speed);
			this.viewModel.StopPendingTask();
		}
	}
}
