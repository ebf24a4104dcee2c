/*
 * Keeps one music cue from a separate wave bank and sound bank, both built on first use of the
 * class. Play swaps in a new cue only when the name changes. StopPlaying halts the cue.
 * ContinuePlaying builds a fresh cue for the last name given to Play. Playing tracks whether a cue
 * was last started or stopped through these methods.
 */
using Microsoft.Xna.Framework.Audio;
namespace PririRex.Audio
{
   public static class Music
   {
      static WaveBank wave;
      static SoundBank sound;
      static Cue musicCue;
      static string musicStr;
      public static bool Playing;

      /// <summary>
      /// Runs once, on first access to any member, so the banks exist before Play's first GetCue.
      /// </summary>
      static Music()
      {
         Playing = false;
         // The four-argument WaveBank constructor opens a streaming wave bank with offset 0 and
         // packet size 16.
         wave = new WaveBank(Sound.engine, "Content/sfx/musicwavs.xwb", 0, 16);
         sound = new SoundBank(Sound.engine, "Content/sfx/musicsnds.xsb");
         Sound.Update();
      }

      public static void Play(string musicCueName, bool playIt)
      {
         // Case-insensitive, so "Theme" after "theme" does nothing. On the first call musicStr is
         // null and any non-null name differs.
         if (string.Compare(musicStr, musicCueName, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase) != 0)
         {
            musicStr = musicCueName;
            if (musicCue != null)
               musicCue.Dispose();

            musicCue = sound.GetCue(musicStr);
            if (playIt)
            {
               musicCue.Play();
               Playing = true;
            }
            else
            {
               Playing = false;
               // A cue just taken from the bank has not been played, so this only stops it if it
               // is already running.
               if (musicCue != null)
               {
                  if (!musicCue.IsStopped)
                     musicCue.Stop(AudioStopOptions.Immediate);
               }
            }
         }

      }

      public static void StopPlaying()
      {
         if (musicCue != null)
         {
            if (!musicCue.IsStopped)
            {
               musicCue.Stop(AudioStopOptions.Immediate);
               // Playing is cleared only when a running cue is actually stopped.
               Playing = false;
            }
         }

      }

      /// <summary>
      /// Gets a fresh cue because a stopped cue can't be restarted. Throws if no cue name was ever
      /// set through Play.
      /// </summary>
      public static void ContinuePlaying()
      { 
         if (musicCue != null)
                  musicCue.Dispose();

            musicCue = sound.GetCue(musicStr);
            musicCue.Play(); 
            Playing = true;
      }

   }//public static class Music
}//namespace PririRex.Audio
