/*
 * Shared random helpers built on one Random instance, created in the static constructor. They map
 * NextDouble or Next into the requested ranges.
 */
using System;
using Microsoft.Xna.Framework;

namespace PririRex
{
    public static class Rand
    {
        private static Random random;

        public static Random Random
        {
            get { return random; }
            private set { random = value; }
        }

        static Rand()
        {
            Random = new Random();
        }

        public static float GetRandomFloat(float fMin, float fMax)
        {
            // NextDouble is in [0, 1), so the result is in [fMin, fMax). For example, (6, 8) with
            // a draw of 0.25 gives 6.5.
            return (float)random.NextDouble() * (fMax - fMin) + fMin;
        }
        public static double GetRandomDouble(double dMin, double dMax)
        {
            return random.NextDouble() * (dMax - dMin) + dMin;
        }
         public static Vector2 GetRandomVector2(float xMin, float xMax, float yMin, float yMax)
        {
            return new Vector2(GetRandomFloat(xMin,xMax),GetRandomFloat(yMin,yMax));

        }

         public static int GetRandomInt(int iMin, int iMax)
         {
             // Next excludes the upper bound, so (0, 4) returns 0 to 3. It throws
             // ArgumentOutOfRangeException if iMin is greater than iMax.
             return random.Next(iMin, iMax);
         }
    }
}
