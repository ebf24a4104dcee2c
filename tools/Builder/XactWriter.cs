using System.IO;
using System.Text;

namespace Builder
{
    /// <summary>
    /// Writes the XACT files under Content/sfx: the engine settings, the sound-effect wave and
    /// sound banks that PririRex.Audio.Sound opens, and the music banks that Music opens. No XACT
    /// tool runs here, so the binary layouts are the ones MonoGame's AudioEngine, WaveBank and
    /// SoundBank read. Every wave is a short silent placeholder.
    /// </summary>
    static class XactWriter
    {
        // Every cue the game plays through Sound.PlayCue, including the names that character
        // scripts play with PlaySound. Add a name here and the bank gets a cue of that name.
        static readonly string[] SfxCues =
        {
            "Laughter", "Thunder", "ScoreCountdown", "Bonus", "PickupSound", "revol", "Rocket",
            "FlowerShoot", "UnlockDoor", "StoneDoor", "BlockCrumble", "Whoosh", "VenusShut",
            "PiercerThud", "Info", "LetterChange", "Confirmation", "Clapping",
            "Hit", "Explode",
        };

        // The cues Music plays (Game1, MapScript).
        static readonly string[] MusicCues =
        {
            "GuffMenu", "GuffArea1", "GuffArea2", "GuffArea3", "GuffArea4",
        };

        // Category indices in the engine settings; XACT's own three.
        const int CategoryDefault = 1;
        const int CategoryMusic = 2;

        // 0 dB as XACT stores a volume in one byte.
        const byte ZeroDecibels = 180;

        const int SampleRate = 22050;

        public static void Write(string gameDir, string outDir)
        {
            string dir = Path.Combine(outDir, "Content", "sfx");
            Directory.CreateDirectory(dir);

            File.WriteAllBytes(Path.Combine(dir, "sound.xgs"), EngineSettings());
            File.WriteAllBytes(Path.Combine(dir, "sfxwavs.xwb"), WaveBank("sfxwavs", SfxCues.Length, false));
            File.WriteAllBytes(Path.Combine(dir, "sfxsnds.xsb"), SoundBank("sfxwavs", SfxCues, false));
            File.WriteAllBytes(Path.Combine(dir, "musicwavs.xwb"), WaveBank("musicwavs", MusicCues.Length, true));
            File.WriteAllBytes(Path.Combine(dir, "musicsnds.xsb"), SoundBank("musicwavs", MusicCues, true));
        }

