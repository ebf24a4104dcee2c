/*
 * The kind of game running; quitting to the title from Arena also leaves the network connection.
 */
namespace PririRex
{
    public enum GameType
    {
        Solo,
        Arena,
        LocalCoOp
    }
}
