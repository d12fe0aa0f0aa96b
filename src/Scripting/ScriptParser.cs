/*
 * Turns a brace script such as {Binding Path=Name, Mode=TwoWay} into an object. Tokenize cuts the
 * text into brace, equals, comma and word tokens. ParseTokens walks them with a stack of parser
 * states and a stack of values, building each object from the word after its opening brace via
 * CreateObject and handing every value to SetProperty, which picks a setter by object type. A
 * nested object used as a value is parsed on the same stacks and then set on its parent.
 * ParseScript is the entry point.
 */
using System;
using System.Collections.Generic;

using App.Ui.Layout;
using App.Labels;
using App.Titles;
using App.Reflection;
using App.Bindings.Paths;
using App.Binding2;
using App.Converters;
using global::Dependency;
using Widgets;
using DataContextBinding;
using DeviceSizes;
using ConstantRefs;
using Conditionals;
using Conditions2;
using Logging;

namespace Scripting
{
	internal partial class ScriptParser
	{
		enum TokenType
		{
			LeftBrace,
			RightBrace,
			Token,
			Equal,
			Comma,
		}
		enum LexState
		{
			None,
			ReadTokenStart,
			ReadToken,
		}

		struct ScriptToken
		{
			public TokenType Kind;
			public string Text;
			public ScriptToken(TokenType kind, string text)
			{
				Kind = kind;
				Text = text;
			}

			public override string ToString()
			{
				return Text;
			}
		}
		/// <summary>
		/// Shared punctuation tokens; ScriptToken is a struct, so each Add stores a copy.
		/// </summary>
		private static ScriptToken CurlyBrakeLeft = new ScriptToken(TokenType.LeftBrace, "{");
		private static ScriptToken CurlyBrakeRight = new ScriptToken(TokenType.RightBrace, "}");
		private static ScriptToken Equal = new ScriptToken(TokenType.Equal, "=");
		private static ScriptToken Comma = new ScriptToken(TokenType.Comma, ",");

		/// <summary>
		/// Key for a value written as Name=value; positional values get WildcardProperty instead,
		/// and each setter tells the two apart by testing for ImplicitKey.
		/// </summary>
		struct PropertyKey
		{
			public string Name;
			public PropertyKey(string name)
			{
				Name = name;
			}
		}
		private static ImplicitKey WildcardProperty = default(ImplicitKey);

		public static object ParseScript(ViewModelBase element, string text)
		{
			var tokens = Tokenize(text);

			var obj = ParseTokens(element, tokens);
			// Only a root DataBinding without a Context gets a resolver for the element; bindings
			// nested inside another object are left as they are.
			if (obj is DataBinding)
			{
				var binding = (DataBinding)obj;
				if (binding.Context == null)
				{
					binding.Context = new DataContextResolver(element as GuiElement);
				}
			}

			return obj;
		}

		enum ParserState
		{
			None,
			ObjectStart,
			ParseObject,
			PropertyStart,
			PropertyValueStart,
			PropertyValue,
		}
		/// <summary>
		/// Trace for {Binding Name}: the brace pushes ObjectStart, Binding creates a DataBinding
		/// and switches to ParseObject, Name passes through PropertyStart (no = follows, so
		/// WildcardProperty), PropertyValueStart and PropertyValue, which sets the path, and the
		/// closing brace pops back to None with one value left.
		/// </summary>
		private static object ParseTokens(ViewModelBase element, List<ScriptToken> tokens)
		{
			int index = 0;
			int count = tokens.Count;

			var states = new Stack<ParserState>();
			var values = new Stack<object>();
			states.Push(ParserState.None);

