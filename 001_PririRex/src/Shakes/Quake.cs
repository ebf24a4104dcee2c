/*
 * Holds a shake strength that Update lowers by each frame's time; Vector scales a random offset
 * from it, and gives zero once the strength runs out.
 */
using Microsoft.Xna.Framework;

namespace PririRex.Shakes
{
    public class Quake
    {
        private float val;
        public void Update()
        {
            // A value that drops below zero here is set back to zero on the next call.
            if (val > 0) val -= Game1.FrameTime;
            else if (val < 0) val = 0;
        }
        public float Value
        {
            get { return val; }
            set { val = value; }
        }

        public Vector2 Vector
        {
            get
            {
                if (val <= 0) return Vector2.Zero;
                return Rand.GetRandomVector2(-val, val, -val, val) * 10;
            }
        }
    }
}
