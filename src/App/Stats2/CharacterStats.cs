/*
 * Holds ten integer fields and converts them to and from the same tagged varint form that
 * Character uses. Field n is preceded by key n × 8 and written as a varint, so the keys run from 8
 * to 80. WriteTo emits all ten in field order, and GetSerializedSize totals the same terms and
 * keeps the total in cachedSize until a setter clears it. ParseFields reads keys and values
 * against a byte budget, storing them directly into the backing fields.
 */
using System.IO;
using App.Net.Codec;

namespace App.Stats2 {
public class CharacterStats : Runtime2.MessageBase {
    /// <summary>
    /// 0 means the total must be recomputed. With ten keys always counted, a computed total is
    /// never 0.
    /// </summary>
    private int cachedSize;
    private int idValue;
    private int stat2;
    private int stat3;
    private int stat4;
    private int stat5;
    private int stat6;
    private int stat7;
    private int stat8;
    private int stat9;
    private int stat10;

    /// <summary>
    /// Field 1, exposed as a property while the other nine use Get/Set method pairs. Both styles
    /// clear cachedSize.
    /// </summary>
    public int id {
        get { return idValue; }
        set {
            idValue = value;
            cachedSize = 0;
        }
    }

    public int GetStat2() {
        return stat2;
    }

    public void SetStat2(int value) {
        stat2 = value;
        cachedSize = 0;
    }

    public int GetStat3() {
        return stat3;
    }

    public void SetStat3(int value) {
        stat3 = value;
        cachedSize = 0;
    }

    public int GetStat4() {
        return stat4;
    }

    public void SetStat4(int value) {
        stat4 = value;
        cachedSize = 0;
    }

    public int GetStat5() {
        return stat5;
    }

    public void SetStat5(int value) {
        stat5 = value;
        cachedSize = 0;
    }

    public int GetStat6() {
        return stat6;
    }

    public void SetStat6(int value) {
        stat6 = value;
        cachedSize = 0;
    }

    public int GetStat7() {
        return stat7;
    }

    public void SetStat7(int value) {
        stat7 = value;
        cachedSize = 0;
    }

    public int GetStat8() {
        return stat8;
    }

    public void SetStat8(int value) {
        stat8 = value;
        cachedSize = 0;
    }

    public int GetStat9() {
        return stat9;
    }

    public void SetStat9(int value) {
        stat9 = value;
        cachedSize = 0;
    }

    public int GetStat10() {
        return stat10;
    }

    public void SetStat10(int value) {
        stat10 = value;
        cachedSize = 0;
    }

    /// <summary>
    /// Calls Bootstrapper.Bootstrap3.EnsureInitialized, as the byte-array constructor below also
    /// does before parsing.
    /// </summary>
    public CharacterStats() {
        Bootstrapper.Bootstrap3.EnsureInitialized();
    }

    public CharacterStats(byte[] data) {
        Bootstrapper.Bootstrap3.EnsureInitialized();
        ParseBytes(data);
    }

    /// <summary>
    /// Must list the same keys, 8 through 80, in the same order as WriteTo. Every key is below 128,
    /// so under base-128 varints each adds one byte, plus the size of its value.
    /// </summary>
    public int GetSerializedSize() {
        if (cachedSize == 0) {
            cachedSize += VarintCodec.VarintSize32(8);
            cachedSize += VarintCodec.VarintSize32(id);
            cachedSize += VarintCodec.VarintSize32(16);
            cachedSize += VarintCodec.VarintSize32(GetStat2());
            cachedSize += VarintCodec.VarintSize32(24);
            cachedSize += VarintCodec.VarintSize32(GetStat3());
            cachedSize += VarintCodec.VarintSize32(32);
            cachedSize += VarintCodec.VarintSize32(GetStat4());
            cachedSize += VarintCodec.VarintSize32(40);
            cachedSize += VarintCodec.VarintSize32(GetStat5());
            cachedSize += VarintCodec.VarintSize32(48);
            cachedSize += VarintCodec.VarintSize32(GetStat6());
            cachedSize += VarintCodec.VarintSize32(56);
            cachedSize += VarintCodec.VarintSize32(GetStat7());
            cachedSize += VarintCodec.VarintSize32(64);
            cachedSize += VarintCodec.VarintSize32(GetStat8());
            cachedSize += VarintCodec.VarintSize32(72);
            cachedSize += VarintCodec.VarintSize32(GetStat9());
            cachedSize += VarintCodec.VarintSize32(80);
            cachedSize += VarintCodec.VarintSize32(GetStat10());
        }
        
        return cachedSize;
    }

