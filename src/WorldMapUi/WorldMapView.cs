/*
 * Fills the bindings for a world map screen: the map and sprite names come from the map id, and up
 * to five numbered layer slots come from the rush layer table's entries for that map. The
 * constructor passes each entry, in list order, to ShowLayer. ShowLayer sets that slot's name,
 * offsets, context text, check flag and atlas, then records the size of the entry's stage list in
 * LayerIndexByStage. Each slot has its own static properties, so the switch repeats the same steps
 * per slot. Slots with no entry keep their registered defaults, including Hidden visibility.
 */
namespace WorldMapUi
{
    public class WorldMapView:global::Dependency.ViewModelBase
    {
        /// <summary>
        /// Map and sprite names; the constructor sets each to its base string followed by the map
        /// id.
        /// </summary>
        public static App.Bindings2.BindableProperty WorldMap;
        public static App.Bindings2.BindableProperty WorldMapSprite;
        /// <summary>
        /// Atlas name per slot. It starts as "WorldMap" and can change only to "WorldMap_gray" in
        /// ShowLayer.
        /// </summary>
        public static App.Bindings2.BindableProperty LayerAtlas1;
        public static App.Bindings2.BindableProperty LayerAtlas2;
        public static App.Bindings2.BindableProperty LayerAtlas3;
        public static App.Bindings2.BindableProperty LayerAtlas4;
        public static App.Bindings2.BindableProperty LayerAtlas5;
        /// <summary>
        /// Slot positions, taken from the entry's third and fourth values; they default to 0.
        /// </summary>
        public static App.Bindings2.BindableProperty OffsetX1;
        public static App.Bindings2.BindableProperty OffsetY1;
        public static App.Bindings2.BindableProperty OffsetX2;
        public static App.Bindings2.BindableProperty OffsetY2;
        public static App.Bindings2.BindableProperty OffsetX3;
        public static App.Bindings2.BindableProperty OffsetY3;
        public static App.Bindings2.BindableProperty OffsetX4;
        public static App.Bindings2.BindableProperty OffsetY4;
        public static App.Bindings2.BindableProperty OffsetX5;
        public static App.Bindings2.BindableProperty OffsetY5;
        /// <summary>
        /// Slot labels, taken from the entry's name; they default to empty.
        /// </summary>
        public static App.Bindings2.BindableProperty LayerName1;
        public static App.Bindings2.BindableProperty LayerName2;
        public static App.Bindings2.BindableProperty LayerName3;
        public static App.Bindings2.BindableProperty LayerName4;
        public static App.Bindings2.BindableProperty LayerName5;
        /// <summary>
        /// Slot visibility. It defaults to Hidden, and ShowLayer sets Visible for each slot it
        /// fills, so unfilled slots stay hidden.
        /// </summary>
        public static App.Bindings2.BindableProperty LayerVisbility1;
        public static App.Bindings2.BindableProperty LayerVisbility2;
        public static App.Bindings2.BindableProperty LayerVisbility3;
        public static App.Bindings2.BindableProperty LayerVisbility4;
        public static App.Bindings2.BindableProperty LayerVisbility5;
        /// <summary>
        /// Slot text made of the entry's first value, a colon and its second value.
        /// </summary>
        public static App.Bindings2.BindableProperty Context1;
        public static App.Bindings2.BindableProperty Context2;
        public static App.Bindings2.BindableProperty Context3;
        public static App.Bindings2.BindableProperty Context4;
        public static App.Bindings2.BindableProperty Context5;
        /// <summary>
        /// Slot flag. It defaults to false and is set true only when the entry's first and second
        /// values are both 1; nothing sets it back to false.
        /// </summary>
        public static App.Bindings2.BindableProperty Check1;
        public static App.Bindings2.BindableProperty Check2;
        public static App.Bindings2.BindableProperty Check3;
        public static App.Bindings2.BindableProperty Check4;
        public static App.Bindings2.BindableProperty Check5;
        /// <summary>
        /// Maps each shown entry's second value to the last index of its stage list in the rush
        /// stage table. ShowLayer fills it with Add, so two entries with the same second value make
        /// ShowLayer throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> LayerIndexByStage;
        /// <summary>
        /// Selects the group of layer entries and supplies the suffix of both map names.
        /// </summary>
        public int MapId;
        
        public WorldMapView(int mapId)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            LayerIndexByStage = new System.Collections.Generic.Dictionary<int, int>();
            MapId = mapId;
            // For example, map id 2 gives "WorldMap2" and "shijeiditu2", and map id 1 matches the
            // registered defaults.
            SetValue(WorldMap, "WorldMap" + MapId);
            SetValue(WorldMapSprite, "shijeiditu" + MapId);
            System.Collections.Generic.List<App.Skills3.SkillInfo> stages = App.GameGlobals.GetInstance().GetDataManager().RushLayer().GetByGroup(MapId);
            // A null list leaves all five slots hidden and LayerIndexByStage empty.
            if (stages != null)
            {
                for (int i = 0; i < stages.Count; i++)
                {
                    // Slots are one-based, so the first entry fills slot 1. An entry past the
                    // fifth matches no case in ShowLayer but is still added to LayerIndexByStage.
                    int layer = i + 1;
                    ShowLayer(layer, stages[i]);
                }
            }
        }
        
