/*
 * Holds an optional skill id (field 1) and a repeated list of nested skill entries (field 2, tag
 * 18). hasSkillId tracks the id, which is written only once SetSkillId has been called or field 1
 * has been read. Each entry is encoded as its length from SkillEntry.CalculateSize, followed by
 * SkillEntry.Serialize. Deserialize appends decoded entries to the list the constructors create.
 * Setters and list mutators clear cachedSize.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace App.Player.Skills {
    public class SkillList : App.Protocol.MessageBase {
        private int cachedSize;
        /// <summary>
        /// Becomes true on SetSkillId or when field 1 is decoded, and is never reset, so an id of
        /// zero that was set explicitly is still written.
        /// </summary>
        private bool hasSkillId;

        private int skillId;

        public int GetSkillId() {
            return this.skillId;
        }

        public void SetSkillId(int a) {
            this.skillId = a;
            this.hasSkillId = true;
            this.cachedSize = 0;
        }

        private List<App.Skills.Entries.SkillEntry> skills;
        /// <summary>
        /// The getter hands out a ToList copy, so CalculateSize and Serialize, which loop through
        /// it, each build a fresh list per call. The setter keeps the caller's list itself.
        /// </summary>
        public List<App.Skills.Entries.SkillEntry> skill {
            get {
                return this.skills.ToList();
            }
            set {
                this.skills = value;
                this.cachedSize = 0;
            }
        }

        public int GetSkillCount() {
            return this.skills.Count;
        }

        public App.Skills.Entries.SkillEntry GetSkill(int a) {
            return this.skills[a];
        }
        public void SetSkill(int a, App.Skills.Entries.SkillEntry b) {
            this.skills[a] = b;
            this.cachedSize = 0;
        }
        public void RemoveSkillAt(int a) {
            this.skills.RemoveAt(a);
            this.cachedSize = 0;
        }
        public void AddSkill(App.Skills.Entries.SkillEntry a) {
            this.skills.Add(a);
            this.cachedSize = 0;
        }

        public SkillList() {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.skills = new List<App.Skills.Entries.SkillEntry>();
        }

        public SkillList(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.skills = new List<App.Skills.Entries.SkillEntry>();
            this.Deserialize(a);
        }

        /// <summary>
        /// With no id and no entries the size is 0, the same as the not-computed marker, so the
        /// empty case is recomputed every time. Example: id 3 and one entry of 4 bytes gives (1 +
        /// 1) + (1 + 1 + 4) = 8.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                if (this.hasSkillId) {
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                    this.cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.GetSkillId());
                }
                foreach (App.Skills.Entries.SkillEntry a in skill) {
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(a.CalculateSize());
                    cachedSize += a.CalculateSize();
                }
            }
            return cachedSize;
        }

        public byte[] ToBytes() {
            MemoryStream stream = new MemoryStream();
            BinaryWriter b = new BinaryWriter(stream);
            this.Serialize(b);
            return stream.ToArray();
        }

        public void Serialize(BinaryWriter a) {
            if (this.hasSkillId) {
                Encoding.WireFormat.WriteVarint32(a, 8);
                Encoding.WireFormat.WriteVarint32(a, this.GetSkillId());
            }
            foreach (App.Skills.Entries.SkillEntry b in skill) {
                // 18 is field 2 with wire type 2; the length prefix must equal what Serialize then
                // writes.
                Encoding.WireFormat.WriteVarint32(a, 18);
                Encoding.WireFormat.WriteVarint32(a, b.CalculateSize());
                b.Serialize(a);
            }
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        public void Deserialize(BinaryReader a, int b) {
            while (b > 0) {
                int c;
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.skillId);
                            // Marks the id as present, so a decoded message writes field 1 back
                            // out and counts it in its size.
                            this.hasSkillId = true;
                            break;
                        }
                    case 2: {
                            int e;
                            b -= Encoding.WireFormat.ReadVarint32(a, out e);
                            App.Skills.Entries.SkillEntry f = new App.Skills.Entries.SkillEntry();
                            f.Deserialize(a, e);
                            // SkillEntry.Deserialize consumed e bytes from the same reader, so b
                            // drops by e to stay aligned with the stream.
                            b -= e;
                            this.skills.Add(f);
                            break;
                        }
                }
            }
        }
    }
}
