namespace PririRex.CharClasses
{
    /// <summary>
    /// The monster kinds a map script can add; each value is the index of its definition in
    /// Game1.charDefs, the same numbers as CharacterType.
    /// </summary>
    public enum Monsters
    {
        Gnome = 1,
        Fairy = 2,
        GnomeFork = 3,
        GnomeSpade = 4,
        Spidron = 5,
        Faun = 6
    }
}
