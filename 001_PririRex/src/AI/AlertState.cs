/*
 * The awareness levels an AI's update branches on to choose its job.
 */
namespace PririRex.AI
{
    public enum AlertState
    {
        Passive,
        Alert,
        Active
    }
}
