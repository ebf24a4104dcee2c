/*
 * An item's state: either Air or Grounded, the only two values.
 */
namespace PririRex.ItemClasses
{
    public enum ItemState
    {
        Air,
        Grounded
    }
}
