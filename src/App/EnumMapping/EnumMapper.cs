/*
 * Translates the app's own widget enums into the matching enums of the UI toolkit types
 * UIBasicSprite, UIWidget, UILabel and UIInput. A static constructor builds one dictionary per
 * enum pair before any method here runs. Each To method then looks its value up in its own
 * dictionary and falls back to a fixed default when there is no entry. The tables are private
 * readonly fields that nothing here modifies after construction, so every lookup reads the same
 * shared data.
 */
using System.Collections.Generic;
using App.Ui.Labels;
using App.Ui.Inputs;
using global::Controls;
using Ui.Sprites;
using Widgets;
using UnityEngine;

namespace App.EnumMapping
{
	/**
	 * Property値の変換に使うユーティリティクラス。
	 */
	public static class EnumMapper
	{

		static EnumMapper()
		{
			// Sprite kinds map one-to-one by name; a kind outside these four falls back to Simple.
			spriteTypeDictionary = new Dictionary<SpriteWidget.Type, UIBasicSprite.Type>() {
				{SpriteWidget.Type.Simple, UIBasicSprite.Type.Simple},
				{SpriteWidget.Type.Sliced, UIBasicSprite.Type.Sliced},
				{SpriteWidget.Type.Tiled, UIBasicSprite.Type.Tiled},
				{SpriteWidget.Type.Filled, UIBasicSprite.Type.Filled},
			};

			// Each fill direction keeps its name; a direction not listed becomes Horizontal.
			fillDirectionDictionary = new Dictionary<FillProgressBar.Direction, UIBasicSprite.FillDirection>() {
				{FillProgressBar.Direction.Horizontal, UIBasicSprite.FillDirection.Horizontal},
				{FillProgressBar.Direction.Vertical, UIBasicSprite.FillDirection.Vertical},
				{FillProgressBar.Direction.Radial180, UIBasicSprite.FillDirection.Radial180},
				{FillProgressBar.Direction.Radial360, UIBasicSprite.FillDirection.Radial360},
				{FillProgressBar.Direction.Radial90, UIBasicSprite.FillDirection.Radial90},
			};
			
			// All nine pivots are listed; a value outside the table, such as an integer cast to
			// the enum, becomes Center.
			anchorPivotDictionary = new Dictionary<GuiElement.Pivot, UIWidget.Pivot>() {
				{GuiElement.Pivot.TopLeft, UIWidget.Pivot.TopLeft},
				{GuiElement.Pivot.Top, UIWidget.Pivot.Top},
				{GuiElement.Pivot.TopRight, UIWidget.Pivot.TopRight},
				{GuiElement.Pivot.Left, UIWidget.Pivot.Left},
				{GuiElement.Pivot.Center, UIWidget.Pivot.Center},
				{GuiElement.Pivot.Right, UIWidget.Pivot.Right},
				{GuiElement.Pivot.BottomLeft, UIWidget.Pivot.BottomLeft},
				{GuiElement.Pivot.Bottom, UIWidget.Pivot.Bottom},
				{GuiElement.Pivot.BottomRight, UIWidget.Pivot.BottomRight},
			};

			// Three effects are mapped, and any other label effect resolves to None.
			labelEffectDictionary = new Dictionary<Label2.Effect, UILabel.Effect>() {
				{Label2.Effect.None, UILabel.Effect.None},
				{Label2.Effect.Outline, UILabel.Effect.Outline},
				{Label2.Effect.Shadow, UILabel.Effect.Shadow},
			};

			// Three input types are mapped, and any other type becomes Standard.
			inputTypeDictionary = new Dictionary<TextInput.InputType, UIInput.InputType>() {
				{TextInput.InputType.Standard, UIInput.InputType.Standard},
				{TextInput.InputType.AutoCorrect, UIInput.InputType.AutoCorrect},
				{TextInput.InputType.Password, UIInput.InputType.Password},
			};

			// Six validation kinds are mapped, and any other kind becomes None.
			inputValidationDictionary = new Dictionary<TextInput.ValidationType, UIInput.Validation>() {
				{TextInput.ValidationType.Alphanumeric, UIInput.Validation.Alphanumeric},
				{TextInput.ValidationType.Float, UIInput.Validation.Float},
				{TextInput.ValidationType.Integer, UIInput.Validation.Integer},
				{TextInput.ValidationType.Name, UIInput.Validation.Name},
				{TextInput.ValidationType.None, UIInput.Validation.None},
				{TextInput.ValidationType.Username, UIInput.Validation.Username},
			};
		}

