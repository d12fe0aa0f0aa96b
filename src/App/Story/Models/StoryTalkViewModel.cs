/*
 * Holds one story dialog line for binding: speaker name, text, NPC image and a continue label. The
 * name and text setters prepend a color code, and the constructor fills the continue label with
 * yellow translated text.
 */
namespace App.Story.Models
{
    using global::App.Bindings.Sources;
    using App.Bindings2;
    using App.Text2;
    using global::Dependency;

    public class StoryTalkViewModel : ViewModelBase
    {
        public static BindableProperty PlayerNameProperty;
        public static BindableProperty InformationProperty;
        public static BindableProperty NpcImageProperty;
        public static BindableProperty ContinueLableProperty;

        public static void Dummy()
        {
        }

        public StoryTalkViewModel()
        {
            this.SetValue(ContinueLableProperty, ColorPalette.YellowColor + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate("juqing-duihuajixu", false));
        }

        public string PlayerName
        {
            get { return (string)this.GetValue(PlayerNameProperty); }
            // The getter returns the stored string with the color prefix, so assigning a read
            // value back adds the prefix a second time.
            set { this.SetValue(PlayerNameProperty, ColorPalette.YellowColor + value); }
        }

        public string Information
        {
            get { return (string)this.GetValue(InformationProperty); }
            set { this.SetValue(InformationProperty, ColorPalette.DefaultColor + value); }
        }

        public string NpcImage
        {
            get { return (string)this.GetValue(NpcImageProperty); }
            // Stored as given, with no color prefix.
            set { this.SetValue(NpcImageProperty, value); }
        }

        /// <summary>
        /// Runs before the first instance is built, so the constructor's SetValue sees a registered
        /// property.
        /// </summary>
        static StoryTalkViewModel()
        {
            PlayerNameProperty = BindableProperty.Register("PlayerName", typeof(string), typeof(StoryTalkViewModel), new PropertyMetadata(null));
            InformationProperty = BindableProperty.Register("Information", typeof(string), typeof(StoryTalkViewModel), new PropertyMetadata(null));
            NpcImageProperty = BindableProperty.Register("NpcImage", typeof(string), typeof(StoryTalkViewModel), new PropertyMetadata(null));
            ContinueLableProperty = BindableProperty.Register("ContinueLable", typeof(string), typeof(StoryTalkViewModel), new PropertyMetadata(null));
        }
    }
}
