/*
 * Holds one keyframe of a sequence animation: a frame reference, a duration, four script strings
 * and a ScriptLine array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.CharClasses
{
    /// <summary>
    /// A Keyframe for a sequence animation
    /// </summary>
    public class KeyFrame
    {
        public int FrameRef = -1;
        public int Duration = 0;

        string[] scripts;
        public ScriptLine[] script;

        public KeyFrame()
        {
            FrameRef = -1;
            Duration = 0;
            // Every slot starts as string.Empty, and Scripts hands out this same array, so callers
            // can fill the slots in place.
            scripts = new string[4];
            for (int i = 0; i < scripts.Length; i++)
                scripts[i] = string.Empty;
        }

        public string[] Scripts
        {
            get { return scripts; }
        }
    }
}