    /// <summary>
    /// Builds the bytes from the current fields through WriteTo without consulting cachedSize.
    /// </summary>
    public byte[] ToByteArray() {
        MemoryStream _ms = new MemoryStream();
        System.IO.BinaryWriter _bw = new System.IO.BinaryWriter(_ms);
        
        WriteTo(_bw);
        return _ms.ToArray();
    }

    /// <summary>
    /// Writes all ten fields, zeros included, so the output always contains ten key/value pairs.
    /// </summary>
    public void WriteTo(System.IO.BinaryWriter _bw) {
        VarintCodec.WriteVarint32(_bw, 8);
        VarintCodec.WriteVarint32(_bw, id);
        VarintCodec.WriteVarint32(_bw, 16);
        VarintCodec.WriteVarint32(_bw, GetStat2());
        VarintCodec.WriteVarint32(_bw, 24);
        VarintCodec.WriteVarint32(_bw, GetStat3());
        VarintCodec.WriteVarint32(_bw, 32);
        VarintCodec.WriteVarint32(_bw, GetStat4());
        VarintCodec.WriteVarint32(_bw, 40);
        VarintCodec.WriteVarint32(_bw, GetStat5());
        VarintCodec.WriteVarint32(_bw, 48);
        VarintCodec.WriteVarint32(_bw, GetStat6());
        VarintCodec.WriteVarint32(_bw, 56);
        VarintCodec.WriteVarint32(_bw, GetStat7());
        VarintCodec.WriteVarint32(_bw, 64);
        VarintCodec.WriteVarint32(_bw, GetStat8());
        VarintCodec.WriteVarint32(_bw, 72);
        VarintCodec.WriteVarint32(_bw, GetStat9());
        VarintCodec.WriteVarint32(_bw, 80);
        VarintCodec.WriteVarint32(_bw, GetStat10());
    }

    /// <summary>
    /// Parses into this instance using the full array length as the budget. Fields missing from
    /// data keep their current values.
    /// </summary>
    public void ParseBytes(byte[] data) {
        System.IO.BinaryReader _br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        ParseFields(_br, data.Length);
    }

    /// <summary>
    /// Every field here is an integer, so each recognised key is followed by exactly one varint. A
    /// key whose field number has no case has only the key itself consumed.
    /// </summary>
    public void ParseFields(System.IO.BinaryReader _br, int size) {
        while (size > 0) {
            int _k;
            size -= VarintCodec.ReadVarint32(_br, out _k);
            // Dropping the low three bits turns key 80 back into field 10. The low code is not
            // checked.
            byte _f = (byte) (_k >> 3);
            switch (_f) {
                case 1:
                    // Writes into the backing field directly, so cachedSize is not cleared by
                    // parsing.
                    size -= VarintCodec.ReadVarint32(_br, out idValue);
                    break;
                case 2:
                    size -= VarintCodec.ReadVarint32(_br, out stat2);
                    break;
                case 3:
                    size -= VarintCodec.ReadVarint32(_br, out stat3);
                    break;
                case 4:
                    size -= VarintCodec.ReadVarint32(_br, out stat4);
                    break;
                case 5:
                    size -= VarintCodec.ReadVarint32(_br, out stat5);
                    break;
                case 6:
                    size -= VarintCodec.ReadVarint32(_br, out stat6);
                    break;
                case 7:
                    size -= VarintCodec.ReadVarint32(_br, out stat7);
                    break;
                case 8:
                    size -= VarintCodec.ReadVarint32(_br, out stat8);
                    break;
                case 9:
                    size -= VarintCodec.ReadVarint32(_br, out stat9);
                    break;
                case 10:
                    size -= VarintCodec.ReadVarint32(_br, out stat10);
                    break;
            }
        }
    }
}
}
