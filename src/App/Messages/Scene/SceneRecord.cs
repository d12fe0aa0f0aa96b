/*
 * Holds a primary value, a secondary value and an optional scene id, encoded as tag/varint pairs
 * with tags 8, 16 and 24. The scene id defaults to -1 and is written only once hasSceneId is set,
 * either by the sceneId property setter or by decoding field 3; the other two fields are always
 * written. Setters clear the cached size. MergeFrom also clears it before decoding, so the next
 * GetSerializedSize reflects the merged values.
 */
using System.IO;
namespace App.Messages.Scene
{
    public class SceneRecord : App.Protocol.MessageBase
    {
        private int serializedSize = 0;

        private int primaryValue = __default_primaryValue;

        private const int __default_primaryValue = 0;

        public int GetPrimaryValue()
        {
            return this.primaryValue;
        }

        public void SetPrimaryValue(int value)
        {
            this.primaryValue = value;
            serializedSize = 0;
        }

        private int secondaryValue = __default_secondaryValue;

        private const int __default_secondaryValue = 0;

        public int GetSecondaryValue()
        {
            return this.secondaryValue;
        }

        public void SetSecondaryValue(int value)
        {
            this.secondaryValue = value;
            serializedSize = 0;
        }

        /// <summary>
        /// Presence flag for the scene id. It is false after construction, so the default -1 is not
        /// written until a value is assigned or decoded.
        /// </summary>
        private bool hasSceneId = false;

        private int sceneIdValue = __default_sceneIdValue;

        /// <summary>
        /// -1 is what sceneId returns when no scene id was set or decoded.
        /// </summary>
        private const int __default_sceneIdValue = -1;

        public int sceneId
        {
            get
            {
                return this.sceneIdValue;
            }
            set
            {
                this.sceneIdValue = value;
                // Assigning any value, even -1, marks the id as present so it is serialized.
                hasSceneId = true;
                serializedSize = 0;
            }
        }
        /// <summary>构造函数</summary>
        public SceneRecord()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }

        /// <summary>构造函数</summary>
        /// <param name="__buffer__">需要解包的字节数组</param>
        public SceneRecord(byte[] __buffer__)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            MergeFrom(__buffer__);
        }

        /// <summary>计算该数据包大小</summary>
        public int GetSerializedSize()
        {
            if (serializedSize == 0)
            {
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetPrimaryValue());
                serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(GetSecondaryValue());
                // The scene id adds bytes only when present. For example, with one-byte varints
                // for fields 1 and 2, the size is 4 without it.
                if (hasSceneId)
                {
                    serializedSize += 1 + Encoding.WireFormat.ComputeVarint32Size(sceneId);
                }
            }

            return serializedSize;
        }

        /// <summary>序列化</summary>
        public byte[] ToByteArray()
        {
            var __ms__ = new MemoryStream();
            var __writer__ = new BinaryWriter(__ms__);
            Serialize(__writer__);
            return __ms__.ToArray();
        }

        /// <summary>序列化</summary>
        /// <param name="__writer__">BinaryWriter</param>
        public void Serialize(BinaryWriter __writer__)
        {
            Encoding.WireFormat.WriteVarint32(__writer__, 8);
            Encoding.WireFormat.WriteVarint32(__writer__, GetPrimaryValue());
            Encoding.WireFormat.WriteVarint32(__writer__, 16);
            Encoding.WireFormat.WriteVarint32(__writer__, GetSecondaryValue());
            // Skipping field 3 when absent keeps the output at two pairs, and a MergeFrom on the
            // receiving side then leaves its sceneId unchanged.
            if (hasSceneId)
            {
                Encoding.WireFormat.WriteVarint32(__writer__, 24);
                Encoding.WireFormat.WriteVarint32(__writer__, sceneId);
            }

        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(byte[] __buffer__)
        {
            var __reader__ = new BinaryReader(new MemoryStream(__buffer__));
            MergeFrom(__reader__, __buffer__.Length);
        }

        /// <summary>反序列化数据包</summary>
        public void MergeFrom(BinaryReader __reader__, int __len__)
        {
            // Clearing the cache first makes the next GetSerializedSize recount, since the fields
            // below are written directly without going through the setters.
            serializedSize = 0;
            while (__len__ > 0)
            {
                int tag;
                __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out tag);
                switch ((byte)(tag >> 3))
                {
                    case 1:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.primaryValue);
                            break;
                        }

                    case 2:
                        {
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.secondaryValue);
                            break;
                        }

                    case 3:
                        {
                            // Writes the backing field and sets the flag by hand, because the
                            // property setter is bypassed.
                            __len__ -= Encoding.WireFormat.ReadVarint32(__reader__, out this.sceneIdValue);
                            this.hasSceneId = true;
                            break;
                        }

                }
            }

        }

    }
}
