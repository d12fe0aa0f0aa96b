namespace GameDataRecords {
    /// <summary>
    /// Plain data record with a level, costs and an icon path.
    /// </summary>
    public class GameDataRecord : bc.ModelBase {
        public string id;
        public string name;
        public string description;
        public int level;
        public int maxLevel;
        public uint baseCost;
        public uint upgradeCost;
        public string iconPath;
    }
}
