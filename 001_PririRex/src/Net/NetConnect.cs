using Microsoft.Xna.Framework.Net;

namespace PririRex.Net
{
    /// <summary>
    /// Sets up the arena session. The menu's Arena item calls HostOrJoin; Update then joins the
    /// session another copy of the game hosts, or hosts one when none is found, and starts the
    /// arena on this copy once both players are in.
    /// </summary>
    public class NetConnect
    {
        NetPlay netPlay;
        // The game to start the arena on; null until the Arena item is chosen.
        Game1 game;
        bool started = false;

        public NetConnect(NetPlay netPlay)
        {
            this.netPlay = netPlay;
        }

        public void HostOrJoin(Game1 game)
        {
            this.game = game;
        }

        /// <summary>
        /// Ends this copy's session when the arena or its waiting screen is left, so that
        /// choosing Arena again hosts or joins afresh.
        /// </summary>
        public void Leave()
        {
            if (netPlay.netSession != null)
                netPlay.netSession.Dispose();
            netPlay.netSession = null;
            netPlay.hosting = false;
            netPlay.joined = false;
            game = null;
            started = false;
        }

        public void Update()
        {
            if (game == null || started)
                return;

            if (netPlay.netSession == null)
            {
                netPlay.netSession = NetworkSession.Join();
                if (netPlay.netSession != null)
                    netPlay.joined = true;
                else
                {
                    netPlay.netSession = NetworkSession.Create();
                    netPlay.hosting = true;
                }
            }

            // The host's player comes in when its session's Update accepts the joining copy; the
            // joining copy finds the host already there.
            if (netPlay.netSession.RemoteGamers.Count > 0)
            {
                started = true;
                game.NewGame(true);
            }
        }
    }
}
