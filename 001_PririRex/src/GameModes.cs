namespace PririRex
{
    public enum GameModes
    {
        Display,
        Menu,
        // The decorations test for the main menu under this name; it is the same mode as Menu.
        MainMenu = Menu,
        Playing,
        Inventory,
        Bonus,
        LevelSelect,
        HighScores
    }
}
