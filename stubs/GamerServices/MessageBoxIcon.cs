// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon, which MonoGame
// lacks; only the value the game passes is here (XNA's number for it).
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Error = 1,
    }
}
