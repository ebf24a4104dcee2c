/*
 * Runs the TextLib example window until it closes, then disposes it.
 */
namespace TextLibExample
{
    static class Program
    {
        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}
