using System.IO;

namespace apt
{
    /// <summary>
    /// The reader the data tables and the packed GUIXml bundle are read with: a BinaryReader whose
    /// Int32 is read least significant byte first, as App.IO.ByteReader does.
    /// </summary>
    internal class ech : App.IO.ByteReader
    {
        public ech(Stream input)
            : base(input)
        {
        }
    }
}
