/*
 * Holds one named animation as a fixed pool of 64 key frames. Every slot is filled with a new
 * KeyFrame in the constructor, so callers can index any slot without a null check.
 */
using Microsoft.Xna.Framework;

namespace PririRex.CharClasses
{
    public class Animation
    {
        public string name;
        private KeyFrame[] keyFrames;

        public Animation()
        {
            name = string.Empty;
            keyFrames = new KeyFrame[64];
            for (int i = 0; i < keyFrames.Length; i++)
                keyFrames[i] = new KeyFrame();
        }

        public KeyFrame[] KeyFrames
        {
            get
            {
                return keyFrames;
            }
        }
    }
}
