using System;
using System.Globalization;
using System.IO;

namespace PririRex.CharClasses
{
    /// <summary>
    /// A character definition: its animations with their keyframe scripts, and the frames of
    /// parts the keyframes point to. Read from the text file data/Path, one entry a line:
    ///   frame n  then 7 numbers a part (index x y rotation scaleX scaleY flip), as many parts as
    ///            the frame has
    ///   anim name  starts the next animation
    ///   key n frameRef duration | script | script ...  keyframe n of that animation, duration in
    ///            sixtieths of a second, up to 4 scripts (ScriptLine)
    /// Blank lines and lines starting with # are notes.
    /// </summary>
    public class CharDef
    {
        public CharacterType CharType;
        public string Path;

        private Animation[] animations;
        private Frame[] frames;

        public CharDef()
        {
            Reset();
        }

        public Animation[] Animations
        {
            get { return animations; }
        }

        public Frame[] Frames
        {
            get { return frames; }
        }

        /// <summary>
        /// Loads data/Path. If the file cannot be opened, Path becomes "No File" and the
        /// definition keeps its reset values.
        /// </summary>
        public void Read()
        {
            StreamReader r;
            try
            {
                r = new StreamReader(File.Open(@"data/" + Path, FileMode.Open, FileAccess.Read));
            }
            catch
            {
                Path = "No File";
                return;
            }

            int anim = -1;
            string line;
            while ((line = r.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;

                string[] pieces = line.Split('|');
                string[] split = pieces[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                switch (split[0])
                {
                    case "frame":
                        Frame f = new Frame((split.Length - 2) / 7);
                        for (int p = 0; p < f.Parts.Length; p++)
                        {
                            Part part = f.Parts[p];
                            int s = 2 + p * 7;
                            part.Index = int.Parse(split[s]);
                            part.Location.X = ReadFloat(split[s + 1]);
                            part.Location.Y = ReadFloat(split[s + 2]);
                            part.Rotation = ReadFloat(split[s + 3]);
                            part.Scaling.X = ReadFloat(split[s + 4]);
                            part.Scaling.Y = ReadFloat(split[s + 5]);
                            part.Flip = int.Parse(split[s + 6]);
                        }
                        frames[int.Parse(split[1])] = f;
                        break;

                    case "anim":
                        anim++;
                        animations[anim].name = split[1];
                        break;

                    case "key":
                        KeyFrame k = animations[anim].KeyFrames[int.Parse(split[1])];
                        k.FrameRef = int.Parse(split[2]);
                        k.Duration = int.Parse(split[3]);
                        for (int i = 1; i < pieces.Length; i++)
                            k.Scripts[i - 1] = pieces[i].Trim();
                        break;
                }
            }
            r.Close();

            // Script.DoScript reads script[] for every keyframe it runs, so every keyframe gets
            // one parsed line (or null) per script string.
            for (int a = 0; a < animations.Length; a++)
            {
                for (int i = 0; i < animations[a].KeyFrames.Length; i++)
                {
                    KeyFrame k = animations[a].KeyFrames[i];
                    k.script = new ScriptLine[k.Scripts.Length];
                    for (int s = 0; s < k.Scripts.Length; s++)
                    {
                        if (k.Scripts[s].Length > 0)
                            k.script[s] = new ScriptLine(k.Scripts[s]);
                    }
                }
            }
        }

        private static float ReadFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        public void Reset()
        {
            Path = String.Empty;
            // Fixed sizes, as ItemAnimation's frames, so Read fills entries in place. Each keyframe
            // gets an empty script too, so a definition that failed to load still runs.
            animations = new Animation[32];
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i] = new Animation();
                for (int k = 0; k < animations[i].KeyFrames.Length; k++)
                    animations[i].KeyFrames[k].script = new ScriptLine[animations[i].KeyFrames[k].Scripts.Length];
            }
            frames = new Frame[64];
            for (int i = 0; i < frames.Length; i++)
                frames[i] = new Frame(0);
        }
    }
}
