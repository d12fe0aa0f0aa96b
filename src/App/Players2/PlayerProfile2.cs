/*
 * Holds a player profile of fourteen integer fields and converts it to and from a
 * protocol-buffers-style byte stream in which every field is a varint. Each setter stores its
 * value and zeroes cachedSize. ComputeSize rebuilds the cached length by mirroring WriteTo's
 * calls, WriteTo emits all fourteen fields in field order, and MergeFrom reads tag/value pairs
 * until its byte budget is spent. Fields use numbers 1 to 14, so from value03 on the suffix does
 * not match the field number.
 */
using System.IO;
namespace App.Players2
{
    public class PlayerProfile2 : Runtime2.MessageBase
    {
        /// <summary>
        /// Cached encoded length, where zero means it must be recomputed; all fourteen setters
        /// reset it.
        /// </summary>
        private int cachedSize;
        /// <summary>
        /// Field 1 on the wire; value02 is field 2, and value03 through value10 are fields 7
        /// through 14.
        /// </summary>
        private int value01;
        private int value02;
        /// <summary>
        /// Fields 3 to 6 on the wire are experience, moneyAmount, potentialValue and energyValue in
        /// that order, exposed through the exp, money, potential and energy properties.
        /// </summary>
        private int experience;
        private int moneyAmount;
        private int potentialValue;
        private int energyValue;
        private int value03;
        private int value04;
        private int value05;
        private int value06;
        private int value07;
        private int value08;
        private int value09;
        private int value10;

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue01()
        {
            return value01;
        }

        /// <summary>
        /// This and every other setter clears cachedSize, so a later ComputeSize reflects the new
        /// value instead of the previously cached length.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue01(int value)
        {
            value01 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue02()
        {
            return value02;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue02(int value)
        {
            value02 = value;
            cachedSize = 0;
        }

        /// <summary>
        /// exp, money, potential and energy are properties, unlike the Get/Set method pairs used
        /// for the other ten fields; all of them clear the cache the same way.
        /// </summary>
        public int exp
        {
            get {
                return experience;
            }
            set {
                experience = value;
                cachedSize = 0;
            }
        }

        public int money
        {
            get {
                return moneyAmount;
            }
            set {
                moneyAmount = value;
                cachedSize = 0;
            }
        }

        public int potential
        {
            get {
                return potentialValue;
            }
            set {
                potentialValue = value;
                cachedSize = 0;
            }
        }

        public int energy
        {
            get {
                return energyValue;
            }
            set {
                energyValue = value;
                cachedSize = 0;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue03()
        {
            return value03;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue03(int value)
        {
            value03 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue04()
        {
            return value04;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue04(int value)
        {
            value04 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue05()
        {
            return value05;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue05(int value)
        {
            value05 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue06()
        {
            return value06;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue06(int value)
        {
            value06 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue07()
        {
            return value07;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue07(int value)
        {
            value07 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue08()
        {
            return value08;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue08(int value)
        {
            value08 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue09()
        {
            return value09;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue09(int value)
        {
            value09 = value;
            cachedSize = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetValue10()
        {
            return value10;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue10(int value)
        {
            value10 = value;
            cachedSize = 0;
        }

        public PlayerProfile2() : base()
        {
            // cachedSize starts at zero so the first ComputeSize call computes the length.
            this.cachedSize = 0;
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so EnsureInitialized is called before
        /// MergeFrom reads the bytes.
        /// </summary>
        public PlayerProfile2(byte[] data) : this()
        {
            this.MergeFrom(data);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ComputeSize()
        {
            // Only a zero cache triggers the sum, which then starts from zero; a non-zero value is
            // returned unchanged until a setter clears it.
            if (this.cachedSize == 0)
            {
                // Tags are the field number times eight with wire type 0, so they run 8, 16 and on
                // up to 112; all are below 128, so with 7-bit varint groups each takes one byte
                // and the total is 14 plus the sizes of the fourteen values.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue01());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue02());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.exp);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.money);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.potential);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.energy);
                // Tag 56 is field 7, which holds value03; this position must match WriteTo and
                // case 7 in MergeFrom for the size to equal the bytes written.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(56);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue03());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(64);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue04());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(72);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue05());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(80);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue06());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(88);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue07());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(96);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue08());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(104);
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue09());
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(112);
                // For example, if every value is zero except money at 1000, the sum is 14 tag
                // bytes plus 13 one-byte zeros plus 2 bytes for 1000, which is 29.
                this.cachedSize += App.Net.Codec.VarintCodec.VarintSize32(this.GetValue10());
            }

            return this.cachedSize;
        }

        public byte[] ToByteArray()
        {
            // Builds the bytes by running WriteTo against a fresh MemoryStream and returns a copy
            // of its contents; the length equals ComputeSize only while the two methods list the
            // same calls in the same order.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new BinaryWriter(stream);
            this.WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(System.IO.BinaryWriter writer)
        {
            // Every field is written, even when zero, so a receiving MergeFrom overwrites all
            // fourteen fields instead of keeping older values for omitted ones.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 8);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue01());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 16);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue02());
            // Tag 24 = 3 << 3 | 0 introduces field 3, the experience value read back by case 3
            // below.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.exp);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.money);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.potential);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.energy);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 56);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue03());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 64);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue04());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 72);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue05());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 80);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue06());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 88);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue07());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 96);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue08());
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 104);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue09());
            // Tag 112 = 14 << 3 closes the message with value10; nothing follows it, so the
            // written length is set entirely by these fourteen pairs.
            App.Net.Codec.VarintCodec.WriteVarint32(writer, 112);
            App.Net.Codec.VarintCodec.WriteVarint32(writer, this.GetValue10());
        }

        public void MergeFrom(byte[] data)
        {
            // A null array throws from the MemoryStream constructor; an empty one sets the budget
            // to zero and changes nothing.
            System.IO.BinaryReader reader = new BinaryReader(new MemoryStream(data));
            this.MergeFrom(reader, data.Length);
        }

        /// <summary>
        /// remaining is the number of bytes this message may consume from reader; the loop stops
        /// once it reaches zero or below, leaving later stream bytes unread.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                // Each read returns the bytes it consumed, which are taken off the budget; the
                // tag's upper bits give the field number, for example 40 >> 3 = 5 for
                // potentialValue.
                remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag);
                byte fieldNumber = (byte)(tag >> 3);

                // Fields absent from the input keep whatever they held before the call, because
                // only a matching case assigns.
                switch (fieldNumber)
                {
                    // Values go straight into the backing fields through out parameters rather
                    // than through the setters.
                    case 1:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value01);
                        break;
                    case 2:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value02);
                        break;
                    case 3:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.experience);
                        break;
                    case 4:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.moneyAmount);
                        break;
                    case 5:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.potentialValue);
                        break;
                    case 6:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.energyValue);
                        break;
                    case 7:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value03);
                        break;
                    case 8:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value04);
                        break;
                    case 9:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value05);
                        break;
                    case 10:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value06);
                        break;
                    case 11:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value07);
                        break;
                    case 12:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value08);
                        break;
                    case 13:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value09);
                        break;
                    // Case 14 matches tag 112 from WriteTo; case numbers here, tag constants in
                    // WriteTo and terms in ComputeSize must move together when a field is added.
                    case 14:
                        remaining -= App.Net.Codec.VarintCodec.ReadVarint32(reader, out this.value10);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
