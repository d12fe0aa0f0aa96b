/*
 * Converts text into an int, either by parsing a plain number or by evaluating a braced script
 * expression. ScriptParser parses the braced form. A SizeRule result looks up a sprite in a named
 * atlas and derives a size from the sprite's padded dimensions plus an offset. A DeviceSizeValue
 * result returns one of GuiManager's client or design sizes. Any other script result, or a kind
 * that is not handled, throws.
 */
using App.Ui.Layout;
using DeviceSizes;
using App.Converters;
using UiFactories;
using Gui;
using Scripting;
using System;

namespace App.Converters.IntOrSprite
{
	/**
	 * Textから数値への変換メソッド
	 */
	class IntOrSpriteConverter : ITypeConverter
	{
		public object ConvertValue(string valueText)
		{
			// Only the first character chooses the path, so empty text throws at this index.
			if (valueText[0] == '{')
			{
				object q = ScriptParser.ParseScript(null, valueText);
				if (q is SizeRule)
				{
					SizeRule spriteProperty = q as SizeRule;
					// A missing atlas or sprite throws with the offending name instead of falling
					// back to a default size.
					UIAtlas atlas = WidgetFactory.LoadAtlas(spriteProperty.Source, null);
					if (atlas == null)
						throw new Exception("invalid atlas name: " + spriteProperty.Source);
					UISpriteData spriteData = atlas.GetSprite(spriteProperty.Target);
					if (spriteData == null)
						throw new Exception("invalid sprite name: " + spriteProperty.Target);

					// Sizes include padding. With width 40, left padding 2, right padding 3 and
					// offset 5, Width gives 45 + 5 = 50, and HalfWidth gives 45 / 2 = 22, plus 5,
					// which is 27.
					switch (spriteProperty.Kind)
					{
						// Kinds not listed leave the switch and reach the exception below.
						default: break;
						case SizeRule.PropType.Width: return spriteData.width + spriteData.paddingLeft + spriteData.paddingRight + spriteProperty.Offset;
						case SizeRule.PropType.Height: return spriteData.height + spriteData.paddingTop + spriteData.paddingBottom + spriteProperty.Offset;
						case SizeRule.PropType.HalfWidth: return (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / 2 + spriteProperty.Offset;
						case SizeRule.PropType.HalfHeight: return (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom) / 2 + spriteProperty.Offset;
						case SizeRule.PropType.MinusWidth: return -(spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) + spriteProperty.Offset;
						case SizeRule.PropType.MinusHeight: return -(spriteData.height + spriteData.paddingTop + spriteData.paddingBottom) + spriteProperty.Offset;
						// Negation happens before the division, and integer division truncates
						// toward zero. So -45 / 2 is -22, and an offset of 5 gives -17.
						case SizeRule.PropType.MinusHalfWidth: return -(spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / 2 + spriteProperty.Offset;
						case SizeRule.PropType.MinusHalfHeight: return -(spriteData.height + spriteData.paddingTop + spriteData.paddingBottom) / 2 + spriteProperty.Offset;
					}
				}
				else if (q is DeviceSizeValue)
				{
					DeviceSizeValue runtimeProperty = q as DeviceSizeValue;

					switch (runtimeProperty.Kind)
					{
						case DeviceSizeValue.PropType.ScreenWidth:
							return GuiManager.ClientWidth;
						case DeviceSizeValue.PropType.ScreenHeight:
							return GuiManager.ClientHeight;
						case DeviceSizeValue.PropType.WindowWidth:
							return GuiManager.DesignWidth;
						case DeviceSizeValue.PropType.WindowHeight:
							return GuiManager.DesignHeight;
					}
				}
				// Reached for script results of any other type and for kinds not matched above.
				throw new Exception();
			}
			// Plain text goes through int.Parse, which throws on text that is not a number.
			return int.Parse(valueText);
		}

		public System.Type ConvertType
		{
			get { return typeof(int); }
		}
	}
}
