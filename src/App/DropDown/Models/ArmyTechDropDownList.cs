/*
 * Holds the data for a drop-down list and its options. DropDownListModel turns a list of strings
 * into DropDownOption rows that share one atlas and set of sprites, numbers them by position, and
 * keeps the callback to run when an option is picked. Each DropDownOption binds its atlas, three
 * sprite names and text, and keeps its index for the panel that shows it.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;
using App.Collections;
using App.DropDown.Options;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using Ui;

namespace App.DropDown.Models
{
    /// <summary>
    /// 下拉列表的数据模型
    /// </summary>
    internal class DropDownListModel : ViewModelBase
    {
        #region members 成员
        //当前的下拉数据
        public static BindableProperty OptionListProp = BindableProperty.Register("DownList", typeof(ObservableList<DropDownOption>), typeof(DropDownListModel), new PropertyMetadata(null));

        public BaseWindow OwnerPanel;
        public Action OnSelected;
        /// <summary>
        /// Bound as the option list itself, so rows added after binding appear in the same bound
        /// collection.
        /// </summary>
        public ObservableList<DropDownOption> Options;
        #endregion

        #region logic

        /// <summary>
        /// The shorter constructor passes the hover sprite as the pressed sprite too, so a pressed
        /// option looks the same as a hovered one.
        /// </summary>
        public DropDownListModel(string btnAtlas, string normalSprite, string hovSprite, List<string> textsList, Action action, bool colored)
        {
            Options = new ObservableList<DropDownOption>();
            Init(btnAtlas, normalSprite, hovSprite, hovSprite, textsList, action, colored);
        }

        public DropDownListModel(string btnAtlas, string normalSprite, string hovSprite, string pressedSprite, List<string> textsList, Action action, bool colored)
        {
            Options = new ObservableList<DropDownOption>();
            Init(btnAtlas, normalSprite, hovSprite, pressedSprite, textsList, action, colored);
        }

        private void Init(string btnAtlas, string normalSprite, string hovSprite, string pressedSprite, List<string> textsList, Action action, bool colored)
        {
            // The empty list is bound first and filled afterwards, and the property keeps the same
            // instance throughout.
            SetValue(OptionListProp, Options);
            // Index follows the position in textsList, starting at 0. For texts "A", "B" and "C"
            // the options get 0, 1 and 2, which is the value the panel later stores as
            // SelectedOptionIndex.
            int index = 0;
            foreach (string text in textsList)
            {
                string showText = text;
                // When colored is true, the default color tag is put before each text; otherwise
                // the text is shown as given.
                if (colored)
                {
                    showText = ColorPalette.DefaultColor + text;
                }
                DropDownOption node = new DropDownOption(btnAtlas, normalSprite, hovSprite, pressedSprite, showText, index);
                Options.Add(node);
                index++;
            }
            // Stored after the options are built. DropDownListPanel invokes it on click, with no
            // arguments.
            this.OnSelected = action;
        }

        #endregion
    }
}

namespace App.DropDown.Options
{
    internal class DropDownOption : ViewModelBase
    {
        #region members
        //所属atlas的名称
        public static BindableProperty AtlasProp = BindableProperty.Register("MyAtlas", typeof(string), typeof(DropDownOption), new PropertyMetadata("", null));
        //对应的悬浮到图片
        public static BindableProperty HoverSpriteProp = BindableProperty.Register("HoverSprite", typeof(string), typeof(DropDownOption), new PropertyMetadata("", null));
        //正常状态的图片
        public static BindableProperty NormalSpriteProp = BindableProperty.Register("NormalSprite", typeof(string), typeof(DropDownOption), new PropertyMetadata("", null));
        //按下的图片
        public static BindableProperty PressedSpriteProp = BindableProperty.Register("PressedSprite", typeof(string), typeof(DropDownOption), new PropertyMetadata("", null));
        //当前数据的显示文本
        public static BindableProperty TextProp = BindableProperty.Register("MyText", typeof(string), typeof(DropDownOption), new PropertyMetadata("", null));

        /// <summary>
        /// Position of this option in the model's text list, read by the panel when the option is
        /// clicked.
        /// </summary>
        public int Index;
        #endregion

        #region func
        /// <summary>
        /// 初始化
        /// </summary>
        public DropDownOption(string btnAtlas, string normalSprite, string hovSprite, string pressedSprite, string text, int index)
        {
            //构建数据模型
            Init(btnAtlas, normalSprite, hovSprite, pressedSprite, text, index);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="btnAtlas"></param>
        /// <param name="normalSprite"></param>
        /// <param name="hovSprite"></param>
        /// <param name="pressedSprite"></param>
        /// <param name="text"></param>
        /// <param name="index"></param>
        private void Init(string btnAtlas, string normalSprite, string hovSprite, string pressedSprite, string text, int index)
        {

            //btn布局数据
            SetValue(AtlasProp, btnAtlas);
            SetValue(NormalSpriteProp, normalSprite);
            SetValue(HoverSpriteProp, hovSprite);
            SetValue(PressedSpriteProp, pressedSprite);
            SetValue(TextProp, text);
            this.Index = index;

        }
        #endregion
    }
}
