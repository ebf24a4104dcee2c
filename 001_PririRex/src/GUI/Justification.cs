/*
 * Text alignment for AlphabetDraw.Draw; every Menu call passes Left, the only value.
 */
namespace PririRex.GUI
{
    public enum Justification
    {
        Left
    }
}
