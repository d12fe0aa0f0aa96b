/*
 * A view model for one buff icon. Its Sprite property is set once in the constructor from the
 * BuffType.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace BuffModel
{
    class BuffEntry : ViewModelBase
    {
        public enum BuffType
        {
            AtkUp,
            AtkDown,
            DefUp,
            DefDown,
            HpUp,
            HpDown,
        }

        private static readonly BindableProperty Sprite;

        BuffType m_type;

        /// <summary>
        /// Indexed by the enum value, so this order must match BuffType. For example, DefUp has
        /// value 2 and takes the third name.
        /// </summary>
        static readonly string[] SPRITE_SHOW = new string[]{
            "gongjizengjia",
            "gongjijianshao",
            "fangyuzengjia",
            "fangyujianshao",
            "shengmingzengjia",
            "shengmingjianshao"
        };

        public BuffEntry(BuffType type)
        {
            m_type = type;
            SetValue(Sprite, SPRITE_SHOW[(int)m_type]);
        }

        static BuffEntry()
        {
            Sprite = BindableProperty.Register("Sprite", typeof(string), typeof(BuffEntry), new PropertyMetadata(""));
        }
    }
}
