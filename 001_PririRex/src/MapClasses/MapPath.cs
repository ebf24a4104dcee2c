/*
 * Holds a path of up to eight map points, with totalNodes counting the filled entries and nextNode
 * and flags kept alongside for its users.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.CharClasses;
using PririRex.Particles;

namespace PririRex.MapClasses
{
    public class MapPath
    {
        public int flags = 0;
        public int nextNode = 0;

        public Vector2[] pathNodes = new Vector2[8];
        public Vector2[] PathNodes
        {
            get { return pathNodes; }
        }
        public int totalNodes = 0;

        public MapPath()
        {

        }
    }
}
