/*
 * A window whose constructor marks it active and binds a new `CounterViewModel` as its data
 * context. Its close handler calls `OnDestroy` directly, and its other two handlers do nothing.
 */
using App.Attributes;
using App.Ui.Inputs;
using Ui;
using Ui.Counter;
using global::Controls;
using TaskRuntime;

namespace Ui.Test
{
	[Name("UITest")]
	internal class TestPanel : BaseWindow
	{
		private bool isLocked;

		private bool isActive;

		private TaskHandle task;

		private CounterViewModel viewModel;

		public TestPanel()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.isActive = true;
			this.viewModel = new CounterViewModel();
			this.DataContext = this.viewModel;
		}

		private void Close(StateButton btn)
		{
			this.OnDestroy();
		}

		private void ABC(TextInput go, string text)
		{
		}

		private void DD(StateButton btn)
		{
		}
	}
}
