/*
 * Shows an icon sprite with a quality frame sprite drawn over it, both centred in the widget's
 * arranged rectangle. Sprite and Quality are bindable properties. The game-object coroutine
 * creates both UISprites only after base generation has finished, and OnPropertyChanged passes
 * later changes into them only once they exist. Quality picks one of seven frame names by position
 * and also decides whether both sprites are active. Both sprites sit above the widget's own depth,
 * with the frame one step above the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Bindings2;
using Canvases;
using UiFactories;
using UiMarkup;
using Widgets;
using App.Layout;
using App.Bindings.Sources;
using Dependency;

namespace QualitySpriteWidgets
{
	#region QualitySprite
 
[Annotations.RegisteredName("QualitySprite")]
internal class QualitySpriteWidget : Controls.ControlElement
{
    public static readonly BindableProperty SpriteProperty;
    public string Sprite
    {
        get
        {
            return (string)GetPropertyValue(SpriteProperty);
        }
        set
        {
            SetPropertyValue(SpriteProperty, value);
        }
    }
    public static readonly BindableProperty QualityProperty;
    public int Quality
    {
        get
        {
            return (int)GetPropertyValue(QualityProperty);
        }
        set
        {
            SetPropertyValue(QualityProperty, value);
        }
    }
    static QualitySpriteWidget()
    {
        // The defaults are an empty icon name and quality 1, so an unset widget gets the first
        // frame name and stays visible.
        SpriteProperty = BindableProperty.Register("Sprite", typeof(string), typeof(QualitySpriteWidget), new PropertyMetadata(""));
        QualityProperty = BindableProperty.Register("Quality", typeof(int), typeof(QualitySpriteWidget), new PropertyMetadata(1));

        ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(QualitySpriteWidget), new PropertyMetadata("QualitySprite"));
    }

    public QualitySpriteWidget()
    {
        // A depth spacing of 10 on the canvas panel leaves more room than the +1 and +2 offsets
        // that SetGUIDepth gives the two sprites.
        SetAttachedPropertyValue(CanvasPanel.DepthSpacingProperty, typeof(CanvasPanel), 10);
    }

    public override System.Collections.IEnumerator DoGenerateGameObjects()
    {
        System.Collections.IEnumerator baseEnumerator = base.DoGenerateGameObjects();
        // Each step of the base generator is reported to the loader as one unit of work. The
        // sprites below are created only after the base has run to completion, so this.GameObject
        // is ready to be their parent.
        while (baseEnumerator.MoveNext())
        {
            yield return MarkupLoader.AddWork(1);
        }

        sprite = WidgetFactory.CreateSprite("Icon", this.Atlas, (string)GetPropertyValue(SpriteProperty), this.GameObject, false, 0);
        // The icon uses the widget's Atlas property, but the frame always comes from the "Common2"
        // atlas.
        spriteQuality = WidgetFactory.CreateSprite("QualityIcon", "Common2", GetQualitySpriteName((int)GetPropertyValue(QualityProperty)), this.GameObject, false, 0);

        // Any Quality change made before this point found spriteQuality null and was skipped, so
        // visibility is applied here from the current value.
        UpdateSpriteQuality((int)GetPropertyValue(QualityProperty));
    }

    protected override void OnPropertyChanged(BindableProperty memberInfo, object oldValue, object newValue)
    {
        base.OnPropertyChanged(memberInfo, oldValue, newValue);
        if (memberInfo == SpriteProperty)
        {
            if (sprite != null)
            {
                sprite.spriteName = (string)newValue;
            }
        }
        else if (memberInfo == QualityProperty)
        {
            if (spriteQuality != null)
            {
                // The frame name and visibility change together. Without UpdateSpriteQuality, an
                // out-of-range quality would show the fallback first frame instead of hiding.
                spriteQuality.spriteName = GetQualitySpriteName((int)newValue);
                UpdateSpriteQuality((int)newValue);
            }
        }
        else if (memberInfo == GuiElement.AtlasProperty)
        {
            if (sprite != null)
            {
                // A new atlas is loaded for the icon only, and MakePixelPerfect resizes it to the
                // sprite's native size in that atlas.
                sprite.atlas = WidgetFactory.LoadAtlas((string)newValue, sprite.gameObject);
                sprite.MakePixelPerfect();
            }
        }
    }

    string GetQualitySpriteName(int qulity)
    {
        // Quality is 1-based. For example, quality 3 gives index 2 and the third name, while
        // quality 0 or 9 falls back to the first name.
        int _index = qulity - 1;
        return (_index >= 0 && _index < qualitySpriteName.Length) ? qualitySpriteName[_index] : qualitySpriteName[0];
    }

    void UpdateSpriteQuality(int Quality)
    {
        // Qualities outside 1..7 hide both sprites; 1..7 stay visible. Both sprites must exist
        // when this runs.
        if (Quality < 1 || Quality > qualitySpriteName.Length)
        {
            sprite.gameObject.SetActive(false);
            spriteQuality.gameObject.SetActive(false);
        }
        else
        {
            sprite.gameObject.SetActive(true);
            spriteQuality.gameObject.SetActive(true);
        }
    }

    public override LayoutSize MeasureOverride(LayoutSize availableSize)
    {
        return availableSize;
    }

    public override void ArrangeOverride(ArrangeRect finalRect)
    {
        base.ArrangeOverride(finalRect);
        // Both sprites are centred on the arranged rectangle. For a rect at (0,0) that is 100 by
        // 60, the centre is (50,30).
        WidgetFactory.SetWidgetPosition(sprite, new UnityEngine.Vector2(finalRect.X + finalRect.Width * 0.5f, finalRect.Y + finalRect.Height * 0.5f));
        // Both dimensions use the icon's width, so the icon is square. The frame below also takes
        // the icon's width, so the two sprites match in size.
        WidgetFactory.SetSize(sprite, new UnityEngine.Vector2(sprite.width, sprite.width));

        WidgetFactory.SetWidgetPosition(spriteQuality, new UnityEngine.Vector2(finalRect.X + finalRect.Width * 0.5f, finalRect.Y + finalRect.Height * 0.5f));
        WidgetFactory.SetSize(spriteQuality, new UnityEngine.Vector2(sprite.width, sprite.width));
    }

    protected override void SetGUIDepth(int value)
    {
        base.SetGUIDepth(value);
        if (sprite != null)
        {
            // The frame at +2 draws above the icon at +1.
            sprite.depth = value + 1;
        }

        if (spriteQuality != null)
        {
            spriteQuality.depth = value + 2;
        }
    }

    UISprite sprite;
    UISprite spriteQuality;
    string[] qualitySpriteName =
    {
        "pinzhise-baise",
        "pinzhise-lvse",
        "pinzhise-lanse",
        "pinzhise-zise",
        "pinzhise-jinse",
        "pinzhise-chengse",
        "pinzhise-hongse"
    };
}
#endregion

}
