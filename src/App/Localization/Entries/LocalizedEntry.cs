/*
 * Wraps a localized text row and picks its string by language. Chinese reads GetText(),
 * Traditional reads GetNote(), and any other language yields an empty string.
 */
namespace App.Localization.Entries
{
    public class LocalizedEntry : ItemWrappers.ItemRef<App.Data.Text.LocalizedText>
    {
        public LocalizedEntry(App.Data.Text.LocalizedText data) : base(data)
        {
        }

        public string GetTextForLanguage(x.Game.GUI.MultiLanguageType type)
        {
            string result = "";
            x.Game.GUI.MultiLanguageType type2 = type;
            switch (type2)
            {
                case x.Game.GUI.MultiLanguageType.Chinese:
                    result = Value.GetText();
                    break;
                case x.Game.GUI.MultiLanguageType.Traditional:
                    result = Value.GetNote();
                    break;
            }
            return result;
        }
    }
}
