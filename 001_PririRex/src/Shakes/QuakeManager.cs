namespace PririRex.Shakes
{
    /// <summary>
    /// Holds the one screen quake and the one blast the game shakes with.
    /// </summary>
    public static class QuakeManager
    {
        public static Quake Quake = new Quake();
        public static Blast Blast = new Blast();

        public static void Update()
        {
            Quake.Update();
            Blast.Update();
        }
    }
}
