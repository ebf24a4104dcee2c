/*
 * The main menu sets DisplayScores on the high score screen before switching to it.
 */
namespace PririRex.GUI
{
    public enum HighscoreMode
    {
        DisplayScores,
        NewScore
    }
}
