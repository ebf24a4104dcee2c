/*
 * Holds one piece's placement: position, rotation, scale, an index that starts at -1, and a flip
 * value, all at identity by default.
 */
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.CharClasses
{
    public class Part
    {
        public Vector2 Location;
        public float Rotation;
        public Vector2 Scaling;
        public int Index;
        public int Flip;

        public Part()
        {
            Index = -1;
            Scaling = new Vector2(1, 1);
            Rotation = 0;
            Location = new Vector2(0, 0);
            Flip = 0;
        }//public Part()
    }//public class Part
}//namespace PririRex.CharClasses
