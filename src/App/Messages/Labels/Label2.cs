/*
 * Holds an integer code and a text string and encodes them as field 1 (varint, tag 8) and field 2
 * (string, tag 18), always both and in that order. Setters clear cachedSize so GetSerializedSize
 * recounts on demand. MergeFrom overwrites whichever fields it finds in the input and leaves the
 * others as they were.
 */
using System.IO;
using System.Linq;
namespace App.Messages.Labels
{
    public class Label2 : App.Protocol.MessageBase
    {
        private int cachedSize;
        private int code;
        /// <summary>
        /// Stays null until SetText or a field-2 read assigns it.
        /// </summary>
        private string text;

        public int GetCode()
        {
            return code;
        }

        public void SetCode(int value)
        {
            code = value;
            cachedSize = 0;
        }

        public string GetText()
        {
            return text;
        }

        public void SetText(string value)
        {
            text = value;
            cachedSize = 0;
        }

        public Label2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        public Label2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetCode());
                // Tag 18 is (2 << 3) | 2, a length-delimited field. ComputeStringSize has to count
                // exactly what WriteString writes, so that the cached size matches the output.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                cachedSize += Encoding.WireFormat.ComputeStringSize(GetText());
            }
            return cachedSize;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }

        public void WriteTo(BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetCode());
            Encoding.WireFormat.WriteVarint32(writer, 18);
            Encoding.WireFormat.WriteString(writer, GetText());
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            while (length > 0)
            {
                int tag;
                // Each tag read subtracts its own byte count before the field value is read.
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out code);
                        break;
                    case 2:
                        // ReadString returns the bytes it consumed. These are taken off length, as
                        // with the varint reads, so the loop stops at the end of this message.
                        length -= Encoding.WireFormat.ReadString(reader, out text);
                        break;
                }
            }
        }
    }
}
