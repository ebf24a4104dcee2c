// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.PacketWriter, which MonoGame lacks: a
// BinaryWriter over a growing byte buffer. The game writes a packet through the inherited Write
// overloads; TakeBytes hands the packet over to be sent and empties the writer, as XNA's
// LocalNetworkGamer.SendData did.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public byte[] TakeBytes()
        {
            Flush();
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }
}
