/*
 * Static helpers that build NGUI widgets on new or given GameObjects, put them on the GUI layer,
 * parent them and position them. Most creators make a GameObject, add the NGUI component, then
 * call AttachToParent, which falls back to the UI camera when the parent is null and resets local
 * scale. Atlases load through LoadAtlas, which records the resource handle on the owning object's
 * ResourceDependency; fonts and prefabs load straight from the resource manager. The IsDebug flag
 * disables new panels and moves attached objects aside. Position setters take a y-down coordinate
 * and negate y.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using x.Game;
using x.Game.MonoBehavior;
using x.NGUI.MonoBehavior;

namespace UiFactories
{
    internal static class WidgetFactory
    {
        /// <summary>
        /// When true, CreatePanel leaves new panels disabled and AttachWithOffset places every
        /// attached child at x = 10000 instead of its offset.
        /// </summary>
        public static bool IsDebug;

        public static UIPanel CreatePanel(string name)
        {
            var panelObject = new UnityEngine.GameObject(name);
            var panel = panelObject.AddComponent<UIPanel>();
            panel.transform.localScale = UnityEngine.Vector3.one;
            if (IsDebug)
            {
                panel.enabled = false;
            }

            // The layer is set recursively, reaching any children already under the panel object.
            SetLayerGui(panelObject);
            return panel;
        }

        /// <summary>
        /// Sprite and button share one GameObject, and that object is the button's tween target; a
        /// null or empty atlas name falls back to "Common".
        /// </summary>
        public static UIButton CreateButton(string name, string atlasName)
        {
            var buttonObject = new UnityEngine.GameObject(name);
            var sprite = buttonObject.AddComponent<UISprite>();
            var button = buttonObject.AddComponent<UIButton>();
            button.tweenTarget = buttonObject;
            button.disabledColor = UnityEngine.Color.white;
            if (string.IsNullOrEmpty(atlasName))
            {
                atlasName = "Common";
            }

            // The sprite's own object is the owner, so the atlas handle is recorded on this
            // button's ResourceDependency.
            sprite.atlas = LoadAtlas(atlasName, sprite.gameObject);
            SetLayerGui(buttonObject);
            // NGUITools adds a collider sized to the widget, which the button needs to receive
            // touches.
            NGUITools.AddWidgetCollider(buttonObject);
            return button;
        }

        /// <summary>
        /// Only the toggle component and GUI layer are set; no atlas or collider is added here.
        /// </summary>
        public static x.NGUI.MonoBehavior.UIToggleButton CreateToggleButton(string name)
        {
            var buttonObject = new UnityEngine.GameObject(name);
            var toggleButton = buttonObject.AddComponent<x.NGUI.MonoBehavior.UIToggleButton>();
            SetLayerGui(buttonObject);
            return toggleButton;
        }

        public static UIInput CreateInput(string name)
        {
            var inputObject = new UnityEngine.GameObject(name);
            var input = inputObject.AddComponent<UIInput>();
            SetLayerGui(inputObject);
            return input;
        }

        public static void SetLayerGui(UnityEngine.GameObject target)
        {
            Layers.SetGameObjectLayerRecursively(target, Layers.GUI);
        }

        /// <summary>
        /// Returns null for a null or empty name without loading anything. Otherwise loads
        /// "GUIAtlas/" plus the name and, for a non-null owner, appends the cache handle to its
        /// ResourceDependency, adding that component on first use; with a null owner the handle is
        /// kept nowhere.
        /// </summary>
        public static UIAtlas LoadAtlas(string name, UnityEngine.GameObject owner)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            Handles.CacheHandle handle;
            var atlas = App.Assets.ResourceManager.GetInstance().LoadWithHandle<UIAtlas>("GUIAtlas/" + name, out handle);
            if (owner != null)
            {
                ResourceDependency dependency = owner.GetComponent<ResourceDependency>();
                if (dependency == null)
                    dependency = owner.AddComponent<ResourceDependency>();
                // Every call appends, so loading twice for one owner records two handles.
                dependency.m_refs.Add(handle);
            }
            return atlas;
        }

        /// <summary>
        /// The object is unnamed and unparented; its 1x1 white texture multiplied by color shows
        /// exactly that color, with a top-left pivot.
        /// </summary>
        public static UITexture CreateTexture(UnityEngine.Color color)
        {
            var textureObject = new UnityEngine.GameObject();
            textureObject.layer = Layers.GUI;
            var texture = textureObject.AddComponent<UITexture>();
            texture.mainTexture = UnityEngine.Resources.Load<UnityEngine.Texture>("white1x1");
            texture.shader = UnityEngine.Shader.Find("xml/GUI");
            texture.color = color;
            texture.pivot = UIWidget.Pivot.TopLeft;
            return texture;
        }

        public static void AttachToParent(UnityEngine.GameObject child, UnityEngine.GameObject parent)
        {
            AttachWithOffset(child, parent, UnityEngine.Vector3.zero);
        }

        /// <summary>
        /// 解决ngui不受缩放影响特效缩放问题
        /// </summary>
        public static void AttachWithInverseScale(UnityEngine.GameObject child, UnityEngine.GameObject parent)
        {
            AttachToParent(child, parent);
            // AttachToParent resets local scale to one, so the inverse scale must be written after
            // it. Each axis becomes the reciprocal of the UI camera's local scale, e.g. 0.5
            // becomes 2; a zero component gives infinity instead of an exception.
            var uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            var scale = uiCamera.transform.localScale;
            scale.x = 1 / scale.x;
            scale.y = 1 / scale.y;
            scale.z = 1 / scale.z;
            child.transform.localScale = scale;
        }

        /// <summary>
        /// The prefab instance is parented to a new "effect" container, reset to an identity
        /// transform and deactivated, then handed to a DelayUIEffect on the container with a 0.15
        /// timer. The container, not the instance, is attached to the owner's GameObject with
        /// inverse scale, positioned in y-down coordinates and returned.
        /// </summary>
        public static UnityEngine.GameObject CreateEffect(string path, Widgets.GuiElement owner, UnityEngine.Vector2 position)
        {
            UnityEngine.GameObject prefab = App.Assets.ResourceManager.GetInstance().Load<UnityEngine.GameObject>(path);
            UnityEngine.GameObject effect = (UnityEngine.Object.Instantiate(prefab) as UnityEngine.GameObject);
            UnityEngine.GameObject container = new UnityEngine.GameObject("effect");
            effect.transform.parent = container.transform;
            effect.transform.localPosition = UnityEngine.Vector3.zero;
            effect.transform.localRotation = UnityEngine.Quaternion.identity;
            effect.transform.localScale = UnityEngine.Vector3.one;
            effect.SetActive(false);
            DelayUIEffect delayEffect = container.AddComponent<DelayUIEffect>();
            delayEffect.m_timer = 0.15f;
            delayEffect.m_target = effect;
            AttachWithInverseScale(container, owner.GameObject);
            SetPosition(container, position);
            return container;
        }

        public static void AttachWithOffset(UnityEngine.GameObject child, UnityEngine.GameObject parent, UnityEngine.Vector3 offset)
        {
            // A null parent means the UI camera's GameObject.
            if (parent == null)
            {
                UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
                parent = uiCamera.gameObject;
            }

            child.transform.parent = parent.transform;
            if (IsDebug)
            {
                // Debug mode ignores the offset and places the child 10000 units along x.
                child.transform.localPosition = new Vector3(1.0E+04f, 0f, 0f);
            }
            else
            {
                child.transform.localPosition = offset;
            }

            // Scale is always reset to one, and MarkParentAsChanged lets NGUI widgets under the
            // child pick up the new parent.
            child.transform.localScale = Vector3.one;
            NGUITools.MarkParentAsChanged(child);
        }

        /// <summary>
        /// Changes only z of the local position; x and y stay.
        /// </summary>
        public static void SetLocalZ(UnityEngine.GameObject target, float z)
        {
            Vector3 position = target.transform.localPosition;
            position.z = z;
            target.transform.localPosition = position;
        }

        /// <summary>
        /// Creates a named label on the GUI layer, attaches it (to the UI camera when parent is
        /// null), loads the bitmap font from "Comm/Fonts/" plus the name, and sets free resizing,
        /// an outline and crisp rendering when shrunk. Font size is left to the caller.
        /// </summary>
        public static UILabel CreateLabel(String name, String fontName, UnityEngine.GameObject parent)
        {
            UnityEngine.GameObject labelObject = new UnityEngine.GameObject(name);
            labelObject.layer = x.Game.Layers.GUI;
            UILabel label = labelObject.AddComponent<UILabel>();
            AttachToParent(labelObject, parent);
            UIFont font = App.Assets.ResourceManager.GetInstance().Load<UIFont>("Comm/Fonts/" + fontName);
            label.bitmapFont = font;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.effectStyle = UILabel.Effect.Outline;
            label.keepCrispWhenShrunk = UILabel.Crispness.Always;
            return label;
        }

        /// <summary>
        /// Adds the label to the given object, leaving its parent and layer as they are; unlike
        /// CreateLabel it also applies fontStyle and takes fontSize from the font's default size.
        /// </summary>
        public static UILabel CreateStyledLabel(String name, String fontName, UnityEngine.GameObject target, FontStyle fontStyle = FontStyle.Normal)
        {
            UILabel label = target.AddComponent<UILabel>();
            UIFont font = App.Assets.ResourceManager.GetInstance().Load<UIFont>("Comm/Fonts/" + fontName);
            label.bitmapFont = font;
            label.fontStyle = fontStyle;
            label.fontSize = font.defaultSize;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.effectStyle = UILabel.Effect.Outline;
            label.keepCrispWhenShrunk = UILabel.Crispness.Always;
            return label;
        }

        public static UILabel CreateLabel(String name, String fontName)
        {
            return CreateLabel(name, fontName, null);
        }

        public static UISprite CreateSprite(String name, String atlasName, String spriteName, UnityEngine.GameObject parent, bool fromPool = false, int layer = 0)
        {
            // Layer 0 counts as not given and becomes the GUI layer, so this method cannot put a
            // sprite on layer 0.
            if (layer == 0)
            {
                layer = x.Game.Layers.GUI;
            }

            UnityEngine.GameObject spriteObject = null;
            UISprite sprite = null;
            if (fromPool)
            {
                // The pooled object is renamed and relayered and must already carry a UISprite;
                // the fresh path adds one instead.
                spriteObject = App.GameGlobals.GetInstance().GetConfigManager().TakeFromPool(PoolKeys.PoolKey.Instance);
                spriteObject.name = name;
                spriteObject.layer = layer;
                sprite = spriteObject.GetComponent<UISprite>();
            }
            else
            {
                spriteObject = new UnityEngine.GameObject(name);
                spriteObject.layer = layer;
                sprite = spriteObject.AddComponent<UISprite>();
            }

            // Attaching resets local position to zero and scale to one, pooled objects included.
            AttachToParent(spriteObject, parent);
            sprite.pivot = UIWidget.Pivot.Center;
            // With a null atlas name the sprite name is ignored and no atlas is loaded; otherwise
            // MakePixelPerfect sizes the sprite to its source image.
            if (atlasName != null)
            {
                sprite.atlas = LoadAtlas(atlasName, sprite.gameObject);
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }

            return sprite;
        }

        /// <summary>
        /// Like CreateSprite but on an existing object, with no parenting, layer change or pivot
        /// change.
        /// </summary>
        public static UISprite AttachSprite(String name, String atlasName, String spriteName, UnityEngine.GameObject target)
        {
            UISprite sprite = target.AddComponent<UISprite>();
            if (atlasName != null)
            {
                sprite.atlas = LoadAtlas(atlasName, sprite.gameObject);
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }

            return sprite;
        }

        public static UITexture CreateTextureWithMaterial(String name, UnityEngine.GameObject target)
        {
            UITexture texture = target.AddComponent<UITexture>();
            UnityEngine.Shader shader = UnityEngine.Shader.Find("xml/GUI");
            // A new Material is built on every call from the "xml/GUI" shader.
            UnityEngine.Material material = new UnityEngine.Material(shader);
            texture.material = material;
            return texture;
        }

        public static UISprite CreateSprite(String name)
        {
            // No atlas and no parent, so the sprite lands under the UI camera without an image.
            return CreateSprite(name, null, null, null);
        }

        public static UnityEngine.GameObject CreateLessonMask(App.Layout.ArrangeRect rect)
        {
            UnityEngine.GameObject maskRoot = new UnityEngine.GameObject("LessonMask");
            maskRoot.layer = x.Game.Layers.GUI;
            UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            AttachToParent(maskRoot, uiCamera.gameObject);
            UIPanel panel = maskRoot.AddComponent<UIPanel>();
            // Depth 200 is one below the 201 that CreateGuideArrow passes to SetDepth when
            // keepDepth is false.
            panel.depth = 200;
            UnityEngine.GameObject maskObject = new UnityEngine.GameObject("mask");
            // The mask child carries the LessonMask component given the rect; the returned object
            // is the panel root.
            AttachToParent(maskObject, maskRoot);
            LessonMask lessonMask = maskObject.AddComponent<LessonMask>();
            lessonMask.SetRect(rect);
            return maskRoot;
        }

        public static UnityEngine.GameObject CreateGuideArrow(String text, int x, int y, bool keepDepth)
        {
            UnityEngine.GameObject arrowObject = new UnityEngine.GameObject("Arrow");
            UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            AttachToParent(arrowObject, uiCamera.gameObject);
            GuideArrow guideArrow = arrowObject.AddComponent<GuideArrow>();
            guideArrow.Text = text;
            // The layer is set recursively after the component is added, so it also covers
            // children present by then.
            Layers.SetGameObjectLayerRecursively(arrowObject, Layers.GUI);
            // x and y are used as given, without the y flip that SetPosition applies, and the same
            // values go to SetTargetPos.
            guideArrow.transform.localPosition = new Vector3(x, y, 0f);
            guideArrow.SetTargetPos(x, y);
            if (!keepDepth)
            {
                guideArrow.SetDepth(201);
            }

            return arrowObject;
        }

        /// <summary>
        /// The object is put on the GUI layer but not parented; the name is prefixed with the
        /// palette's default color before being passed on.
        /// </summary>
        public static SkillNameUI CreateSkillName(String skillName, String iconName, bool flag)
        {
            UnityEngine.GameObject skillObject = new UnityEngine.GameObject("SkillName");
            skillObject.layer = x.Game.Layers.GUI;
            SkillNameUI skillNameUI = skillObject.AddComponent<SkillNameUI>();
            String text = App.Text2.ColorPalette.DefaultColor + skillName;
            skillNameUI.SetSkillNameAndIcon(text, iconName, flag);
            return skillNameUI;
        }

        public static TalkBubble CreateTalkBubble(String text, int x, int y)
        {
            UnityEngine.GameObject bubbleObject = new UnityEngine.GameObject("Bubble");
            UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            AttachToParent(bubbleObject, uiCamera.gameObject);
            TalkBubble talkBubble = bubbleObject.AddComponent<TalkBubble>();
            talkBubble.Text = text;
            Layers.SetGameObjectLayerRecursively(bubbleObject, Layers.GUI);
            // As with guide arrows, the position is applied after attaching and y is not flipped.
            talkBubble.transform.localPosition = new Vector3(x, y, 0f);
            return talkBubble;
        }

        public static TalkBubble CreateTalkBubbleFor(Actor.ActorController actor, String text)
        {
            // Created at (0, 0) under the UI camera and then handed the actor.
            TalkBubble talkBubble = CreateTalkBubble(text, 0, 0);
            talkBubble.SetTargetActor(actor);
            return talkBubble;
        }

        public static WarningHint CreateWarningHint(int x, int y)
        {
            UnityEngine.GameObject hintObject = new UnityEngine.GameObject("WarningHint");
            UICamera uiCamera = App.GameGlobals.GetInstance().GetGuiManager().GetUICamera();
            AttachToParent(hintObject, uiCamera.gameObject);
            WarningHint warningHint = hintObject.AddComponent<WarningHint>();
            Layers.SetGameObjectLayerRecursively(hintObject, Layers.GUI);
            warningHint.transform.localPosition = new Vector3(x, y, 0f);
            return warningHint;
        }

        public static WarningHint CreateWarningHintFor(Actor.ActorController actor)
        {
            // Same pattern as CreateTalkBubbleFor: created at (0, 0), then given the actor.
            WarningHint warningHint = CreateWarningHint(0, 0);
            warningHint.SetTargetActor(actor);
            return warningHint;
        }

        public static UISlider CreateSlider(String name, UnityEngine.GameObject parent)
        {
            UnityEngine.GameObject sliderObject = new UnityEngine.GameObject(name);
            sliderObject.layer = x.Game.Layers.GUI;
            UISlider slider = sliderObject.AddComponent<UISlider>();
            slider.enabled = true;
            AttachToParent(sliderObject, parent);
            return slider;
        }

        public static UISlider CreateTriggerSlider(String name, UnityEngine.GameObject parent)
        {
            UnityEngine.GameObject sliderObject = new UnityEngine.GameObject(name);
            sliderObject.layer = x.Game.Layers.GUI;
            // A BoxCollider set as a trigger is added before the UISlider; otherwise this matches
            // CreateSlider.
            UnityEngine.BoxCollider boxCollider = sliderObject.AddComponent<UnityEngine.BoxCollider>();
            boxCollider.isTrigger = true;
            UISlider slider = sliderObject.AddComponent<UISlider>();
            slider.enabled = true;
            AttachToParent(sliderObject, parent);
            return slider;
        }

        public static UISlider CreateSlider(String name)
        {
            return CreateSlider(name, null);
        }

        public static UISlider CreateTriggerSlider(String name)
        {
            return CreateTriggerSlider(name, null);
        }

        public static void SetActiveInverse(UnityEngine.GameObject target, bool hidden)
        {
            // Unity's overloaded equality treats destroyed objects as null, so those are skipped
            // too; hidden true deactivates the target.
            if (!(target == null))
            {
                target.SetActive(!hidden);
            }
        }

        /// <summary>
        /// Builds an optional icon from the "Monetary" atlas and a yellow size-20 label under a
        /// root named "t", then centers the pair on the root. With icon width 30 and label width
        /// 50, totalWidth is 80, the icon sits at -25 and the label at 15; without an icon the
        /// label is centered at 0.
        /// </summary>
        public static UnityEngine.GameObject CreateMoneyLabel(String text, String iconName, UnityEngine.GameObject parent)
        {
            UILabel label = null;
            UISprite icon = null;
            int totalWidth = 0;
            UnityEngine.GameObject root = new UnityEngine.GameObject("t");
            AttachToParent(root, parent);
            if (!string.IsNullOrEmpty(iconName))
            {
                icon = CreateSprite(iconName, "Monetary", iconName, root);
            }

            label = CreateLabel("txt", "font-normal", root);
            label.fontSize = 20;
            label.text = App.Text2.ColorPalette.YellowColor + text;
            int iconWidth = icon != null ? icon.width : 0;
            totalWidth = iconWidth + label.width;
            if (icon != null)
            {
                icon.transform.localPosition = new UnityEngine.Vector3(-totalWidth / 2 + iconWidth / 2, 0f, 0f);
            }

            label.transform.localPosition = new UnityEngine.Vector3(-totalWidth / 2 + iconWidth + label.width / 2, 0f, 0f);
            return root;
        }

        /// <param name="number">num</param>
        /// <param name="signVisible">SignVisible</param>
        public static UnityEngine.GameObject CreateNumber(int number, bool signVisible)
        {
            // White number with no parent, so it lands under the UI camera.
            return CreateColoredNumber(number, signVisible, UnityEngine.Color.white, null);
        }

        public static UnityEngine.GameObject CreateColoredNumber(int number, bool signVisible, UnityEngine.Color color, UnityEngine.GameObject parent)
        {
            // Only positive numbers can get "+"; negatives keep the "-" from ToString and zero
            // never has a sign, e.g. (5, true) gives "+5" and (-5, false) gives "-5".
            var text = number.ToString();
            if (number > 0)
            {
                if (signVisible)
                {
                    text = "+" + text;
                }
            }

            UnityEngine.GameObject root = new UnityEngine.GameObject("number");
            root.layer = x.Game.Layers.GUI;
            // The label object is named after the displayed text.
            UnityEngine.GameObject labelObject = new UnityEngine.GameObject(text);
            labelObject.transform.parent = root.transform;
            labelObject.layer = x.Game.Layers.GUI;
            UILabel label = labelObject.AddComponent<UILabel>();
            UIFont font = App.Assets.ResourceManager.GetInstance().Load<UIFont>("Comm/Fonts/3DUI_Numbers_Font");
            label.bitmapFont = font;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.effectStyle = UILabel.Effect.None;
            label.supportEncoding = true;
            label.symbolStyle = NGUIText.SymbolStyle.Colored;
            label.keepCrispWhenShrunk = UILabel.Crispness.Always;
            label.text = text;
            label.color = color;
            // Attached last, after the label is built; this resets the root's scale to one.
            AttachToParent(root, parent);
            return root;
        }

        public static UnityEngine.GameObject CreateSignedNumber(String iconName, String prefix, int value, bool showSign, UnityEngine.GameObject parent)
        {
            String sign = null;
            String text = null;
            UILabel label = null;
            UISprite icon = null;
            // Zero never shows a sign and negatives always do; positives follow showSign.
            if (value == 0)
            {
                showSign = false;
            }
            else
            {
                if (value < 0)
                {
                    showSign = true;
                }
            }

            bool negative = value < 0;
            if (negative)
            {
                value = -value;
            }

            UnityEngine.GameObject root = new UnityEngine.GameObject("number");
            AttachToParent(root, parent);
            if (showSign)
            {
                sign = negative ? "-" : "+";
            }

            // The sign goes after the prefix and before the absolute value, e.g. prefix "Lv" with
            // -7 gives "Lv-7" and with 7 and showSign false gives "Lv7".
            text = prefix + sign + value.ToString();
            label = CreateLabel(sign, "font-normal", root);
            label.fontSize = 20;
            label.text = App.Text2.ColorPalette.YellowColor + text;
            icon = CreateSprite(iconName, "Monetary", iconName, root);
            icon.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            // The icon stays at the origin and the label sits at half the summed widths, e.g. icon
            // 30 and label 50 put the label at x = 40.
            label.transform.localPosition = new UnityEngine.Vector3((icon.width + label.width) * 0.5f, 0f, 0f);
            return root;
        }

        public static UnityEngine.GameObject CreateDescription(String text, UnityEngine.GameObject parent)
        {
            UILabel label = null;
            UnityEngine.GameObject root = new UnityEngine.GameObject("number");
            AttachToParent(root, parent);
            // Same yellow size-20 label as CreateMoneyLabel, with no icon, under a root that is
            // also named "number".
            label = CreateLabel("des", "font-normal", root);
            label.fontSize = 20;
            label.text = App.Text2.ColorPalette.YellowColor + text;
            return root;
        }

        public static UnityEngine.GameObject CreateDigitNumber(String markName, String backgroundName, int value, bool showSign, UnityEngine.Color color, UnityEngine.GameObject parent)
        {
            // Same sign rule as CreateSignedNumber: zero hides it, negatives force it.
            if (value == 0)
            {
                showSign = false;
            }
            else
            {
                if (value < 0)
                {
                    showSign = true;
                }
            }

            System.Collections.Generic.List<int> digits = new System.Collections.Generic.List<int>();
            bool negative = value < 0;
            if (negative)
            {
                value = -value;
            }

            // Digits are collected least significant first, e.g. 305 gives [5, 0, 3]; a value of 0
            // skips the loop and yields [0].
            while (value >= 10)
            {
                int digit = value % 10;
                digits.Add(digit);
                value /= 10;
            }

            digits.Add(value);
            // One slot per digit, one for the sign when shown, and a last one for the mark, so the
            // sign, when present, always lands in the next-to-last slot.
            UISprite[] sprites = new UISprite[digits.Count + (showSign ? 1 : 0) + 1];
            UnityEngine.GameObject root = new UnityEngine.GameObject("number");
            UIDepthRecord depthRecord = root.AddComponent<UIDepthRecord>();
            AttachToParent(root, parent);
            float totalWidth = 0f;
            for (var i = 0; i < digits.Count; i = i + 1)
            {
                UISprite digitSprite = CreateSprite(digits[i].ToString(), "3DUI", digits[i].ToString(), root);
                digitSprite.color = color;
                totalWidth += digitSprite.width;
                sprites[i] = digitSprite;
            }

            if (showSign)
            {
                UISprite signSprite = CreateSprite("sign", "3DUI", negative ? "-" : "+", root);
                signSprite.color = color;
                totalWidth += signSprite.width;
                sprites[sprites.Length - 2] = signSprite;
            }

            UISprite markSprite = CreateSprite("mark", "3DUI", markName, root);
            sprites[sprites.Length - 1] = markSprite;
            totalWidth += markSprite.width;
            totalWidth *= 0.5f;
            // Layout starts at half the total width and steps left, so the array order runs right
            // to left: for -305 with 20-unit sprites, 5 is at 40, 0 at 20, 3 at 0, the minus at
            // -20 and the mark at -40.
            foreach (UISprite sprite in sprites)
            {
                sprite.transform.localPosition = new UnityEngine.Vector3(totalWidth - sprite.width * 0.5f, 0f, 0f);
                sprite.depth = 2;
                // Every digit, sign and mark gets depth 2, and the same value is stored in the
                // UIDepthRecord.
                depthRecord.m_depths[sprite] = 2;
                totalWidth -= sprite.width;
            }

            if (!string.IsNullOrEmpty(backgroundName))
            {
                // The optional background gets depth 1, below the depth-2 sprites, and keeps the
                // position attaching gives it.
                UISprite background = CreateSprite("bg", "3DUI", backgroundName, root);
                background.depth = 1;
                depthRecord.m_depths[background] = 1;
            }

            return root;
        }

        public static UnityEngine.GameObject CreateMark(String name, UnityEngine.GameObject parent)
        {
            // Sprite from the "3DUI" atlas, with the name used both as object name and sprite
            // name.
            UISprite sprite = CreateSprite(name, "3DUI", name, parent);
            return sprite.gameObject;
        }

        public static void SetSize(UIWidget widget, UnityEngine.Vector2 size)
        {
            // Casting truncates toward zero, e.g. 99.7 becomes 99.
            var width = (int)size.x;
            var height = (int)size.y;
            // Returns early when the truncated size already matches, leaving any collider as it
            // is.
            if (width == widget.width && height == widget.height)
            {
                return;
            }

            widget.width = width;
            widget.height = height;
            UnityEngine.BoxCollider component = widget.GetComponent<UnityEngine.BoxCollider>();
            if (component != null)
            {
                // The collider center is (w/2, -h/2), placing its top-left corner at the object's
                // origin; its depth is zero.
                UnityEngine.Vector3 center = default(UnityEngine.Vector3);
                center.x = size.x * 0.5f;
                center.y = -size.y * 0.5f;
                center.z = 0f;
                component.center = center;
                UnityEngine.Vector3 colliderSize = default(UnityEngine.Vector3);
                colliderSize.x = size.x;
                colliderSize.y = size.y;
                colliderSize.z = 0f;
                component.size = colliderSize;
            }
        }

        public static void SetPosition(UnityEngine.GameObject target, UnityEngine.Vector2 position)
        {
            if (target == null)
            {
                return;
            }

            // Input y grows downward and is negated, e.g. (10, 20) becomes local (10, -20) with z
            // kept; a null target is ignored.
            Vector3 localPosition = target.transform.localPosition;
            localPosition.x = position.x;
            localPosition.y = -position.y;
            target.transform.localPosition = localPosition;
        }

        public static void SetWidgetPosition(UIWidget widget, UnityEngine.Vector2 position)
        {
            // Same y flip as SetPosition, applied to the widget's transform.
            Vector3 localPosition = widget.transform.localPosition;
            localPosition.x = position.x;
            localPosition.y = -position.y;
            widget.transform.localPosition = localPosition;
        }
    }
}
