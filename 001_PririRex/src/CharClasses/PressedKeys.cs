/*
 * Declares one value, None, for a set of pressed keys.
 */
namespace PririRex.CharClasses
{
    public enum PressedKeys
    {
        None
    }
}
