namespace PririRex.CharClasses
{
    /// <summary>
    /// Numbered as Game1.Initialize fills charDef, so a value indexes Game1.charDefs.
    /// </summary>
    public enum CharacterType
    {
        Guff = 0,
        Gnome = 1,
        Fairy = 2,
        Gnomefork = 3,
        Gnomespade = 4,
        Spidron = 5,
        Faun = 6
    }
}
