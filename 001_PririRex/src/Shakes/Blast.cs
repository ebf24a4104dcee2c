/*
 * Holds a decaying shake value together with a magnitude and a centre point. Each Update call
 * lowers Value by five times FrameTime until it reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

using PririRex.Particles;

namespace PririRex.Shakes
{
    public class Blast
    {
        float val;
        float mag;

        public Vector2 Centre;

        public void Update()
        {
            // A value of 1 with a FrameTime of 0.02 lasts 10 calls. If the last step goes below
            // zero, the else branch sets it back to 0 on the next call.
            if (val > 0)
                val -= Game1.FrameTime * 5;
            else if (val < 0)
                val = 0;
        }

        #region properties
        public float Value
        {
            get { return this.val; }
            set { this.val = value; }
        }

        public float Magnitude
        {
            get { return this.mag; }
            set { this.mag = value; }
        }
        #endregion
    }
}
