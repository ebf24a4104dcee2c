// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.PacketReader, which MonoGame lacks: a
// BinaryReader over a byte buffer. Fill puts a received packet in it and rewinds it, as XNA's
// LocalNetworkGamer.ReceiveData did; the game then reads through the inherited Read methods
// while Position < Length.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        public int Length
        {
            get { return (int)BaseStream.Length; }
        }

        public int Position
        {
            get { return (int)BaseStream.Position; }
        }

        public void Fill(byte[] bytes)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
        }
    }
}
