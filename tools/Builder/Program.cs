namespace Builder
{
    /// <summary>
    /// Writes the game's binary content and data that no stock tool makes here:
    /// Builder &lt;001_PririRex dir&gt; &lt;output dir&gt;. The game's build runs it; the output dir
    /// mirrors the program folder (Content/..., data/...).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string gameDir = args[0];
            string outDir = args[1];

            EffectWriter.Write(gameDir, outDir);
            XactWriter.Write(gameDir, outDir);
            GameData.Write(gameDir, outDir);
        }
    }
}
