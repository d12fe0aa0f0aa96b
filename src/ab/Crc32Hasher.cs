namespace ab
{
    /// <summary>
    /// The CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) of data fed in pieces: fbu adds
    /// bytes, fbv gives the checksum of everything added so far.
    /// </summary>
    public class Crc32Hasher
    {
        private static readonly uint[] table = CreateTable();
        private uint value = 0xFFFFFFFFu;

        private static uint[] CreateTable()
        {
            uint[] t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint r = i;
                for (int j = 0; j < 8; j++)
                {
                    r = (r & 1) != 0 ? (r >> 1) ^ 0xEDB88320u : r >> 1;
                }
                t[i] = r;
            }
            return t;
        }

        public void fbu(byte[] data, uint offset, uint size)
        {
            for (uint i = 0; i < size; i++)
            {
                value = table[(byte)value ^ data[offset + i]] ^ (value >> 8);
            }
        }

        public uint fbv()
        {
            return value ^ 0xFFFFFFFFu;
        }
    }
}
