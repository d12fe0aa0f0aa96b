/*
 * A templated button that shows the Sprite image and swaps to PressedSprite while held, raises its
 * Click event on click, and shows a numeric badge whenever Num is not zero. When HaveEffect turns
 * true it spawns an effect object, shows the "New" marker and starts a task-manager coroutine that
 * bounces the marker once. The first click after that destroys the effect, hides the marker and
 * stops the task. Template children are found in OnTemplateLoaded, so property values set earlier
 * are applied there instead of in OnPropertyChanged.
 */
using System.Collections;
using Annotations;
using App;
using App.Bindings2;
using App.Eventing;
using App.Ui.Labels;
using TaskRuntime;
using global::App.Bindings.Sources;
using Controls;
using CustomControls;
using global::Dependency;
using Ui.Sprites;
using UiFactories;
using UnityEngine;
using Widgets;

namespace ActivityUi
{
    [RegisteredName("ActivityButton")]
    public class ActivityButton : CustomUserControl
    {
        public static readonly BindableProperty SpriteProperty;
        public static readonly BindableProperty PressedSpriteProperty;
        public static readonly EventRegistration ClickEvent;
        public static readonly BindableProperty NumProperty;
        public static readonly BindableProperty HaveEffectProperty;
	/// <summary>
	/// The spawned effect object. Non-null means the effect is showing, which both _HaveEffect and
	/// OnClick test.
	/// </summary>
	GameObject m_go;

	public string Sprite { 
	    get { return (string)this.GetValue ( SpriteProperty ) ; } 
	    set { this.SetValue ( SpriteProperty , value ) ; }
	}
	public bool HaveEffect { 
	    get { return (bool)this.GetValue ( HaveEffectProperty ) ; } 
	    set { this.SetValue ( HaveEffectProperty , value ) ; }
	}
	public string PressedSprite { 
	    get { return (string)this.GetValue ( PressedSpriteProperty ) ; } 
	    set { this.SetValue ( PressedSpriteProperty , value ) ; }
	}

