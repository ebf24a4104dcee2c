/*
 * Describes one background texture by its flags, index, pixel size and name, and derives a
 * starting offset and scroll limits from the size.
 */
using System;
using Microsoft.Xna.Framework;

namespace PririRex.MapClasses
{
    public class BackgroundTex
    {
        public int Flags=0;

        public int Index;
        public Vector2 TextureSize;
        public Vector2 Offset;
        public string Name;

        public Vector2 maxScroll;

        public BackgroundTex(int flag, int index, Vector2 tSize, string name)
        {
            Flags = flag;
            Index = index;
            TextureSize = tSize;
            Name = name;

            // The offset starts at the centre of the texture.
            Offset.X = TextureSize.X / 2;
            Offset.Y = TextureSize.Y / 2;

            // The scroll limit is half of how far the texture is larger than the 1280x720 screen,
            // minus 1. A texture 2000 wide gives (720/2)-1 = 359. A texture smaller than the
            // screen gives a negative limit.
            maxScroll.X = ((TextureSize.X - 1280) / 2) - 1;
            maxScroll.Y = ((TextureSize.Y - 720) / 2) - 1;
        }



    }
}
