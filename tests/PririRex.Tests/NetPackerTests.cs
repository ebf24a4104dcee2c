/*
 * Checks the number packings in the net code and the time formatter. Each float or int squeezed
 * into a short, sbyte or byte comes back from its paired unpacking at both ends of its range.
 * Values past a range come back as that range's nearest end. The formatter shows bare seconds
 * under a minute and minutes with seconds from a minute up.
 */
using PririRex;
using PririRex.Net;
using Xunit;

namespace PririRex.Tests
{
    public class NetPackerTests
    {
        [Fact]
        public void EachPackingIsTheInverseOfItsPairAtTheEndsOfItsRange()
        {
            Assert.Equal(-16383.5f, NetPacker.ShortToBigFloat(NetPacker.BigFloatToShort(-16383.5f)));
            Assert.Equal(16383.5f, NetPacker.ShortToBigFloat(NetPacker.BigFloatToShort(16383.5f)));
            // The mid, small and tiny packings keep only so many decimals, so they are compared to
            // three or four decimal places rather than exactly.
            Assert.Equal(-327.67f, NetPacker.ShortToMidFloat(NetPacker.MidFloatToShort(-327.67f)), 3);
            Assert.Equal(327.67f, NetPacker.ShortToMidFloat(NetPacker.MidFloatToShort(327.67f)), 3);
            Assert.Equal(-32.767f, NetPacker.ShortToSmallFloat(NetPacker.SmallFloatToShort(-32.767f)), 4);
            Assert.Equal(32.767f, NetPacker.ShortToSmallFloat(NetPacker.SmallFloatToShort(32.767f)), 4);
            // The tiny packing has no negative side: its range runs from 0 to 2.55.
            Assert.Equal(0f, NetPacker.ByteToTinyFloat(NetPacker.TinyFloatToByte(0f)));
            Assert.Equal(2.55f, NetPacker.ByteToTinyFloat(NetPacker.TinyFloatToByte(2.55f)), 4);
            Assert.Equal(-128, NetPacker.SbyteToInt(NetPacker.IntToSbyte(-128)));
            Assert.Equal(127, NetPacker.SbyteToInt(NetPacker.IntToSbyte(127)));
            Assert.Equal(short.MinValue, NetPacker.ShortToInt(NetPacker.IntToShort(short.MinValue)));
            Assert.Equal(short.MaxValue, NetPacker.ShortToInt(NetPacker.IntToShort(short.MaxValue)));
        }

        [Fact]
        public void ValuesPastARangeAreClampedToItsEnd()
        {
            // 40000 is past the big range's upper end of 16383.5 and comes back as that end. In
            // the same way 3 comes back as 2.55, and -500 as -128.
            Assert.Equal(16383.5f, NetPacker.ShortToBigFloat(NetPacker.BigFloatToShort(40000f)));
            Assert.Equal(2.55f, NetPacker.ByteToTinyFloat(NetPacker.TinyFloatToByte(3f)), 4);
            Assert.Equal(-128, NetPacker.SbyteToInt(NetPacker.IntToSbyte(-500)));
        }

        [Theory]
        [InlineData(59, "59")]
        [InlineData(754, "12:34")]
        public void TimeformatterShowsSecondsAndFromAMinuteOnMinutes(int seconds, string shown)
        {
            // 754 seconds is 12 minutes and 34 seconds, shown as 12:34. 59 is under a minute and
            // is shown bare.
            Assert.Equal(shown, GlobalFunctions.Timeformatter(seconds));
        }
    }
}
