/*
 * Input dialog whose handlers forward to the MessageBoxModel held in DataContext; OK and Cancel
 * run its callbacks and then close the window.
 */
using global::Controls;
using App.MessageBox;
using App.Ui.Inputs;
using global::App.Attributes;
using Ui;
namespace App.InputBox
{
	[Name("InputBox")]
	internal class InputBoxView : BaseWindow
	{
		private MessageBoxModel viewModel;
		public static void Dummy()
		{
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
		}
		private void ClickOk(StateButton btn)
		{
			MessageBoxModel viewModel = base.DataContext as MessageBoxModel;
			viewModel.InvokeOk();
			Release();
		}
		private char OnValidateMessage(TextInput btn, string text, int index, char addedChar)
		{
			MessageBoxModel viewModel = base.DataContext as MessageBoxModel;
			if (!viewModel.ValidateInput(text, index, addedChar))
			{
				// Returns '\0' when the text with the new character inserted fails ValidateInput;
				// otherwise the typed character is returned unchanged.
				return '\0';
			}
			return addedChar;
		}
		private void InputChange(TextInput btn, string text)
		{
			MessageBoxModel viewModel = base.DataContext as MessageBoxModel;
			if (string.IsNullOrEmpty(text) && viewModel.Type == MessageBoxModel.MessageType.Number)
			{
				// An emptied number field is reset to the default 1, and the description is
				// recomputed from "1" rather than from the empty text.
				viewModel.SetMessage(1.ToString());
				viewModel.UpdateDescription(1.ToString());
			}
			else
			{
				viewModel.UpdateDescription(text);
			}
		}
		private void ClickCancel(StateButton btn)
		{
			MessageBoxModel viewModel = base.DataContext as MessageBoxModel;
			viewModel.InvokeCancel();
			Release();
		}
	}
}