		////////////////////////////////////////////////////////////////
		//------ SpriteType ------//

		private static readonly Dictionary<SpriteWidget.Type, UIBasicSprite.Type> spriteTypeDictionary;

		/**
		 * SpriteTypeこの値に等しいUIBasicSprite.Typeを取得する。
		 */
		public static UIBasicSprite.Type ToSpriteType(SpriteWidget.Type spriteType)
		{
			
			// ContainsKey guards the indexer, which throws KeyNotFoundException for a missing key,
			// so a missing sprite kind yields Simple instead.
			if (spriteTypeDictionary.ContainsKey(spriteType))
				return spriteTypeDictionary[spriteType];
			else
				return UIBasicSprite.Type.Simple;
		}


		////////////////////////////////////////////////////////////////
		//------ FillDirection ------//

		private static readonly Dictionary<FillProgressBar.Direction, UIBasicSprite.FillDirection> fillDirectionDictionary;

		/**
		 * FillDirectionこの値に等しいUIBasicSprite.FillDirectionを取得する。
		 */
		public static UIBasicSprite.FillDirection ToFillDirection(FillProgressBar.Direction fillDirection)
		{
			
			// Same lookup-or-default pattern, with Horizontal as the fallback.
			if (fillDirectionDictionary.ContainsKey(fillDirection))
				return fillDirectionDictionary[fillDirection];
			else
				return UIBasicSprite.FillDirection.Horizontal;
		}

		////////////////////////////////////////////////////////////////
		//------ AnchorPivot ------//

		private static readonly Dictionary<GuiElement.Pivot, UIWidget.Pivot> anchorPivotDictionary;

		/**
		 * AnchorPivotに等しいUIWidget.Pivotを取得する
		 */
		public static UIWidget.Pivot ToPivot(GuiElement.Pivot anchorPivot)
		{
			// For example, GuiElement.Pivot.TopLeft returns UIWidget.Pivot.TopLeft, and an
			// unmapped value returns Center.
			if (anchorPivotDictionary.ContainsKey(anchorPivot))
				return anchorPivotDictionary[anchorPivot];
			else
				return UIWidget.Pivot.Center;
		}

		////////////////////////////////////////////////////////////////
		//------ EffectType ------//

		private static readonly Dictionary<Label2.Effect, UILabel.Effect> labelEffectDictionary;

		/**
		 * EffectTypeに等しいUILabel.Effectを取得する
		 */
		public static UILabel.Effect ToEffect(Label2.Effect effect)
		{
			// An unmapped effect yields None, so the label is drawn without outline or shadow.
			if (labelEffectDictionary.ContainsKey(effect))
				return labelEffectDictionary[effect];
			else
				return UILabel.Effect.None;
		}

		////////////////////////////////////////////////////////////////
		//------ InputType ------//

		private static readonly Dictionary<TextInput.InputType, UIInput.InputType> inputTypeDictionary;

		/**
		 * InputTypeに等しいUIInput.InputTypeを取得する
		 */
		public static UIInput.InputType ToInputType(TextInput.InputType inputType)
		{
			// An unmapped input type yields Standard.
			if (inputTypeDictionary.ContainsKey(inputType))
				return inputTypeDictionary[inputType];
			else
				return UIInput.InputType.Standard;
		}

		////////////////////////////////////////////////////////////////
		//------ Validation ------//

		private static readonly Dictionary<TextInput.ValidationType, UIInput.Validation> inputValidationDictionary;

		/**
		 * ValidationTypeに等しいUIInput.Validationを取得する
		 */
		public static UIInput.Validation ToValidation(TextInput.ValidationType validation)
		{
			// An unmapped validation yields None, meaning input is not restricted by the toolkit.
			if (inputValidationDictionary.ContainsKey(validation))
				return inputValidationDictionary[validation];
			else
				return UIInput.Validation.None;
		}
	}
}