        /// <summary>
        /// Fills one slot from one layer entry, then records the entry in LayerIndexByStage. A
        /// layer number outside 1 to 5 skips the switch and only does the recording. Properties are
        /// set but never reset, so filling a slot again overwrites only what the new entry sets.
        /// </summary>
        public void ShowLayer(int layer, App.Skills3.SkillInfo info)
        {
            string context;
            System.Collections.Generic.List<App.Players2.PlayerProfile2> profiles;
            int first = info.GetValue01();
            // For example, a first value of 3 and a second value of 7 give the context "3:7".
            context = first.ToString() + ":" + info.GetValue02().ToString();
            switch (layer)
            {
                case 1:
                {
                    // The check test is independent of the grey-out test below, so an entry with
                    // values 1 and 1 can be both checked and grey.
                    if (info.GetValue01() == 1 && info.GetValue02() == 1)
                    {
                        SetValue(Check1, true);
                    }
                    SetValue(LayerName1, info.name);
                    SetValue(LayerVisbility1, App2.GuiCore.Visibility.Visible);
                    // Offsets are bound as ints taken directly from the entry's third and fourth
                    // values.
                    SetValue(OffsetX1, info.GetValue03());
                    SetValue(OffsetY1, info.GetValue04());
                    SetValue(Context1, context);
                    // Greys out the layer when its stage value exceeds Rush.PlayerLevel + 1. For example,
                    // with PlayerLevel 4, stage 5 keeps the normal atlas and stage 6 turns grey. Otherwise
                    // the "WorldMap" default stays.
                    if (info.GetValue02() > App.GameGlobals.GetInstance().Rush.PlayerLevel + 1)
                    {
                        SetValue(LayerAtlas1, "WorldMap_gray");
                    }
                    break;
                }

                // Slots 2 to 5 repeat the steps of slot 1, each against its own numbered
                // properties, so a change to one case has to be made in all five.
                case 2:
                {
                    if (info.GetValue01() == 1 && info.GetValue02() == 1)
                    {
                        SetValue(Check2, true);
                    }
                    SetValue(LayerName2, info.name);
                    SetValue(LayerVisbility2, App2.GuiCore.Visibility.Visible);
                    SetValue(OffsetX2, info.GetValue03());
                    SetValue(OffsetY2, info.GetValue04());
                    SetValue(Context2, context);
                    if (info.GetValue02() > App.GameGlobals.GetInstance().Rush.PlayerLevel + 1)
                    {
                        SetValue(LayerAtlas2, "WorldMap_gray");
                    }
                    break;
                }

                // Slot 3 follows the same steps as slot 1.
                case 3:
                {
                    if (info.GetValue01() == 1 && info.GetValue02() == 1)
                    {
                        SetValue(Check3, true);
                    }
                    SetValue(LayerName3, info.name);
                    SetValue(LayerVisbility3, App2.GuiCore.Visibility.Visible);
                    SetValue(OffsetX3, info.GetValue03());
                    SetValue(OffsetY3, info.GetValue04());
                    SetValue(Context3, context);
                    if (info.GetValue02() > App.GameGlobals.GetInstance().Rush.PlayerLevel + 1)
                    {
                        SetValue(LayerAtlas3, "WorldMap_gray");
                    }
                    break;
                }

                // Slot 4 follows the same steps as slot 1.
                case 4:
                {
                    if (info.GetValue01() == 1 && info.GetValue02() == 1)
                    {
                        SetValue(Check4, true);
                    }
                    SetValue(LayerName4, info.name);
                    SetValue(LayerVisbility4, App2.GuiCore.Visibility.Visible);
                    SetValue(OffsetX4, info.GetValue03());
                    SetValue(OffsetY4, info.GetValue04());
                    SetValue(Context4, context);
                    if (info.GetValue02() > App.GameGlobals.GetInstance().Rush.PlayerLevel + 1)
                    {
                        SetValue(LayerAtlas4, "WorldMap_gray");
                    }
                    break;
                }

                // Slot 5 is the last slot the switch handles; a sixth or later entry reaches only
                // the code after the switch.
                case 5:
                {
                    if (info.GetValue01() == 1 && info.GetValue02() == 1)
                    {
                        SetValue(Check5, true);
                    }
                    SetValue(LayerName5, info.name);
                    SetValue(LayerVisbility5, App2.GuiCore.Visibility.Visible);
                    SetValue(OffsetX5, info.GetValue03());
                    SetValue(OffsetY5, info.GetValue04());
                    SetValue(Context5, context);
                    if (info.GetValue02() > App.GameGlobals.GetInstance().Rush.PlayerLevel + 1)
                    {
                        SetValue(LayerAtlas5, "WorldMap_gray");
                    }
                    break;
                }

            }
            // This runs for every layer number, including those the switch ignores. The stored
            // value is the stage list's count minus one, the same calculation RankingEntry uses
            // for its stage number when Flags is 0; for example, a key with 6 stage profiles
            // stores 5.
            profiles = App.GameGlobals.GetInstance().GetDataManager().RushStage().GetByKey(info.GetValue02());
            LayerIndexByStage.Add(info.GetValue02(), profiles.Count - 1);
        }
        