			while (index < count)
			{
				var token = tokens[index];
				var type = token.Kind;
				// A case that ends in continue handles the same token again in the new state; only
				// break reaches index++.
				switch (states.Peek())
				{
				// Tokens before the first opening brace are ignored.
				case ParserState.None:
					if (type == TokenType.LeftBrace)
					{
						states.Push(ParserState.ObjectStart);
					}
					break;
				case ParserState.ObjectStart:
					values.Push(CreateObject(token.Text));
					states.Pop();
					states.Push(ParserState.ParseObject);
					break;
				case ParserState.ParseObject:
					// Commas and stray = tokens inside an object body are skipped.
					if (type == TokenType.RightBrace)
					{
						states.Pop();
					}
					else if (type == TokenType.Comma)
					{
					}
					else if (type == TokenType.Token || type == TokenType.LeftBrace)
					{
						states.Push(ParserState.PropertyStart);
						continue;
					}
					break;
				case ParserState.PropertyStart:
					// Looks one token ahead, so a word that is the last token throws
					// ArgumentOutOfRangeException. A LeftBrace here counts as a positional nested
					// object, because its type name follows, not =.
					if (tokens[index+1].Kind == TokenType.Equal)
					{
						values.Push(new PropertyKey(token.Text));
						index++;
						states.Pop();
						states.Push(ParserState.PropertyValueStart);
					}
					else
					{
						values.Push(WildcardProperty);
						states.Pop();
						states.Push(ParserState.PropertyValueStart);
						continue;
					}
					break;
				case ParserState.PropertyValueStart:
					// For a nested object, PropertyValue waits under ObjectStart until that
					// object's closing brace pops back to it.
					if (type == TokenType.LeftBrace)
					{
						states.Pop();
						states.Push(ParserState.PropertyValue);
						states.Push(ParserState.ObjectStart);
					}
					else
					{
						values.Push(token.Text);
						states.Pop();
						states.Push(ParserState.PropertyValue);
						continue;
					}
					break;
				case ParserState.PropertyValue:
					// The value stack holds parent, key and value with the value on top; the
					// parent stays so it can receive further properties.
					var value = values.Pop();
					var prop = values.Pop();
					SetProperty(values.Peek(), prop, value);
					states.Pop();
					if (!(value is string))
					{
						// A nested object's closing brace was already consumed, so this token
						// belongs to the parent.
						continue;
					}
					break;
				}
				index++;
			}
			// Only the None state and the root object may remain, so an unclosed brace or two
			// top-level objects fail here.
			if (states.Count != 1 || values.Count != 1)
			{
				throw new Exception("invalid script format!");
			}

			return values.Pop();
		}

		/// <summary>
		/// DeviceSizeValue has no branch, so giving it any value throws.
		/// </summary>
		private static void SetProperty(object obj, object prop, object value)
		{
			if (obj is DataBinding)
			{
				SetBindingProp((DataBinding)obj, prop, value);
			}
			else if (obj is SizeRule)
			{
				SetImageProp((SizeRule)obj, prop, value);
			}
			else if (obj is LabelHolder)
			{
				SetMultiLanProp((LabelHolder)obj, prop, value);
			}
			else if (obj is NameHolder)
			{
				SetColorlessMultiLanProp((NameHolder)obj, prop, value);
			}
			else if (obj is IfBlock)
			{
				SetIfProp((IfBlock)obj, prop, value);
			}
			else if (obj is ConstantValue)
			{
				SetConstantProp((ConstantValue)obj, prop, value);
			}
			else
			{
				throw new Exception("invalid object type: " + obj.ToString());
			}
		}
		/// <summary>
		/// Positional values fill Source, then Target, and later ones are ignored; named Atlas,
		/// Sprite and Add map to Source, Target and Offset, and other names are ignored.
		/// </summary>
		private static void SetImageProp(SizeRule obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				if (obj.Source == null)
				{
					obj.Source = value.ToString();
				}
				else if (obj.Target == null)
				{
					obj.Target = value.ToString();
				}
			}
			else
			{
				var ident = (PropertyKey)prop;
				if (ident.Name == "Atlas")
				{
					obj.Source = value.ToString();
				}
				else if (ident.Name == "Sprite")
				{
					obj.Target = value.ToString();
				}
				else if (ident.Name == "Add")
				{
					// int.Parse throws FormatException for a non-integer Add value.
					obj.Offset = int.Parse(value.ToString());
				}
			}
		}

