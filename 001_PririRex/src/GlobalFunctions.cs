using System;
using Microsoft.Xna.Framework;

namespace PririRex
{
    public static class GlobalFunctions
    {
        /// <summary>
        /// Seconds as the HUD and the score tables show them: "ss", or "m:ss" from a minute on.
        /// </summary>
        public static string Timeformatter(int seconds)
        {
            if (seconds < 60)
                return seconds.ToString("00");
            return (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }

        /// <summary>
        /// The angle in radians of the line from one point to another, as SpriteBatch rotates.
        /// </summary>
        public static float GetAngle(Vector2 from, Vector2 to)
        {
            return (float)Math.Atan2(to.Y - from.Y, to.X - from.X);
        }

        /// <summary>
        /// Whether a map location is inside the screen at the current scroll.
        /// </summary>
        public static bool OnScreen(Vector2 mapLocation)
        {
            Vector2 loc = mapLocation - Game1.Scroll;
            return loc.X >= 0 && loc.Y >= 0 && loc.X <= Game1.ScreenSize.X && loc.Y <= Game1.ScreenSize.Y;
        }
    }
}
