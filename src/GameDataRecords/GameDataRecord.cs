namespace GameDataRecords {
    /// <summary>
    /// Plain data record with a level, costs and an icon path.
    /// </summary>
    public class GameDataRecord : AbstractModels.ModelBase {
        public string id;
        public string name;
        public string description;
        public int level;
        public int maxLevel;
        public uint baseCost;
        public uint upgradeCost;
        public string iconPath;

        // ResourceManager uses this record for a file to download (id: url, baseCost: crc,
        // upgradeCost: unpacked crc, iconPath: kind) and names the other fields as below.
        /// <summary>Local path the download is written to (name).</summary>
        public string Name { get { return name; } set { name = value; } }
        /// <summary>Path the archive is unpacked to (description).</summary>
        public string Description { get { return description; } set { description = value; } }
        /// <summary>Download size in bytes (level).</summary>
        public int Level { get { return level; } set { level = value; } }
        /// <summary>Unpacked size in bytes (maxLevel).</summary>
        public int MaxLevel { get { return maxLevel; } set { maxLevel = value; } }
    }
}