        static byte[] EngineSettings()
        {
            string[] categories = { "Global", "Default", "Music" };
            const int headerSize = 77;
            const int categorySize = 10;
            int namesOffset = headerSize + categories.Length * categorySize;
            byte[] names = NullTerminated(categories);
            int end = namesOffset + names.Length;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)45);        // tool version
            w.Write((ushort)42);        // format version
            w.Write((ushort)0);         // crc
            w.Write(0L);                // last modified
            w.Write((byte)1);           // platform
            w.Write((ushort)categories.Length);
            w.Write((ushort)0);         // variables
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);         // RPC curves
            w.Write((ushort)0);         // DSP presets
            w.Write((ushort)0);         // DSP parameters
            w.Write(headerSize);        // categories
            w.Write(end);               // variables
            w.Write(0);
            w.Write(0);
            w.Write(0);
            w.Write(0);
            w.Write(namesOffset);       // category names
            w.Write(end);               // variable names
            w.Write(0);                 // RPC curves
            w.Write(0);
            w.Write(0);                 // DSP parameters

            for (int i = 0; i < categories.Length; i++)
            {
                w.Write((byte)255);     // no instance limit
                w.Write((ushort)0);     // fade in
                w.Write((ushort)0);     // fade out
                w.Write((byte)0);       // crossfade type and instance behaviour
                w.Write((ushort)0);     // parent
                w.Write(ZeroDecibels);
                // public; the music category is also background music
                w.Write((byte)(i == CategoryMusic ? 3 : 2));
            }
            w.Write(names);
            return stream.ToArray();
        }

        static byte[] WaveBank(string bankName, int waveCount, bool streaming)
        {
            const int headerSize = 52;
            const int bankDataSize = 96;
            const int entrySize = 24;
            // A streaming bank is read from disc in sectors, so XACT aligns its waves to 2048.
            int alignment = streaming ? 2048 : 4;
            byte[] silence = new byte[SampleRate / 10 * 2];
            int waveLength = Align(silence.Length, alignment);
            int entriesOffset = headerSize + bankDataSize;
            int dataOffset = Align(entriesOffset + waveCount * entrySize, alignment);

            // 16-bit PCM, mono, block alignment 2.
            int format = (1 << 31) | (2 << 23) | (SampleRate << 5) | (1 << 2);

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);                // version
            w.Write(44);                // header version
            w.Write(headerSize);        // bank data
            w.Write(bankDataSize);
            w.Write(entriesOffset);     // entry metadata
            w.Write(waveCount * entrySize);
            w.Write(0);                 // seek tables
            w.Write(0);
            w.Write(0);                 // entry names
            w.Write(0);
            w.Write(dataOffset);        // wave data
            w.Write(waveCount * waveLength);

            w.Write(streaming ? 1 : 0); // bank type
            w.Write(waveCount);
            w.Write(Fixed(bankName, 64));
            w.Write(entrySize);
            w.Write(64);                // entry name size
            w.Write(alignment);
            w.Write(0);                 // compact format
            w.Write(0L);                // build time

            for (int i = 0; i < waveCount; i++)
            {
                w.Write((silence.Length / 2) << 4);   // duration in samples
                w.Write(format);
                w.Write(i * waveLength);
                w.Write(silence.Length);
                w.Write(0);             // loop start
                w.Write(0);             // loop length
            }

            stream.SetLength(dataOffset + waveCount * waveLength);
            return stream.ToArray();
        }

        static byte[] SoundBank(string waveBankName, string[] cues, bool music)
        {
            const int headerSize = 74;
            const int cueSize = 5;
            // MonoGame's DesktopGL can't play from a streaming wave bank (its WaveBank throws
            // NotImplementedException there), so a music sound holds one empty track instead of
            // playing its wave: the cue plays, silent like the placeholder waves.
            int soundSize = music ? 20 : 12;
            byte[] names = NullTerminated(cues);
            int waveBankNamesOffset = headerSize;
            int cuesOffset = waveBankNamesOffset + 64;
            int namesOffset = cuesOffset + cues.Length * cueSize;
            int soundsOffset = namesOffset + names.Length;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)46);        // tool version
            w.Write((ushort)43);        // format version
            w.Write((ushort)0);         // crc
            w.Write(0L);                // last modified
            w.Write((byte)1);           // platform
            w.Write((ushort)cues.Length);   // simple cues
            w.Write((ushort)0);             // complex cues
            w.Write((ushort)0);
            w.Write((ushort)cues.Length);   // all cues
            w.Write((byte)1);               // wave banks
            w.Write((ushort)cues.Length);   // sounds
            w.Write((ushort)names.Length);
            w.Write((ushort)0);
            w.Write(cuesOffset);        // simple cues
            w.Write(0);                 // complex cues
            w.Write(namesOffset);       // cue names
            w.Write(0);
            w.Write(0);                 // variation tables
            w.Write(0);
            w.Write(waveBankNamesOffset);
            w.Write(0);                 // cue name hash table
            w.Write(0);                 // cue name hash values
            w.Write(soundsOffset);

            w.Write(Fixed(waveBankName, 64));
            for (int i = 0; i < cues.Length; i++)
            {
                w.Write((byte)4);
                w.Write(soundsOffset + i * soundSize);
            }
            w.Write(names);

            for (int i = 0; i < cues.Length; i++)
            {
                w.Write((byte)(music ? 1 : 0));     // complex sound (has tracks)
                w.Write((ushort)(music ? CategoryMusic : CategoryDefault));
                w.Write(ZeroDecibels);
                w.Write((short)0);      // pitch
                w.Write((byte)0);       // priority
                w.Write((ushort)soundSize);
                if (music)
                {
                    w.Write((byte)1);   // one track
                    w.Write(ZeroDecibels);
                    w.Write(soundsOffset + i * soundSize + soundSize - 1);  // its events
                    w.Write((ushort)0); // filter
                    w.Write((ushort)0);
                    w.Write((byte)0);   // no events
                }
                else
                {
                    w.Write((ushort)i); // wave
                    w.Write((byte)0);   // wave bank
                }
            }
            return stream.ToArray();
        }

        static byte[] NullTerminated(string[] strings)
        {
            return Encoding.UTF8.GetBytes(string.Join("\0", strings) + "\0");
        }

        static byte[] Fixed(string s, int size)
        {
            byte[] bytes = new byte[size];
            Encoding.ASCII.GetBytes(s).CopyTo(bytes, 0);
            return bytes;
        }

        static int Align(int n, int alignment)
        {
            return (n + alignment - 1) / alignment * alignment;
        }
    }
}
