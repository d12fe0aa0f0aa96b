/*
 * A tab control that accepts only TabItem children. For each one it builds a header label and a
 * toggle button, and then generates each page's own objects. Three lists run in parallel: index i
 * of m_btn, m_header and m_tabItem belong to the same tab. ArrangeOverride depends on this, so it
 * must run after DoGenerateGameObjects has filled all three lists. Clicking a button records its
 * index as selected, disables that button and enables the others. Layout puts every page in one
 * shared content rectangle and spaces the buttons in a row by each tab's width.
 */
using System.Collections;
using x.NGUI.MonoBehavior;
using UnityEngine;
using Annotations;
using Controls;
using App.Bindings2;
using App.Ui.Labels;
using UiFactories;
using UiMarkup;
using Logging;
using TabItems;
using global::App.Bindings.Sources;
using global::Dependency;
using App.Layout;
using System.Collections.Generic;

namespace Tabs
{
    [RegisteredName("TabControl")]
    class TabPanel : ControlElement, MarkupContainers.IChildContainer, ElementTree.IChildContainer
    {
        /// <summary>
        /// Parallel to m_header and m_tabItem by index; filled in DoGenerateGameObjects.
        /// </summary>
        List<UIToggleButton> m_btn;
        List<UILabel> m_header;
        List<TabItem> m_tabItem;
        /// <summary>
        /// Starts at 0 and changes only through SetSelectedIndex, which OnToggleClicked calls.
        /// </summary>
        int m_selectedIndex;
        /// <summary>
        /// The sprite name arrays default to empty arrays and are handed unchanged to every tab
        /// button.
        /// </summary>
        public static readonly BindableProperty TabStatesProperty = BindableProperty.Register("TabStates", typeof(string[]), typeof(TabPanel), new PropertyMetadata(new string[0], null));
        public static readonly BindableProperty TabPressedStatesProperty = BindableProperty.Register("TabPressedStates", typeof(string[]), typeof(TabPanel), new PropertyMetadata(new string[0], null));
        public static readonly BindableProperty StartXProperty = BindableProperty.Register("StartX", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));
        public static readonly BindableProperty StartYProperty = BindableProperty.Register("StartY", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));
        public static readonly BindableProperty PageStartYProperty = BindableProperty.Register("PageStartY", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));
        /// <summary>
        /// Extra horizontal shift added to every button except the first.
        /// </summary>
        public static readonly BindableProperty OffSetValueProperty = BindableProperty.Register("OffSetValue", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));
        public static readonly BindableProperty ContentWidthProperty = BindableProperty.Register("ContentWidth", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));
        public static readonly BindableProperty ContentHeightProperty = BindableProperty.Register("ContentHeight", typeof(int), typeof(TabPanel), new PropertyMetadata(0, null));

        /// <summary>
        /// Reuses Label2's font property with this type added as an owner; its value is the font
        /// given to every header label.
        /// </summary>
        public static readonly BindableProperty FontProperty = Label2.FontProperty.AddOwner(typeof(TabPanel));

        static TabPanel()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TabPanel), new PropertyMetadata("TabControl", null));
        }

        #region pro
        public string[] States
        {
            get { return (string[])GetEffectiveValue(TabStatesProperty); }
            set { SetValue(TabStatesProperty, value); }
        }

        public string[] PressedStates
        {
            get { return (string[])GetEffectiveValue(TabPressedStatesProperty); }
            set { SetValue(TabPressedStatesProperty, value); }
        }

        public int StartX
        {
            get { return (int)GetEffectiveValue(StartXProperty); }
            set { SetValue(StartXProperty, value); }
        }

        public int StartY
        {
            get { return (int)GetEffectiveValue(StartYProperty); }
            set { SetValue(StartYProperty, value); }
        }

        public int PageStartY
        {
            get { return (int)GetEffectiveValue(PageStartYProperty); }
            set { SetValue(PageStartYProperty, value); }
        }

        public int OffSetValue
        {
            get { return (int)GetEffectiveValue(OffSetValueProperty); }
            set { SetValue(OffSetValueProperty, value); }
        }

        public string Font
        {
            get { return (string)GetEffectiveValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public int ContentWidth
        {
            get { return (int)GetEffectiveValue(ContentWidthProperty); }
            set { SetValue(ContentWidthProperty, value); }
        }

        public int ContentHeight
        {
            get { return (int)GetEffectiveValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }
        #endregion

        public TabPanel()
        {
            m_btn = new List<UIToggleButton>();
            m_header = new List<UILabel>();
            m_tabItem = new List<TabItem>();
        }

        public int GetSelectedIndex()
        {
            return m_selectedIndex;
        }

        public void SetSelectedIndex(int value)
        {
            m_selectedIndex = value;
        }

        /// <summary>
        /// Markup children arrive here. Anything other than a TabItem throws, and items keep their
        /// arrival order, which becomes their tab index.
        /// </summary>
        public void AddChild(object child)
        {
            TabItem tabitems = child as TabItem;

            if (tabitems == null)
                throw new System.Exception("Only xTab can added to a panel.");
            m_tabItem.Add(tabitems);
        }

        /// <summary>
        /// Buttons are compared by reference. A button that is not in the list leaves the index
        /// unchanged but enables every button.
        /// </summary>
        public void OnToggleClicked(UIToggleButton btn)
        {
            for (int i = 0; i < m_btn.Count; i++)
            {
                if (m_btn[i] == btn)
                {
                    SetSelectedIndex(i);
                    // After a click on a listed button, exactly that button is disabled and all
                    // the others are enabled.
                    m_btn[i].enabled = false;
                    Debug.Log("index" + i.ToString());
                }
                else
                {
                    m_btn[i].enabled = true;
                }
            }
        }

        #region override

        public System.Collections.IEnumerable GetChildren()
        {
            return m_tabItem;
        }

        public IEnumerable<TabItem> GetTabItems()
        {
            return m_tabItem;
        }

        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            // Drains the base generator first, reporting one unit of loader work per step.
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }
            foreach (TabItem item in m_tabItem)
            {
                // The header text names both widgets; for example, a header "Bag" gives "BagLabel"
                // and "BagButton".
                string header = item.TabHeader;

                //创建header
                UILabel header_label = WidgetFactory.CreateLabel(header + "Label", Font);
                //添加header到组件树
                AddChildGameObject(header_label.gameObject);
                m_header.Add(header_label);
                //设置显示的文字
                m_header[m_header.Count - 1].text = header;
                //设置基点
                m_header[m_header.Count - 1].pivot = UIWidget.Pivot.Center;
                m_header[m_header.Count - 1].effectStyle = UILabel.Effect.Outline;
                //锁定大小
                m_header[m_header.Count - 1].MakePixelPerfect();

                // Reports one unit of loader work between creating the label and creating the
                // button.
                yield return MarkupLoader.AddWork(1);

                //创建按钮
                UIToggleButton btn = WidgetFactory.CreateToggleButton(header + "Button");
                //添加按钮到组件树
                AddChildGameObject(btn.gameObject);
                m_btn.Add(btn);
                // The atlas for the button background is loaded against the button's own game
                // object.
                m_btn[m_btn.Count - 1].m_btnBg.atlas = WidgetFactory.LoadAtlas(Atlas, m_btn[m_btn.Count - 1].gameObject);
                m_btn[m_btn.Count - 1].States = States;
                m_btn[m_btn.Count - 1].PressedStates = PressedStates;
                m_btn[m_btn.Count - 1].m_btnBg.MakePixelPerfect();
                // Every button reports to OnToggleClicked, which finds the button's index by
                // searching m_btn.
                m_btn[m_btn.Count - 1].m_onClick = OnToggleClicked;

                // A plain yield after each button, unlike the work-counting yields used elsewhere.
                yield return null;
            }

            //panel组件树数据加载
            foreach (TabItem panel in GetTabItems())
            {
                inner = panel.DoGenerateGameObjects();
                while (inner.MoveNext())
                {
                    yield return MarkupLoader.AddWork(1);
                }

                // A page without a game object is logged by its type but is still passed to
                // AddChildGameObject.
                if (panel.GameObject == null)
                    DebugLog.LogError(panel.GetType());

                AddChildGameObject(panel.GameObject);
            }
        }

        public override LayoutSize MeasureOverride(LayoutSize measureSize)
        {
            // Each page is measured with the full offered size, and the panel reports that same
            // size.
            foreach (var child in m_tabItem)
            {
                child.MeasureOverride(measureSize);
            }
            return measureSize;
        }

        public override void ArrangeOverride(ArrangeRect arrangeBounds)
        {
            base.ArrangeOverride(arrangeBounds);
            Vector3 pos = new Vector3();
            // Every page gets the same rectangle at StartX, PageStartY with the content size.
            for (int i = 0; i < m_tabItem.Count; i++)
            {
                ArrangeRect r = new ArrangeRect();
                r.X = StartX;
                r.Y = PageStartY;
                r.Width = ContentWidth;
                r.Height = ContentHeight;
                m_tabItem[i].ArrangeOverride(r);

                //按钮
                WidgetFactory.SetSize(m_btn[i].m_btnBg, new Vector2(m_tabItem[i].TabItemWidth, m_tabItem[i].TabItemHeight));
                if (i == 0)
                {
                    // Example: with StartX 10, width 80 and OffSetValue 5, tab 0 is at x=10, tab 1
                    // at 10+80+5=95 and tab 2 at 10+160+5=175, before the half-width shift below.
                    pos.x = StartX + i * m_tabItem[i].TabItemWidth;
                    pos.y = StartY;
                }
                else
                {
                    pos.x = StartX + i * m_tabItem[i].TabItemWidth + OffSetValue;
                    pos.y = StartY;
                }
                // Shifting by half the size moves the point from the corner to the center, to
                // match the labels' Center pivot; y moves down by half the height.
                pos.x = pos.x + m_tabItem[i].TabItemWidth / 2;
                pos.y = pos.y - m_tabItem[i].TabItemHeight / 2;
                Debug.Log("Y" + pos.y.ToString());

                m_header[i].transform.localPosition = pos;

                // The button sits 0.01 further along z than its label. Because pos is reused
                // across iterations, z grows by 0.01 for each tab.
                pos.z = pos.z + 0.01f;
                m_btn[i].transform.localPosition = pos;
            }
        }
        #endregion
    }
}
