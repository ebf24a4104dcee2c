/*
 * Names a display effect: none, title, story, inventory, info screen or highscore.
 */
namespace PririRex.DisplayClasses
{
    public enum CurrentDisplayEffect
    {
        None,
        Title,
        Story,
        Inventory,
        InfoScreen,
        Highscore
    }
}
