/*
 * Which way a character faces; Draw mirrors its parts for Left.
 */
namespace PririRex.CharClasses
{
    public enum CharDir
    {
        Left,
        Right
    }
}
