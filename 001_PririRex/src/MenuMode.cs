namespace PririRex
{
    public enum MenuMode
    {
        Pause,
        Dead,
        // The main menu and the screens it opens.
        Main,
        Options,
        HowtoPlay,
        Arena
    }
}
