// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.Gamer, which MonoGame lacks:
// there is no sign-in service, so no profile is ever signed in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}
