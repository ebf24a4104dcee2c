// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection, which
// MonoGame lacks: no profile is signed in on any controller, so every slot is empty.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class SignedInGamerCollection
    {
        internal SignedInGamerCollection()
        {
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
