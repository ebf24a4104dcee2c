/*
 * Holds the network session together with its connection and game helpers, which both receive this
 * instance. Update pumps a live session, updates the connection helper, and passes the characters
 * and particle manager to the game helper only while the session is in the lobby.
 */
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using PririRex.CharClasses;
using PririRex.Particles;

namespace PririRex.Net
{
    public class NetPlay
    {
        public NetConnect netConnect;
        public NetGame netGame;
        public NetworkSession netSession;

        public bool hosting = false;
        public bool joined = false;

        public NetPlay()
        {
            netConnect = new NetConnect(this);
            netGame = new NetGame(this);
        }

        public void Update(Character[] c, ParticleManager pMan)
        {
            if (netSession != null) if(!netSession.IsDisposed) netSession.Update();
            
            netConnect.Update();

            if (netSession != null)
            {
                if (netSession.SessionState == NetworkSessionState.Lobby)
                {

                    netGame.Update(c, pMan);

                }

            }


        }
        
        
    }
}
