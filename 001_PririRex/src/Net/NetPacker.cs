using System;
using Microsoft.Xna.Framework;

namespace PririRex.Net
{
    /// <summary>
    /// Packs values into fewer bytes for the network. Each pair is the inverse of the other
    /// within its range; values outside it are clamped to its ends.
    ///   Big float:   -16383.5 to 16383.5 in steps of 0.5 (map positions and speeds)
    ///   Mid float:   -327.67 to 327.67 in steps of 0.01
    ///   Small float: -32.767 to 32.767 in steps of 0.001
    ///   Tiny float:  0 to 2.55 in steps of 0.01 in one byte (colours, sizes, frames)
    /// </summary>
    public static class NetPacker
    {
        static short ToShort(float f, float scale)
        {
            return (short)Math.Round(MathHelper.Clamp(f * scale, short.MinValue, short.MaxValue));
        }

        public static short BigFloatToShort(float f) { return ToShort(f, 2f); }
        public static float ShortToBigFloat(short s) { return s / 2f; }

        public static short MidFloatToShort(float f) { return ToShort(f, 100f); }
        public static float ShortToMidFloat(short s) { return s / 100f; }

        public static short SmallFloatToShort(float f) { return ToShort(f, 1000f); }
        public static float ShortToSmallFloat(short s) { return s / 1000f; }

        public static byte TinyFloatToByte(float f)
        {
            return (byte)Math.Round(MathHelper.Clamp(f * 100f, byte.MinValue, byte.MaxValue));
        }
        public static float ByteToTinyFloat(byte b) { return b / 100f; }

        public static short IntToShort(int i) { return (short)Math.Clamp(i, short.MinValue, short.MaxValue); }
        public static int ShortToInt(short s) { return s; }

        public static sbyte IntToSbyte(int i) { return (sbyte)Math.Clamp(i, sbyte.MinValue, sbyte.MaxValue); }
        public static int SbyteToInt(sbyte s) { return s; }
    }
}
