// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent, which
// MonoGame lacks: there is no sign-in service to pump, so it is a plain GameComponent.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
