// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.SignedInGamer, which MonoGame
// lacks. No profile is ever signed in (see SignedInGamerCollection), so none is ever made; the
// type is here for the game's IsGuest check.
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamer : Gamer
    {
        private SignedInGamer()
        {
        }

        public bool IsGuest
        {
            get { return false; }
        }
    }
}
