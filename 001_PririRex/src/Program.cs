#region Using Statements
using Microsoft.Xna.Framework.Input;
#endregion

namespace PririRex
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                // The game reads only the pad; this pad is driven from the keyboard (see README).
                game.Components.Add(new KeyboardGamePad(game));
                game.Run();
            }
        }
    }
#endif
}
