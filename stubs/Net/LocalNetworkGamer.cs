// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.LocalNetworkGamer, which MonoGame lacks: the
// player of this copy of the game, through whom packets are sent to the other copy and received
// from it. There are only ever two players over one ordered connection, so XNA's send options
// and the sender of a received packet are left out.
namespace Microsoft.Xna.Framework.Net
{
    public class LocalNetworkGamer : NetworkGamer
    {
        private NetworkSession session;

        internal LocalNetworkGamer(NetworkSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// True while a packet received by the session's Update waits to be read.
        /// </summary>
        public bool IsDataAvailable
        {
            get { return session.Received.Count > 0; }
        }

        /// <summary>
        /// Sends what the writer holds to the other player and empties the writer.
        /// </summary>
        public void SendData(PacketWriter data)
        {
            session.Send(data.TakeBytes());
        }

        /// <summary>
        /// Puts the oldest received packet in the reader, rewound to its start.
        /// </summary>
        public void ReceiveData(PacketReader data)
        {
            data.Fill(session.Received.Dequeue());
        }
    }
}
