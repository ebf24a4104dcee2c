// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.GamerServicesDispatcher, which
// MonoGame lacks: there is no sign-in service to pump, so Update does nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class GamerServicesDispatcher
    {
        public static void Update()
        {
        }
    }
}
