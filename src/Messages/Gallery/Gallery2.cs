/*
 * Carries a revision number and a list of nested Modifier messages, stored as field 1 (tag 8) and
 * field 2 (tag 18, length-delimited). Each setter and list mutator zeroes cachedSize so
 * ComputeSize recomputes, and WriteTo writes the same sequence ComputeSize measures. MergeFrom
 * walks tags within a byte budget, overwriting revision and appending each decoded Modifier.
 */
using System.Collections.Generic;
using System.Linq;
namespace Messages.Gallery
{
    public class Gallery2 : MessageBase
    {
        private int cachedSize;
        private int revision;
        /// <summary>
        /// Each element is encoded as tag 18 (2 &lt;&lt; 3 | 2), its ByteSize as a varint, then its
        /// own bytes.
        /// </summary>
        private List<Game.Modifiers.Modifier> images;
        public int GetRevision()
        {
            return revision;
        }
        public void SetRevision(int value)
        {
            revision = value;
            cachedSize = 0;
        }
        public List<Game.Modifiers.Modifier> GetImages()
        {
            // Returns a ToList copy, so list edits on the result leave this message and cachedSize
            // unchanged.
            return images.ToList();
        }
        public void SetImages(List<Game.Modifiers.Modifier> value)
        {
            // Keeps the given list itself, so the caller and this message share it.
            images = value;
            cachedSize = 0;
        }
        public int ImageCount()
        {
            return images.Count;
        }
        public Game.Modifiers.Modifier GetImage(int index)
        {
            return images[index];
        }
        public void SetImage(int index, Game.Modifiers.Modifier image)
        {
            images[index] = image;
            cachedSize = 0;
        }
        public void RemoveImageAt(int index)
        {
            images.RemoveAt(index);
            cachedSize = 0;
        }
        public void AddImage(Game.Modifiers.Modifier image)
        {
            images.Add(image);
            cachedSize = 0;
        }
        public Gallery2()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            images = new List<Game.Modifiers.Modifier>();
        }
        public Gallery2(byte[] data)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            images = new List<Game.Modifiers.Modifier>();
            MergeFrom(data);
        }
        /// <summary>
        /// With revision 0 and no images the size is 2: one byte for tag 8 and one for the zero
        /// value.
        /// </summary>
        public int ComputeSize()
        {
            if (cachedSize == 0)
            {
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(8);
                cachedSize += Encoding.WireFormat.ComputeVarint32Size(GetRevision());
                foreach (Game.Modifiers.Modifier image in images)
                {
                    // Per image this adds 1 tag byte, the varint length and the image bytes; a
                    // 130-byte image adds 1 + 2 + 130 = 133.
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(18);
                    cachedSize += Encoding.WireFormat.ComputeVarint32Size(image.ByteSize());
                    cachedSize += image.ByteSize();
                }
            }

            return cachedSize;
        }
        public byte[] ToByteArray()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            WriteTo(writer);
            return stream.ToArray();
        }
        public void WriteTo(System.IO.BinaryWriter writer)
        {
            Encoding.WireFormat.WriteVarint32(writer, 8);
            Encoding.WireFormat.WriteVarint32(writer, GetRevision());
            foreach (Game.Modifiers.Modifier image in images)
            {
                Encoding.WireFormat.WriteVarint32(writer, 18);
                Encoding.WireFormat.WriteVarint32(writer, image.ByteSize());
                image.WriteTo(writer);
            }
        }
        public void MergeFrom(byte[] data)
        {
            System.IO.BinaryReader readBuffer = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            MergeFrom(readBuffer, data.Length);
        }
        /// <summary>
        /// Each read returns its byte count, which comes off remaining until this message's span is
        /// used up.
        /// </summary>
        public void MergeFrom(System.IO.BinaryReader reader, int remaining)
        {
            while (remaining > 0)
            {
                int tag;
                remaining -= Encoding.WireFormat.ReadVarint32(reader, out tag);
                byte field = (byte)(tag >> 3);
                switch (field)
                {
                    case 1:
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out revision);
                        break;
                    // The image's length tells Modifier.MergeFrom how many bytes are its own;
                    // after it returns, that length is subtracted here.
                    case 2:
                        int imageLength;
                        remaining -= Encoding.WireFormat.ReadVarint32(reader, out imageLength);
                        Game.Modifiers.Modifier image = new Game.Modifiers.Modifier();
                        image.MergeFrom(reader, imageLength);
                        remaining -= imageLength;
                        images.Add(image);
                        break;
                }
            }
        }
    }
}
