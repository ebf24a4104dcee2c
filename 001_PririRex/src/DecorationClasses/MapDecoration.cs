/*
 * Adds a MapLayer number to a Decoration; the location and decoration index go to the base
 * constructor.
 */
using Microsoft.Xna.Framework;

namespace PririRex.DecorationClasses
{
    public class MapDecoration:Decoration
    {
        public int MapLayer;
        public MapDecoration(Vector2 location, int DecorationIndex, int Layer):base(location,DecorationIndex)
        {
            MapLayer = Layer;
        }
    }
}
