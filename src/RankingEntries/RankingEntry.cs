/*
 * Turns one leaderboard record into five display strings for binding: rank, name, layer name,
 * stage number and time. The constructor passes the record straight to BindRank. BindRank writes
 * every string with the default colour prefix, then rewrites them all with the yellow prefix when
 * the record belongs to the main player. The layer name and stage number are looked up in the rush
 * layer and rush stage tables.
 */
namespace RankingEntries
{
    public class RankingEntry:global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Registered in the static constructor as strings with an empty default, so a view bound
        /// to an entry built from a null record shows blanks.
        /// </summary>
        public static App.Bindings2.BindableProperty RankNum;
        public static App.Bindings2.BindableProperty RankName;
        public static App.Bindings2.BindableProperty RankLayerName;
        public static App.Bindings2.BindableProperty RankStageNum;
        public static App.Bindings2.BindableProperty RankTime;
        
        public RankingEntry(App.Rankings2.Ranking3 ranking)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            BindRank(ranking);
        }
        
        public void BindRank(App.Rankings2.Ranking3 ranking)
        {
            // A null record leaves every property at its previous value, which on a fresh entry is
            // the empty default.
            if (ranking == null)
            {
                return;
            }
            SetValue(RankNum, App.Text2.ColorPalette.DefaultColor + ranking.rank.ToString());
            SetValue(RankName, App.Text2.ColorPalette.DefaultColor + ranking.name);
            // With a non-zero Flags, the layer is Kind + 1 and the stage number is Flags. With
            // Flags 0, the layer is Kind and the stage number is the last index of that key's
            // stage list. For example, Kind 3 with Flags 2 gives layer 4 and stage 2. Kind 3 with
            // Flags 0 and five profiles under key 3 gives layer 3 and stage 4.
            int stage = ranking.Kind + 1;
            int stageNum = ranking.Flags;
            if (stageNum == 0)
            {
                stage = ranking.Kind;
                var profiles = App.GameGlobals.GetInstance().GetDataManager().RushStage().GetByKey(stage);
                stageNum = profiles.Count - 1;
            }
            var stageInfo = App.GameGlobals.GetInstance().GetDataManager().RushLayer().FindById(stage);
            // When the layer id has no table entry, RankLayerName is not written and keeps its
            // earlier value.
            if (stageInfo != null)
            {
                SetValue(RankLayerName, App.Text2.ColorPalette.DefaultColor + stageInfo.name);
            }
            SetValue(RankStageNum, App.Text2.ColorPalette.DefaultColor + stageNum.ToString());
            SetValue(RankTime, App.Text2.ColorPalette.DefaultColor + Client.Utilities.GameHelpers.FormatTimestamp("yyyy-MM-dd HH:mm:ss", ranking.time));
            // The default-coloured values above are overwritten here, so the main player's own row
            // shows the same data in yellow.
            if (ranking.uid == App.GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
            {
                SetValue(RankNum, App.Text2.ColorPalette.YellowColor + ranking.rank.ToString());
                SetValue(RankName, App.Text2.ColorPalette.YellowColor + ranking.name);
                SetValue(RankStageNum, App.Text2.ColorPalette.YellowColor + stageNum.ToString());
                SetValue(RankTime, App.Text2.ColorPalette.YellowColor + Client.Utilities.GameHelpers.FormatTimestamp("yyyy-MM-dd HH:mm:ss", ranking.time));
                if (stageInfo != null)
                {
                    SetValue(RankLayerName, App.Text2.ColorPalette.YellowColor + stageInfo.name);
                }
            }
        }
        
        static RankingEntry()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            RankNum = App.Bindings2.BindableProperty.Register("RankNum", typeof(string), typeof(RankingEntries.RankingEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
            RankName = App.Bindings2.BindableProperty.Register("RankName", typeof(string), typeof(RankingEntries.RankingEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
            RankLayerName = App.Bindings2.BindableProperty.Register("RankLayerName", typeof(string), typeof(RankingEntries.RankingEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
            RankStageNum = App.Bindings2.BindableProperty.Register("RankStageNum", typeof(string), typeof(RankingEntries.RankingEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
            RankTime = App.Bindings2.BindableProperty.Register("RankTime", typeof(string), typeof(RankingEntries.RankingEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
        }
    }
}
