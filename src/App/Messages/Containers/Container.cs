/*
 * Holds a version number and an ordered list of nested event messages, and converts them to and
 * from a tag-prefixed varint byte format. The setters and list methods each reset cachedSize, so
 * GetSerializedSize recounts on its next call. WriteTo and GetSerializedSize walk the fields in
 * the same order, so the counted size matches the bytes written. MergeFrom overwrites version and
 * appends the options it decodes, so merging into a non-empty object adds to what is already
 * there.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace App.Messages.Containers
{
    public class Container : App.Protocol.MessageBase
    {
        /// <summary>
        /// Byte count of the encoded message, where 0 means not yet computed, and every mutator
        /// clears it. The version is always counted, so a computed size is never 0 here.
        /// </summary>
        private int cachedSize;
        private int version;
        private List<App.Messages.Event.EventMessage> options;

        public int GetVersion()
        {
            return version;
        }

        public void SetVersion(int value)
        {
            version = value;
            cachedSize = 0;
        }

        public List<App.Messages.Event.EventMessage> GetOptions()
        {
            // Returns a new list, so adding or removing through it leaves this message unchanged.
            // The option objects themselves are the same instances.
            return options.ToList();
        }

        public void SetOptions(List<App.Messages.Event.EventMessage> value)
        {
            // Keeps the caller's list itself rather than a copy, so the caller and this message
            // share it. A null list makes the count, index and encoding members fail.
            options = value;
            cachedSize = 0;
        }

        public int GetOptionCount()
        {
            return options.Count;
        }

        public App.Messages.Event.EventMessage GetOption(int index)
        {
            return options[index];
        }

        public void SetOption(int index, App.Messages.Event.EventMessage option)
        {
            options[index] = option;
            cachedSize = 0;
        }

        public void RemoveOption(int index)
        {
            options.RemoveAt(index);
            cachedSize = 0;
        }

        public void AddOption(App.Messages.Event.EventMessage option)
        {
            options.Add(option);
            cachedSize = 0;
        }

        public Container()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            options = new List<App.Messages.Event.EventMessage>();
        }

        public Container(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            options = new List<App.Messages.Event.EventMessage>();
            MergeFrom(data);
        }

        public int GetSerializedSize()
        {
            if (cachedSize == 0)
            {
                // Tag 8 is (1 << 3) | 0: field 1 with wire type varint. For a small version such
                // as 3, the tag and the value take one byte each.
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetVersion());
                foreach (App.Messages.Event.EventMessage option in options)
                {
                    // Tag 18 is (2 << 3) | 2: field 2, length-delimited. Each option costs its
                    // tag, the varint of its body length and the body, so a 5-byte body adds 1 + 1
                    // + 5 = 7.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(option.ComputeSize());
                    cachedSize += option.ComputeSize();
                }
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
            Encoding.WireFormat.WriteVarint32(writer, GetVersion());
            foreach (App.Messages.Event.EventMessage option in options)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                // The length prefix comes from ComputeSize, so it must equal the bytes Encode
                // writes next, or a reader will split the stream at the wrong place.
                Encoding.WireFormat.WriteVarint32(writer, option.ComputeSize());
                option.Encode(writer);
            }
        }

        public void MergeFrom(byte[] data)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            MergeFrom(reader, data.Length);
        }

        public void MergeFrom(BinaryReader reader, int length)
        {
            cachedSize = 0;
            while (length > 0)
            {
                int tag;
                // ReadVarint32 returns how many bytes it consumed. Subtracting that keeps length
                // equal to the bytes left in this message, and the loop ends when it reaches 0.
                length -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                // Dropping the low three wire-type bits leaves the field number: 8 >> 3 is 1, and
                // 18 >> 3 is 2.
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        length -= Encoding.WireFormat.ReadVarint32(reader, out version);
                        break;
                    case 2:
                        int optionLength;
                        length -= Encoding.WireFormat.ReadVarint32(reader, out optionLength);
                        // A negative body length, or one longer than the bytes left in this
                        // message, is rejected before any nested decoding starts.
                        if (optionLength < 0 || optionLength > length)
                        {
                            throw new InvalidDataException("Nested message length out of range.");
                        }
                        App.Messages.Event.EventMessage option = new App.Messages.Event.EventMessage();
                        // Decode is given exactly optionLength bytes, and length is reduced by the
                        // same amount afterwards, so the outer loop resumes at the next tag.
                        option.Decode(reader, optionLength);
                        length -= optionLength;
                        options.Add(option);
                        break;
                }
            }
        }
    }
}
