/*
 * Whether a character stands on floor or a ledge, or is in the air.
 */
namespace PririRex.CharClasses
{
    public enum CharState
    {
        Grounded,
        Air
    }
}
