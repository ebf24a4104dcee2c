using Microsoft.Xna.Framework;

namespace PririRex.MapClasses
{
    /// <summary>
    /// One placed segment of a map layer. Index points into the segment definitions, or into the
    /// animated segment definitions when animated is set.
    /// </summary>
    public class MapSegment
    {
        public int Index;
        public bool animated;
        public int Activate;
        public int curFrame;
        public float FrameTime;
        /// <summary>
        /// Stored at half scale; Draw and Update double it into world pixels.
        /// </summary>
        public Vector2 Location;
        public bool Flipped;
    }
}