        public override void OnTemplateLoaded()
        {
            base.OnTemplateLoaded();
            m_Sprite = FindChildElementByType<SpriteWidget>();            
            // Only the initial image is set here. OnPropertyChanged ignores SpriteProperty, so a
            // later Sprite value appears on the next press or release through OnPressed.
            m_Sprite.SpriteName = Sprite;
            m_numElement = FindChildElement("Num");
            m_numLabel = FindChildElementByType<Label2>();
            // Applies the Num value set before the template existed, since OnPropertyChanged skips
            // Num while m_numLabel is still null.
            __numChange((int)GetValue(NumProperty));
            m_NewSprite = FindChildElement("New") as SpriteWidget;
            // Starts the effect and the bounce if HaveEffect was already true; otherwise hides
            // the marker.
            if (this.HaveEffect)
            {
                _HaveEffect();
            }
            else
            {
                m_NewSprite.Visibility = App2.GuiCore.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Registers the bindable properties with their defaults (no sprites, Num 0 so the badge
        /// starts hidden, HaveEffect false) and ties the control to the "Template_ActivityButton"
        /// template.
        /// </summary>
        static ActivityButton()
        {
            SpriteProperty = BindableProperty.Register("Sprite", typeof(string), typeof(ActivityButton), new PropertyMetadata(null));
            PressedSpriteProperty = BindableProperty.Register("PressedSprite", typeof(string), typeof(ActivityButton), new PropertyMetadata(null));
            ClickEvent = EventRegistration.RegisterEvent("Click", typeof(ClickArgs), typeof(ActivityButton));
            NumProperty = BindableProperty.Register("Num", typeof(int), typeof(ActivityButton), new PropertyMetadata(0));
            HaveEffectProperty = BindableProperty.Register("HaveEffect", typeof(bool), typeof(ActivityButton), new PropertyMetadata(false));

            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ActivityButton), new PropertyMetadata("ActivityButton"));
            ControlElement.TemplateProperty.SetTypeMetadata(typeof(ActivityButton), new PropertyMetadata("Template_ActivityButton", null, 
                        delegate(object a) { return ControlElement.LoadTemplate(a); }));
        }
        SpriteWidget m_Sprite;
        GuiElement m_numElement;
        Label2 m_numLabel;
        SpriteWidget m_NewSprite;
        void OnPressed(StateButton btn, bool pressed)
        {
            // Example: pressed true shows PressedSprite, and the release call with false restores
            // Sprite.
            m_Sprite.SpriteName = pressed ? this.PressedSprite : this.Sprite;
        }        
        void OnClick(StateButton btn)
        {
            // Click is raised on every click, before and regardless of the effect teardown below.
            RaiseEvent(ClickEvent, this);
            if (m_go != null)
            {
                GameObject.Destroy(m_go);
                m_go = null;
                m_NewSprite.Visibility = App2.GuiCore.Visibility.Hidden;
                if (m_task != null)
                {
                    GameGlobals.GetInstance().TaskManager.StopTask(m_task, null);
                }
            }
        }
        /// <summary>
        /// Zero hides the whole badge element. Any other value, negative included, is shown as
        /// text, e.g. 3 becomes "3".
        /// </summary>
        void __numChange(int a)
        {
            if (a != 0)
            {
                m_numLabel.Text = a.ToString();
                m_numElement.Visibility = App2.GuiCore.Visibility.Visible;                
            }
            else
            {
                m_numElement.Visibility = App2.GuiCore.Visibility.Hidden;
            }
        }
        protected override void OnPropertyChanged(BindableProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            // Num is applied only once the template is loaded. HaveEffect reacts only to true, so
            // setting it back to false leaves a shown effect in place until the button is clicked.
            if (dp == NumProperty)
            {
                if (m_numLabel != null)
                {
                    int v = (int)newValue;
                    __numChange(v);
                }
            }
            else if (dp == HaveEffectProperty)
            {
                if ((bool)newValue)
                {
                    _HaveEffect();
                }
            }

        }

	TaskHandle m_task ;
	/// <summary>
	/// Stops the bounce task when the control goes away so the coroutine does not keep moving the
	/// marker's GameObject.
	/// </summary>
	protected override void OnDestroy ( )
	{
	    base.OnDestroy ( ) ;
	    if ( m_task != null )
	    {
		GameGlobals.GetInstance().TaskManager.StopTask ( m_task , null ) ;
	    }
	}
        void _HaveEffect()
        {
            // The m_go check keeps repeated true values from spawning a second effect. The
            // m_NewSprite check makes calls before the template loads do nothing, and
            // OnTemplateLoaded tries again then. The effect is placed at (45, 45) relative to this
            // control.
            if (m_go == null && m_NewSprite != null)
            {
                m_go = WidgetFactory.CreateEffect("Comm/Comm_MainUI02", this, new Vector2(45, 45));
                m_NewSprite.Visibility = App2.GuiCore.Visibility.Visible;
                // A task is started only while m_task is null. Neither OnClick nor OnDestroy
                // resets the field after stopping the task.
                if (m_task == null)
                {
                    m_task = GameGlobals.GetInstance().TaskManager.StartCoroutine(_Effect(m_NewSprite.GameObject), 0);
                }
            }
        }

	/// <summary>
	/// Moves the target up by 10 units at 20 units per second and back down, about half a second
	/// each way, one step per frame. Each loop writes the position before testing its condition, so
	/// the peak and the end can overshoot by up to one step. At 60 fps a step is about 0.33, so the
	/// marker may end roughly 0.33 below where it started.
	/// </summary>
	private IEnumerator _Effect ( GameObject target )
	{
            Vector3 startPosition = target.transform.localPosition;
            float startY = startPosition.y;
            float peakHeight = 10f;
            float offset = 0;
            float speed = 20f;
            while (offset <= peakHeight)
            {
                offset += Time.deltaTime * speed;
                target.transform.localPosition = new Vector3(startPosition.x, startY + offset, startPosition.z);
		yield return null;
            }
            while (offset >= 0)
            {
                offset -= Time.deltaTime * speed;
                target.transform.localPosition = new Vector3(startPosition.x, startY + offset, startPosition.z);
		yield return null;
            }
            yield return null;
        }
    }
}
