/*
 * Playsong takes a song title and, whatever the title, ends by calling PlayTheMusic, which sets
 * MediaPlayer to repeat; nothing here starts or stops a song itself.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace PririRex.Audio
{
    public static class MediaMp3
    {
        public static void Playsong(string SongTitle)
        {
            switch (SongTitle)
            {
                case "GuffMenu":
                    break;
                case "GuffArea1":
                    break;
            }
            PlayTheMusic();
        }

        static void PlayTheMusic()
        {
            MediaPlayer.IsRepeating = true;
        }
    }
}
