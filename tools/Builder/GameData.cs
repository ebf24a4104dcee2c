using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Builder
{
    /// <summary>
    /// Writes data/items/*.iaf from datasrc/items.txt and data/maps/*.pmp from datasrc/maps/*.txt,
    /// in the layouts ItemAnimation.Read and Map.Read take.
    /// </summary>
    static class GameData
    {
        // Every map shares one plan: a solid floor two cells deep, the player entering at the
        // left, and (with "next") a gate column near the right edge that the map's door opens.
        const int Width = 24;
        const int Height = 12;
        const int SegmentsPerLayer = 64;
        const int NumberOfLedges = 16;
        const int NumberOfMapPaths = 8;
        const int ScriptLines = 128;
        // BlockStateFlags slot of the gate cells; the generated door opens it.
        const int GateFlag = 2;
        // Segment definition indexes in data/maps.msf.
        const int SegGround = 0;
        const int SegPillar = 1;
        const int SegPlank = 2;

        public static void Write(string gameDir, string outDir)
        {
            string itemDir = Path.Combine(outDir, "data", "items");
            Directory.CreateDirectory(itemDir);
            foreach (string line in File.ReadAllLines(Path.Combine(gameDir, "datasrc", "items.txt")))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                WriteItem(itemDir, line.Split(' '));
            }

            string mapDir = Path.Combine(outDir, "data", "maps");
            Directory.CreateDirectory(mapDir);
            foreach (string file in Directory.GetFiles(Path.Combine(gameDir, "datasrc", "maps"), "*.txt"))
                WriteMap(Path.Combine(mapDir, Path.GetFileNameWithoutExtension(file) + ".pmp"),
                    File.ReadAllLines(file));
        }

        /// <summary>
        /// "name frames [frame:event ...] [frame+partIndex ...] [/duration]": frames 0 to frames-1
        /// are active, each showing sheet cell 0 for 3/30 s (or duration/30 s); the rest are
        /// inactive so playback loops.
        /// </summary>
        static void WriteItem(string itemDir, string[] w)
        {
            int frames = Int(w[1]);
            int duration = 3;
            int[] events = new int[32];
            int[] extraPart = new int[32];
            for (int i = 0; i < 32; i++)
                extraPart[i] = -1;
            for (int i = 2; i < w.Length; i++)
            {
                if (w[i].StartsWith("/"))
                    duration = Int(w[i].Substring(1));
                else if (w[i].Contains(":"))
                {
                    string[] p = w[i].Split(':');
                    events[Int(p[0])] = Int(p[1]);
                }
                else
                {
                    string[] p = w[i].Split('+');
                    extraPart[Int(p[0])] = Int(p[1]);
                }
            }

            using (BinaryWriter b = new BinaryWriter(File.Create(Path.Combine(itemDir, w[0] + ".iaf"))))
            {
                b.Write("items/" + w[0]);
                b.Write(0);     // ItemSheetIndex: gfx/Items1
                b.Write(64);    // SheetBlockSizeX
                b.Write(64);    // SheetBlockSizeY
                b.Write(8);     // NoOfItemsAcrossSheet
                b.Write(8);     // NoOfItemsDownSheet
                for (int f = 0; f < 32; f++)
                {
                    bool active = f < frames;
                    b.Write("");
                    b.Write(active ? duration : 0);
                    b.Write(events[f]);
                    b.Write(active);
                    for (int p = 0; p < 8; p++)
                    {
                        int index = -1;
                        if (active && p == 0) index = 0;
                        if (active && p == 1) index = extraPart[f];
                        b.Write(index);
                        b.Write(0f);    // Location
                        b.Write(0f);
                        b.Write(0f);    // Rotation
                        b.Write(1f);    // Scaling
                        b.Write(1f);
                        b.Write(0);     // Flip
                    }
                }
            }
        }

        /// <summary>
        /// Description lines (world pixels unless said): "name Level_Name", "look music filter
        /// background", "next map" (right exit behind a gate and door), "ledge x1 y1 x2 y2 ...",
        /// "path x1 y1 x2 y2 ...", "cells x1 y1 x2 y2 type" (cell rectangle, inclusive), "anim
        /// index x y" (animated segment), "intro" (SetIntroEntrance). Any other line is a script
        /// line, run after the generated ones.
        /// </summary>
        static void WriteMap(string file, string[] lines)
        {
            int floorRow = Height - 2;
            float floorY = floorRow * 64;
            int gateColumn = Width - 3;

            int[,] col = new int[Width, Height];
            for (int x = 0; x < Width; x++)
                for (int y = floorRow; y < Height; y++)
                    col[x, y] = 1;

            List<float[]> ledges = new List<float[]>();
            List<float[]> paths = new List<float[]>();
            // Each segment: layer, index, animated, x, y (world pixels).
            List<float[]> segments = new List<float[]>();
            List<string> head = new List<string>();
            List<string> body = new List<string>();

            for (float x = 0; x < Width * 64; x += 128)
                segments.Add(new float[] { 1, SegGround, 0, x, floorY });

            head.Add("Tag init");
            head.Add("SetLeftEntrance 150 " + (floorY - 100));
            foreach (string line in lines)
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] w = line.Split(' ');
                switch (w[0])
                {
                    case "intro":
                        head.Add("SetIntroEntrance 300 " + (floorY - 100));
                        break;
                    case "name":
                        head.Add("SetName " + w[1]);
                        break;
                    case "look":
                        head.Add("TheMusic " + w[1]);
                        head.Add("SetFilterType " + w[2]);
                        head.Add("SetBackground " + w[3]);
                        break;
                    case "next":
                        // The gate is solid until BlockStateFlags[GateFlag] is set by the door,
                        // which opens when every flower is destroyed or a key is used on it.
                        for (int y = 0; y < floorRow; y++)
                        {
                            col[gateColumn, y] = GateFlag;
                            if (y % 2 == 0)
                                segments.Add(new float[] { 1, SegPillar, 0, gateColumn * 64, y * 64 });
                        }
                        head.Add("SetRightExit " + w[1]);
                        head.Add("AddItem door " + (gateColumn * 64 + 32) + " " + floorY + " " + GateFlag);
                        break;
                    case "ledge":
                    {
                        float[] nodes = new float[w.Length - 1];
                        for (int i = 0; i < nodes.Length; i++)
                            nodes[i] = Float(w[i + 1]);
                        ledges.Add(nodes);
                        for (float x = nodes[0]; x < nodes[nodes.Length - 2]; x += 128)
                            segments.Add(new float[] { 1, SegPlank, 0, x, nodes[1] });
                        break;
                    }
                    case "path":
                    {
                        float[] nodes = new float[w.Length - 1];
                        for (int i = 0; i < nodes.Length; i++)
                            nodes[i] = Float(w[i + 1]);
                        paths.Add(nodes);
                        break;
                    }
                    case "cells":
                        for (int x = Int(w[1]); x <= Int(w[3]); x++)
                            for (int y = Int(w[2]); y <= Int(w[4]); y++)
                                col[x, y] = Int(w[5]);
                        break;
                    case "anim":
                        segments.Add(new float[] { 1, Int(w[1]), 1, Float(w[2]), Float(w[3]) });
                        break;
                    default:
                        body.Add(line);
                        break;
                }
            }
            List<string> script = new List<string>(head);
            script.AddRange(body);
            script.Add("Stop");

            using (BinaryWriter b = new BinaryWriter(File.Create(file)))
            {
                b.Write((float)Width);
                b.Write((float)Height);
                b.Write(SegmentsPerLayer);
                b.Write(NumberOfLedges);
                b.Write(NumberOfMapPaths);
                // Ledge and path nodes are stored at half scale; Map.Read doubles them.
                for (int i = 0; i < NumberOfLedges; i++)
                {
                    float[] nodes = i < ledges.Count ? ledges[i] : new float[0];
                    b.Write(nodes.Length / 2);
                    foreach (float v in nodes)
                        b.Write(v / 2);
                    b.Write(0);
                }
                for (int i = 0; i < NumberOfMapPaths; i++)
                {
                    float[] nodes = i < paths.Count ? paths[i] : new float[0];
                    b.Write(nodes.Length / 2);
                    foreach (float v in nodes)
                        b.Write(v / 2);
                    b.Write(0);
                }
                for (int layer = 0; layer < 3; layer++)
                {
                    List<float[]> onLayer = segments.FindAll(s => s[0] == layer);
                    for (int i = 0; i < SegmentsPerLayer; i++)
                    {
                        if (i >= onLayer.Count)
                        {
                            b.Write(-1);
                            continue;
                        }
                        float[] s = onLayer[i];
                        b.Write((int)s[1]);
                        b.Write(s[2] == 1);     // animated
                        b.Write(0);             // Activate
                        b.Write(0);             // curFrame
                        b.Write(s[3] / 2);      // Location, half scale
                        b.Write(s[4] / 2);
                        b.Write(false);         // Flipped
                    }
                }
                for (int x = 0; x < Width; x++)
                    for (int y = 0; y < Height; y++)
                        b.Write(col[x, y]);
                for (int i = 0; i < ScriptLines; i++)
                    b.Write(i < script.Count ? script[i] : "");
            }
        }

        static int Int(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
