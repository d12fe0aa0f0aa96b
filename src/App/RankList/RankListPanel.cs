/*
 * Turns one ranking entry into up to eight bindable text columns for a rank list row. The static
 * constructor registers eight string properties, Text1 to Text8. The instance constructor picks a
 * highlight colour when the row belongs to the local player, and BuildLines lays out the column
 * values in an order that depends on the list type. The constructor then writes each value into
 * the matching property with a colour prefix. The rank table supplies both the column count used
 * for placeholders and the column that is tinted green.
 */
using System.Collections.Generic;
using global::Dependency;
using global::App.Bindings.Sources;
using xNetwork;
using App.Bindings2;
using App.Text2;
using Client.Utilities;
using Game.Missions;
using GameData;
using Ranking;

namespace App.RankList
{
    /// <summary>
    /// Each Text property defaults to an empty string, so a column that BuildLines does not fill
    /// stays blank.
    /// </summary>
    class RankListPanel : ViewModelBase
    {
        public static readonly BindableProperty FirstLineProperty;

        public static readonly BindableProperty SecondLineProperty;

        public static readonly BindableProperty ThirdLineProperty;

        public static readonly BindableProperty FourthLineProperty;

        public static readonly BindableProperty FifthLineProperty;

        public static readonly BindableProperty SixthLineProperty;

        public static readonly BindableProperty SeventhLineProperty;

        public static readonly BindableProperty EighthLineProperty;

        /// <summary>
        /// Set once from the constructor argument and not changed afterwards by this class.
        /// </summary>
        public RankListType ListType;

        /// <summary>
        /// Maps a column index to its property: index 0 is Text1 and index 7 is Text8. BuildLines
        /// yields at most seven values, so every index stays inside this array.
        /// </summary>
        private BindableProperty[] lineProperties;

        public RankListPanel(RankEntry entry, RankListType listType)
        {
            // Built per instance from the static fields, which the static constructor has already
            // filled before any instance constructor runs.
            this.lineProperties = new BindableProperty[] { RankListPanel.FirstLineProperty, RankListPanel.SecondLineProperty, RankListPanel.ThirdLineProperty, RankListPanel.FourthLineProperty, RankListPanel.FifthLineProperty, RankListPanel.SixthLineProperty, RankListPanel.SeventhLineProperty, RankListPanel.EighthLineProperty };
            this.ListType = listType;
            string color = ColorPalette.DefaultColor;
            // On army lists the entry's points value is compared with the local player's army id.
            // On every other list it is compared with the main player's uid. Partner lists also
            // match when the entry's tag equals the main player's name.
            if ((listType == RankListType.RLT_ARMY && (entry.GetPoints() == GameGlobals.GetInstance().GetLocalPlayerState().Army.GetArmyId())) || ((entry.GetPoints() == GameGlobals.GetMainPlayer().GetProfile().Uid && listType != RankListType.RLT_ARMY) || (listType == RankListType.RLT_PARTNER && entry.GetTag() == GameGlobals.GetMainPlayer().GetProfile().Name)))
            {
                color = ColorPalette.YellowColor;
            }
            // The rank table row is looked up by the enum's hash code, which for an enum is
            // derived from its underlying integer value.
            Mission config = GameGlobals.GetInstance().GetDataManager().GetRankTable().GetItem(listType.GetHashCode()).Data;
            // The highlight colour is applied to only one column, chosen inside BuildLines.
            List<string> lines = this.BuildLines(entry, listType, color);
            int columnCount = GameGlobals.GetInstance().GetDataManager().GetRankTable().GetColumnCount(listType.GetHashCode());
            // Walks only the produced values, so properties past the list's length keep their
            // empty default.
            for (int i = 0; i < lines.Count; i++)
            {
                // config.num is a 1-based column number. For example, with num 3, lines[2] gets
                // the green prefix and every other value is used unchanged.
                string text = (i + 1 == config.num) ? (ColorPalette.GreenColor + lines[i]) : lines[i];
                // An empty value inside the configured column count shows as "--". An empty value
                // beyond it is still written, carrying only the default colour prefix.
                if (i < columnCount && string.IsNullOrEmpty(text))
                {
                    this.SetValue(this.lineProperties[i], ColorPalette.DefaultColor + "--");
                }
                else
                {
                    this.SetValue(this.lineProperties[i], ColorPalette.DefaultColor + text);
                }
            }
        }

