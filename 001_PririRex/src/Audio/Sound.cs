using Microsoft.Xna.Framework.Audio;

namespace PririRex.Audio
{
    /// <summary>
    /// Owns the XACT engine that the music banks share too, and plays the sound-effect cues.
    /// </summary>
    public static class Sound
    {
        public static AudioEngine engine;
        static WaveBank wave;
        static SoundBank sound;

        // Nothing calls an Initialize, and Music's static constructor reads engine at once, so the
        // engine and the sfx banks are built on the first use of Sound.
        static Sound()
        {
            engine = new AudioEngine("Content/sfx/sound.xgs");
            wave = new WaveBank(engine, "Content/sfx/sfxwavs.xwb");
            sound = new SoundBank(engine, "Content/sfx/sfxsnds.xsb");
        }

        public static void Update()
        {
            engine.Update();
        }

        public static void PlayCue(string cueName)
        {
            sound.PlayCue(cueName);
        }
    }
}
