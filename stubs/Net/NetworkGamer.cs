// Stands in for XNA 4.0's Microsoft.Xna.Framework.Net.NetworkGamer, which MonoGame lacks: one
// player in a NetworkSession. No one signs in here, so a gamer carries no profile; the session's
// RemoteGamers holds one once the other copy of the game is in.
namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer
    {
    }
}