        /// <summary>
        /// Returns the column strings in display order, and the first one is the rank number for
        /// every listed type. A list type not named in the switch yields an empty list, so the
        /// constructor sets no property.
        /// </summary>
        private List<string> BuildLines(RankEntry entry, RankListType listType, string color)
        {
            List<string> list = new List<string>();
            switch (listType)
            {
                case RankListType.RLT_LV:
                case RankListType.RLT_PLAYER:
                case RankListType.RLT_TEAM:
                    {
                        list.Add(entry.rank.ToString());
                        list.Add(color + entry.name);
                        // Here the title holds a numeric id. int.Parse throws FormatException if
                        // it is not a number, and the parsed id keys the job table to fetch a
                        // display name.
                        list.Add(GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(int.Parse(entry.GetTitle())).Data.GetName());
                        list.Add(entry.GetSubtitle());
                        list.Add(entry.GetDescription());
                        list.Add(entry.GetTag());
                        break;
                    }
                case RankListType.RLT_ARMY:
                    {
                        list.Add(entry.rank.ToString());
                        list.Add(color + entry.name);
                        // Army rows show the title text as is, with no job table lookup.
                        list.Add(entry.GetTitle());
                        list.Add(entry.GetSubtitle());
                        list.Add(entry.GetDescription());
                        list.Add(entry.GetTag());
                        break;
                    }
                // Mount rows carry five columns and omit the tag.
                case RankListType.RLT_MOUNTS:
                    {
                        list.Add(entry.rank.ToString());
                        list.Add(color + entry.name);
                        list.Add(GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(int.Parse(entry.GetTitle())).Data.GetName());
                        list.Add(entry.GetSubtitle());
                        list.Add(entry.GetDescription());
                        break;
                    }
                case RankListType.RLT_IMMORTAL:
                    {
                        list.Add(entry.rank.ToString());
                        list.Add(color + entry.name);
                        list.Add(GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(int.Parse(entry.GetTitle())).Data.GetName());
                        list.Add(entry.GetSubtitle());
                        list.Add(entry.GetDescription());
                        list.Add(entry.GetTag());
                        break;
                    }
                case RankListType.RLT_PARTNER:
                    {
                        list.Add(entry.rank.ToString());
                        // On partner rows the points value is used as a hero table key rather than
                        // a score.
                        HeroData hero = GameGlobals.GetInstance().GetDataManager().GetHeroTable().GetItem(entry.GetPoints()).Data;
                        // A description other than "0" is appended after a plus sign. For example,
                        // description "3" with hero name Ash gives "Ash+3".
                        if (entry.GetDescription() != "0")
                            list.Add(hero.name + "+" + entry.GetDescription());
                        else
                            list.Add(hero.name);
                        // The hero's charm value is used as the job table key for the third
                        // column.
                        list.Add(GameGlobals.GetInstance().GetDataManager().GetJobTable().GetItem(hero.GetCharm()).Data.GetName());
                        list.Add(GameHelpers.GetEthnicityLabel(hero.GetEthnicityType()));
                        list.Add(entry.GetTitle());
                        list.Add(entry.GetSubtitle());
                        // On partner rows the highlight colour marks the tag column, which is the
                        // value the constructor matches against the player's name.
                        list.Add(color + entry.GetTag());
                        break;
                    }
            }
            return list;
        }

        static RankListPanel()
        {
            FirstLineProperty = BindableProperty.Register("Text1", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            SecondLineProperty = BindableProperty.Register("Text2", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            ThirdLineProperty = BindableProperty.Register("Text3", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            FourthLineProperty = BindableProperty.Register("Text4", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            FifthLineProperty = BindableProperty.Register("Text5", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            SixthLineProperty = BindableProperty.Register("Text6", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            SeventhLineProperty = BindableProperty.Register("Text7", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
            EighthLineProperty = BindableProperty.Register("Text8", typeof(string), typeof(RankListPanel), new PropertyMetadata(""));
        }
    }
}
