/*
 * View model for a text or number prompt. Initialize must run first: it stores the OK and cancel
 * callbacks and an optional description function, sets the label texts, and seeds Message with "1"
 * for Number prompts. OnPropertyChanged mirrors MessageProperty into the Message field, which
 * InvokeOk passes to the OK callback. ValidateInput checks each typed character against the prompt
 * type.
 */
using System;
using App.Bindings2;
using global::App.Bindings.Sources;
using Client.Utilities;
using global::Dependency;
namespace App.MessageBox
{
	public class MessageBoxModel : ViewModelBase
	{
		public enum MessageType
		{
			Number,
			Words,
			Name
		}
		private const int max_num = 99;
		public const int DefaultValue = 1;
		public static BindableProperty MessageProperty;
		public static BindableProperty OkTextProperty;
		public static BindableProperty CancelTextProperty;
		public static BindableProperty DesProperty;
		public string Message;
		public int Mode;
		public string Hint;
		private MessageType messageType;
		private Action<string> onOk;
		private Action onCancel;
		public Func<string, string> changeDescriptionByText;
		public static void Dummy()
		{
		}
		public void Initialize(MessageType type, string message, string okText, string cancelText, Action<string> okCallback, Action cancelCallback, Func<string, string> changeDescriptionByTextFunc)
		{
			messageType = type;
			onOk = okCallback;
			onCancel = cancelCallback;
			changeDescriptionByText = changeDescriptionByTextFunc;
			// Des starts as the given message and is replaced only when UpdateDescription has a
			// description function.
			SetValue(DesProperty, message);
			SetValue(OkTextProperty, okText);
			SetValue(CancelTextProperty, cancelText);
			if (type == MessageType.Number)
			{
				SetValue(MessageProperty, 1.ToString());
			}
		}
		public MessageType Type
		{
			get
			{
				return messageType;
			}
		}
		public void SetMessage(string text)
		{
			SetValue(MessageProperty, text);
		}
		public void InvokeOk()
		{
			if (onOk != null)
			{
				// The OK callback receives the Message field, which holds the last value reported
				// for MessageProperty.
				onOk.Invoke(Message);
			}
		}
		public void InvokeCancel()
		{
			if (onCancel != null)
			{
				onCancel.Invoke();
			}
		}
		public void UpdateDescription(string str)
		{
			if (changeDescriptionByText != null)
			{
				string description = changeDescriptionByText.Invoke(str);
				SetValue(DesProperty, description);
			}
		}
		public bool ValidateInput(string text, int index, char addedChar)
		{
			// Validates the text as it would be after the insert; index must lie between 0 and
			// text.Length, or string.Insert throws ArgumentOutOfRangeException.
			text = text.Insert(index, addedChar.ToString());
			switch (messageType)
			{
			case MessageType.Name:
				// A name must pass both checks, and failing either one refuses the character.
				if (!GameHelpers.IsValidName(text))
				{
					return false;
				}
				if (!GameHelpers.IsShortName(text))
				{
					return false;
				}
				break;
			case MessageType.Number:
			{
				// Example: "9" with '5' added at index 1 gives "95", which is accepted; "99" with
				// '0' appended gives "990", which the next check refuses.
				if (!GameHelpers.IsPositiveInteger(text))
				{
					return false;
				}
				// IsPositiveInteger passed first, so Parse only sees digits; with at most two
				// digits accepted it cannot overflow.
				// Literal 99 matches max_num, the largest accepted amount.
				if (int.Parse(text) > 99)
				{
					return false;
				}
				break;
			}
			default:
				return false;
			}
			return true;
		}
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == MessageProperty)
			{
				Message = newValue.ToString();
			}
		}
		static MessageBoxModel()
		{
			MessageProperty = BindableProperty.Register("Message", typeof(string), typeof(MessageBoxModel), new PropertyMetadata(""));
			OkTextProperty = BindableProperty.Register("OkText", typeof(string), typeof(MessageBoxModel), new PropertyMetadata(""));
			CancelTextProperty = BindableProperty.Register("CancelText", typeof(string), typeof(MessageBoxModel), new PropertyMetadata(""));
			DesProperty = BindableProperty.Register("Des", typeof(string), typeof(MessageBoxModel), new PropertyMetadata(""));
		}
	}
}