		/// <summary>
		/// Only positional values count, each one overwriting the last; named values are ignored,
		/// here and in SetColorlessMultiLanProp.
		/// </summary>
		private static void SetMultiLanProp(LabelHolder obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				obj.Label = value.ToString();
			}
		}

		private static void SetColorlessMultiLanProp(NameHolder obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				obj.Title = value.ToString();
			}
		}

		/// <summary>
		/// Positional values fill Condition, TrueValue and FalseValue in order, a string condition
		/// being parsed by Condition2. Example: {If !flag, {Binding A}, none} gives a negated
		/// condition on flag, a DataBinding as TrueValue and the string none as FalseValue.
		/// </summary>
		private static void SetIfProp(IfBlock obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				if (obj.Condition == null)
				{
					if (value is Condition2)
					{
						obj.Condition = value as Condition2;
					}
					else
					{
						obj.Condition = new Condition2(value);
					}
				}
				else if (obj.TrueValue == null)
				{
					obj.TrueValue = value;
				}
				else if (obj.FalseValue == null)
				{
					obj.FalseValue = value;
				}
			}
			else
			{
				var ident = (PropertyKey)prop;
				if (ident.Name == "TrueValue")
				{
					obj.TrueValue = value;
				}
				else if (ident.Name == "FalseValue")
				{
					obj.FalseValue = value;
				}
			}
		}
		/// <summary>
		/// The first positional value wins, while a named Name always overwrites.
		/// </summary>
		private static void SetConstantProp(ConstantValue obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				if (obj.ConstantName == null)
				{
					obj.ConstantName = value.ToString();
				}
			}
			else
			{
				var ident = (PropertyKey)prop;
				if (ident.Name == "Name")
				{
					obj.ConstantName = value.ToString();
				}
			}
		}

		/// <summary>
		/// A positional value is the path. Mode sets TwoWayBinding only for twoway in any letter
		/// case and clears it for any other text.
		/// </summary>
		private static void SetBindingProp(DataBinding obj, object prop, object value)
		{
			if (prop is ImplicitKey)
			{
				obj.Path = new BindingPath(value.ToString());
			}
			else
			{
				var ident = (PropertyKey)prop;
				if (ident.Name == "Path")
				{
					obj.Path = new BindingPath(value.ToString());
				}
				else if (ident.Name == "Mode")
				{
					obj.TwoWayBinding = value.ToString().ToLower() == "twoway";
				}
				else if (ident.Name == "Converter")
				{
					// If the created instance is not a ValueConverter, Converter becomes null.
					var converter = TypeRegistry.CreateInstanceByName(value.ToString());
					obj.Converter = converter as ValueConverter;
				}
			}
		}

		/// <summary>
		/// Matching is case-sensitive, and an unknown word throws.
		/// </summary>
		private static object CreateObject(string token)
		{
			switch (token)
			{
				case "Binding":
					return new DataBinding();
				case "MultiLan":
					return new LabelHolder();
				case "ColorlessMultiLan":
					return new NameHolder();
				case "ImageWidth":
					return new SizeRule() { Kind = SizeRule.PropType.Width };
				case "ImageHeight":
					return new SizeRule() { Kind = SizeRule.PropType.Height };
				case "ImageHalfWidth":
					return new SizeRule() { Kind = SizeRule.PropType.HalfWidth };
				case "ImageHalfHeight":
					return new SizeRule() { Kind = SizeRule.PropType.HalfHeight };
				case "MinusImageWidth":
					return new SizeRule() { Kind = SizeRule.PropType.MinusWidth };
				case "MinusImageHeight":
					return new SizeRule() { Kind = SizeRule.PropType.MinusHeight };
				case "MinusImageHalfWidth":
					return new SizeRule() { Kind = SizeRule.PropType.MinusHalfWidth };
				case "MinusImageHalfHeight":
					return new SizeRule() { Kind = SizeRule.PropType.MinusHalfHeight };
				case "ScreenWidth":
					return new DeviceSizeValue() { Kind = DeviceSizeValue.PropType.ScreenWidth };
				case "ScreenHeight":
					return new DeviceSizeValue() { Kind = DeviceSizeValue.PropType.ScreenHeight };
				case "WindowWidth":
					return new DeviceSizeValue() { Kind = DeviceSizeValue.PropType.WindowWidth };
				case "WindowHeight":
					return new DeviceSizeValue() { Kind = DeviceSizeValue.PropType.WindowHeight };
				case "If":
					return new IfBlock();
				case "Constants":
					return new ConstantValue();
				default:
					throw new Exception("unknown type: " + token);
			}
		}

		/// <summary>
		/// Only the space character separates words; tabs and line breaks become part of a word.
		/// With no quoting, a value cannot contain spaces, =, commas or braces.
		/// </summary>
		static List<ScriptToken> Tokenize(string text)
		{
			int index = 0;
			int count = text.Length;

			var states = new Stack<LexState>();
			List<ScriptToken> tokens = new List<ScriptToken>();
			var builder = new System.Text.StringBuilder();

			states.Push(LexState.None);
			while (index < count)
			{
				var ch = text[index];

				switch (states.Peek())
				{
				case LexState.None:
					if (ch == '{')
					{
						tokens.Add(CurlyBrakeLeft);
					}
					else if (ch == '}')
					{
						tokens.Add(CurlyBrakeRight);
					}
					else if (ch == '=')
					{
						tokens.Add(Equal);
					}
					else if (ch == ',')
					{
						tokens.Add(Comma);
					}
					else if (ch == ' ')
					{
						// skip
					}
					else
					{
						// continue leaves index on this character so ReadToken appends it.
						states.Push(LexState.ReadTokenStart);
						continue;
					}
					break;
				case LexState.ReadTokenStart:
					builder.Length = 0;
					states.Pop();
					states.Push(LexState.ReadToken);
					continue;
				case LexState.ReadToken:
					// The delimiter ends the word without being consumed; None handles it next.
					if (ch == ' ' || ch == '=' || ch == ',' || ch == '{' || ch == '}')
					{
						tokens.Add(new ScriptToken(TokenType.Token, builder.ToString()));
						states.Pop();
						continue;
					}
					builder.Append(ch);
					break;
				}
				index++;
			}

			// A word still open at the end of the text leaves ReadToken on the stack, so text
			// ending in a bare word is logged and rejected.
			if (states.Count != 1)
			{
				DebugLog.LogError(text);
				throw new Exception("invalid script format!");
			}

			return tokens;
		}
	}
}
