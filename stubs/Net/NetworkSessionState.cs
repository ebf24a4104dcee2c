// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.NetworkSessionState, which MonoGame lacks,
// with the two states the loopback NetworkSession stand-in takes: Lobby from the moment it is
// created or joined, Ended once the other copy of the game has gone.
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionState
    {
        Lobby,
        Ended
    }
}
