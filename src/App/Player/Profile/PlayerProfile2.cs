/*
 * Encodes a player profile as five always-written varint fields (partner, level, experience,
 * currency and energy, as fields 1 to 5), followed by a repeated list of nested skill entries in
 * field 6. Serialize and CalculateSize walk the fields in the same order. Each skill is written as
 * tag 50, then its length from SkillEntry.CalculateSize, then its body from SkillEntry.Serialize.
 * Every setter and list mutator clears cachedSize. The byte-array constructor builds the empty
 * skill list before decoding, because Deserialize appends to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace App.Player.Profile {
    public class PlayerProfile2 : App.Protocol.MessageBase {
        private int cachedSize;

        private int partner;
        public int partnerId {
            get {
                return this.partner;
            }
            set {
                this.partner = value;
                this.cachedSize = 0;
            }
        }

        private int level;

        public int GetLevel() {
            return this.level;
        }

        public void SetLevel(int a) {
            this.level = a;
            this.cachedSize = 0;
        }

        private int experience;
        public int exp {
            get {
                return this.experience;
            }
            set {
                this.experience = value;
                this.cachedSize = 0;
            }
        }

        private int currency;

        public int GetCurrency() {
            return this.currency;
        }

        public void SetCurrency(int a) {
            this.currency = a;
            this.cachedSize = 0;
        }

        private int energy;

        public int GetEnergy() {
            return this.energy;
        }

        public void SetEnergy(int a) {
            this.energy = a;
            this.cachedSize = 0;
        }

        private List<App.Skills.Entries.SkillEntry> skills;
        /// <summary>
        /// Returns a copy made by ToList. Adding to or removing from it does not change the
        /// profile, but the SkillEntry objects are shared.
        /// </summary>
        public List<App.Skills.Entries.SkillEntry> GetSkills() {
            return this.skills.ToList();
        }

        /// <summary>
        /// Stores the caller's list, not a copy, so the caller and this profile share one list
        /// afterwards.
        /// </summary>
        public void SetSkills(List<App.Skills.Entries.SkillEntry> value) {
            this.skills = value;
            this.cachedSize = 0;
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

        public PlayerProfile2() {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.skills = new List<App.Skills.Entries.SkillEntry>();
        }

        public PlayerProfile2(byte[] a) {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            this.skills = new List<App.Skills.Entries.SkillEntry>();
            this.Deserialize(a);
        }

        /// <summary>
        /// Sums the tag and value sizes for the five scalars, then the tag, length prefix and body
        /// for each skill. Example: partnerId 0, level 10, exp 1000, currency 0, energy 5 and no
        /// skills give (1 + 1) + (1 + 1) + (1 + 2) + (1 + 1) + (1 + 1) = 11 bytes.
        /// </summary>
        public int CalculateSize() {
            if (this.cachedSize == 0) {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.partnerId);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(16);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetLevel());
                // Tags 24, 32 and 40 are fields 3, 4 and 5 with wire type 0.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(24);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(this.exp);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(32);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCurrency());
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(40);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetEnergy());
                foreach (App.Skills.Entries.SkillEntry a in skills) {
                    // 50 is field 6 with wire type 2, which is length-delimited.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(50);
                    // The skill's size is asked for twice, once for the length prefix and once for
                    // the body; its own cache makes the second call cheap.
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
            Encoding.WireFormat.WriteVarint32(a, 8);
            Encoding.WireFormat.WriteVarint32(a, this.partnerId);
            Encoding.WireFormat.WriteVarint32(a, 16);
            Encoding.WireFormat.WriteVarint32(a, GetLevel());
            Encoding.WireFormat.WriteVarint32(a, 24);
            Encoding.WireFormat.WriteVarint32(a, this.exp);
            Encoding.WireFormat.WriteVarint32(a, 32);
            Encoding.WireFormat.WriteVarint32(a, GetCurrency());
            Encoding.WireFormat.WriteVarint32(a, 40);
            Encoding.WireFormat.WriteVarint32(a, GetEnergy());
            foreach (App.Skills.Entries.SkillEntry b in skills) {
                Encoding.WireFormat.WriteVarint32(a, 50);
                // The prefix and the body must agree, because the reader uses this number to know
                // how many bytes the nested entry spans.
                Encoding.WireFormat.WriteVarint32(a, b.CalculateSize());
                b.Serialize(a);
            }
        }

        public void Deserialize(byte[] a) {
            BinaryReader reader = new BinaryReader(new MemoryStream(a));
            this.Deserialize(reader, a.Length);
        }

        /// <summary>
        /// Fields are assigned as they arrive, so a scalar seen twice keeps its last value, while
        /// skills accumulate in order.
        /// </summary>
        public void Deserialize(BinaryReader a, int b) {
            while (b > 0) {
                int c;
                b -= Encoding.WireFormat.ReadVarint32(a, out c);
                // The wire type in the low three bits is discarded; only the field number picks
                // the case.
                byte d = (byte)(c >> 3);
                switch (d) {
                    case 1: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.partner);
                            break;
                        }
                    case 2: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.level);
                            break;
                        }
                    case 3: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.experience);
                            break;
                        }
                    case 4: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.currency);
                            break;
                        }
                    case 5: {
                            b -= Encoding.WireFormat.ReadVarint32(a, out this.energy);
                            break;
                        }
                    case 6: {
                            int e;
                            // e is the nested entry's length. SkillEntry.Deserialize reads that
                            // span from the shared reader, and b is reduced by e afterwards.
                            b -= Encoding.WireFormat.ReadVarint32(a, out e);
                            App.Skills.Entries.SkillEntry f = new App.Skills.Entries.SkillEntry();
                            f.Deserialize(a, e);
                            b -= e;
                            this.skills.Add(f);
                            break;
                        }
                }
            }
        }
    }
}
