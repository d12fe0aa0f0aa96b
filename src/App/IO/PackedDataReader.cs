using System.IO;

namespace App.IO
{
    /// <summary>
    /// The reader the data tables and the packed GUIXml bundle are read with: a BinaryReader whose
    /// Int32 is read least significant byte first, as App.IO.ByteReader does.
    /// </summary>
    internal class PackedDataReader : App.IO.ByteReader
    {
        public PackedDataReader(Stream input)
            : base(input)
        {
        }
    }
}
