// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.NetworkSession, which MonoGame lacks: a
// System Link session between two copies of the game on this machine. The host listens on the
// loopback address only, at the port the PRIRIREX_NET_PORT environment variable gives (31000 when
// it is unset); joining connects there, so finding a session is trying that port. Packets go over
// that one TCP connection, each behind its length. Only what the game's NetConnect and NetGame
// call is here: Create (host), Join (find and join, null when no copy hosts), Update,
// SessionState, IsDisposed, LocalGamers, RemoteGamers and Dispose.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        private const int DefaultPort = 31000;

        private TcpListener listener;
        private Socket peer;
        private List<byte> incoming = new List<byte>();
        private List<NetworkGamer> remoteGamers = new List<NetworkGamer>();

        internal Queue<byte[]> Received = new Queue<byte[]>();

        public NetworkSessionState SessionState { get; private set; }
        public bool IsDisposed { get; private set; }
        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get; private set; }
        public ReadOnlyCollection<NetworkGamer> RemoteGamers { get; private set; }

        private NetworkSession()
        {
            SessionState = NetworkSessionState.Lobby;
            LocalGamers = new ReadOnlyCollection<LocalNetworkGamer>(new LocalNetworkGamer[] { new LocalNetworkGamer(this) });
            RemoteGamers = new ReadOnlyCollection<NetworkGamer>(remoteGamers);
        }

        private static int Port
        {
            get
            {
                string port = Environment.GetEnvironmentVariable("PRIRIREX_NET_PORT");
                return string.IsNullOrEmpty(port) ? DefaultPort : int.Parse(port);
            }
        }

        /// <summary>
        /// Hosts a session; the other player comes in during a later Update.
        /// </summary>
        public static NetworkSession Create()
        {
            NetworkSession session = new NetworkSession();
            session.listener = new TcpListener(IPAddress.Loopback, Port);
            session.listener.Start();
            return session;
        }

        /// <summary>
        /// Joins the session another copy of the game hosts, or returns null when none does.
        /// </summary>
        public static NetworkSession Join()
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(IPAddress.Loopback, Port);
            }
            catch (SocketException)
            {
                // Refused: nothing listens there, so there is no session to join.
                socket.Dispose();
                return null;
            }
            NetworkSession session = new NetworkSession();
            session.Connect(socket);
            return session;
        }

        private void Connect(Socket socket)
        {
            peer = socket;
            peer.NoDelay = true;
            remoteGamers.Add(new NetworkGamer());
        }

        /// <summary>
        /// Lets the other player in when hosting, and collects the packets that have arrived.
        /// </summary>
        public void Update()
        {
            if (listener != null && listener.Pending())
            {
                Connect(listener.AcceptSocket());
                // An arena is two players, so the host takes no one else.
                listener.Stop();
                listener = null;
            }
            if (peer == null || SessionState == NetworkSessionState.Ended)
                return;

            try
            {
                // Readable with nothing to read means the other copy closed the connection.
                if (peer.Poll(0, SelectMode.SelectRead) && peer.Available == 0)
                {
                    End();
                    return;
                }
                if (peer.Available > 0)
                {
                    byte[] bytes = new byte[peer.Available];
                    int count = peer.Receive(bytes);
                    for (int i = 0; i < count; i++)
                        incoming.Add(bytes[i]);
                }
            }
            catch (SocketException)
            {
                End();
                return;
            }

            // Each packet is its length (4 bytes) then its bytes; a packet still arriving waits.
            while (incoming.Count >= 4)
            {
                int length = BitConverter.ToInt32(incoming.GetRange(0, 4).ToArray(), 0);
                if (incoming.Count < 4 + length)
                    break;
                Received.Enqueue(incoming.GetRange(4, length).ToArray());
                incoming.RemoveRange(0, 4 + length);
            }
        }

        internal void Send(byte[] packet)
        {
            if (peer == null || SessionState == NetworkSessionState.Ended)
                return;
            byte[] bytes = new byte[4 + packet.Length];
            BitConverter.GetBytes(packet.Length).CopyTo(bytes, 0);
            packet.CopyTo(bytes, 4);
            try
            {
                peer.Send(bytes);
            }
            catch (SocketException)
            {
                End();
            }
        }

        private void End()
        {
            SessionState = NetworkSessionState.Ended;
            remoteGamers.Clear();
        }

        public void Dispose()
        {
            if (listener != null)
                listener.Stop();
            if (peer != null)
                peer.Dispose();
            IsDisposed = true;
        }
    }
}
