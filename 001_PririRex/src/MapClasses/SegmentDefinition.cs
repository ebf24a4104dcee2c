using Microsoft.Xna.Framework;

namespace PririRex.MapClasses
{
    /// <summary>
    /// Metadata about one of the segments in a map's tileset
    /// </summary>
    public class SegmentDefinition
    {
        public string name;
        public int sourceIndex;
        public Rectangle srcRect;
        public int flags;

        /// <summary>
        /// Stores the values as given, without checks; srcRect is a Rectangle struct, so it is
        /// copied.
        /// </summary>
        public SegmentDefinition(string _name, int _sourceIndex, Rectangle _srcRect, int _flags)
        {
            name = _name;
            sourceIndex = _sourceIndex;
            srcRect = _srcRect;
            flags = _flags;
        }
    }
}