        /// <summary>
        /// Registers every bindable property with its default. These defaults are what a slot shows
        /// when ShowLayer never fills it.
        /// </summary>
        static WorldMapView()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // These defaults match the names the constructor builds for map id 1.
            WorldMap = App.Bindings2.BindableProperty.Register("WorldMap", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap1", null));
            WorldMapSprite = App.Bindings2.BindableProperty.Register("WorldMapSprite", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("shijeiditu1", null));
            LayerAtlas1 = App.Bindings2.BindableProperty.Register("LayerAtlas1", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap", null));
            LayerAtlas2 = App.Bindings2.BindableProperty.Register("LayerAtlas2", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap", null));
            LayerAtlas3 = App.Bindings2.BindableProperty.Register("LayerAtlas3", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap", null));
            LayerAtlas4 = App.Bindings2.BindableProperty.Register("LayerAtlas4", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap", null));
            LayerAtlas5 = App.Bindings2.BindableProperty.Register("LayerAtlas5", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("WorldMap", null));
            OffsetX1 = App.Bindings2.BindableProperty.Register("OffsetX1", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetY1 = App.Bindings2.BindableProperty.Register("OffsetY1", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetX2 = App.Bindings2.BindableProperty.Register("OffsetX2", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetY2 = App.Bindings2.BindableProperty.Register("OffsetY2", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetX3 = App.Bindings2.BindableProperty.Register("OffsetX3", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetY3 = App.Bindings2.BindableProperty.Register("OffsetY3", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetX4 = App.Bindings2.BindableProperty.Register("OffsetX4", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetY4 = App.Bindings2.BindableProperty.Register("OffsetY4", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetX5 = App.Bindings2.BindableProperty.Register("OffsetX5", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            OffsetY5 = App.Bindings2.BindableProperty.Register("OffsetY5", typeof(int), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(0, null));
            LayerName1 = App.Bindings2.BindableProperty.Register("LayerName1", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("", null));
            LayerName2 = App.Bindings2.BindableProperty.Register("LayerName2", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("", null));
            LayerName3 = App.Bindings2.BindableProperty.Register("LayerName3", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("", null));
            LayerName4 = App.Bindings2.BindableProperty.Register("LayerName4", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("", null));
            LayerName5 = App.Bindings2.BindableProperty.Register("LayerName5", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata("", null));
            // All five slots start Hidden until ShowLayer fills them.
            LayerVisbility1 = App.Bindings2.BindableProperty.Register("LayerVisbility1", typeof(App2.GuiCore.Visibility), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            LayerVisbility2 = App.Bindings2.BindableProperty.Register("LayerVisbility2", typeof(App2.GuiCore.Visibility), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            LayerVisbility3 = App.Bindings2.BindableProperty.Register("LayerVisbility3", typeof(App2.GuiCore.Visibility), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            LayerVisbility4 = App.Bindings2.BindableProperty.Register("LayerVisbility4", typeof(App2.GuiCore.Visibility), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            LayerVisbility5 = App.Bindings2.BindableProperty.Register("LayerVisbility5", typeof(App2.GuiCore.Visibility), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(App2.GuiCore.Visibility.Hidden, null));
            Context1 = App.Bindings2.BindableProperty.Register("Context1", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(null));
            Context2 = App.Bindings2.BindableProperty.Register("Context2", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(null));
            Context3 = App.Bindings2.BindableProperty.Register("Context3", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(null));
            Context4 = App.Bindings2.BindableProperty.Register("Context4", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(null));
            Context5 = App.Bindings2.BindableProperty.Register("Context5", typeof(string), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(null));
            Check1 = App.Bindings2.BindableProperty.Register("Check1", typeof(bool), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(false, null));
            Check2 = App.Bindings2.BindableProperty.Register("Check2", typeof(bool), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(false, null));
            Check3 = App.Bindings2.BindableProperty.Register("Check3", typeof(bool), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(false, null));
            Check4 = App.Bindings2.BindableProperty.Register("Check4", typeof(bool), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(false, null));
            Check5 = App.Bindings2.BindableProperty.Register("Check5", typeof(bool), typeof(WorldMapUi.WorldMapView), new global::App.Bindings.Sources.PropertyMetadata(false, null));
        }
    }
}
