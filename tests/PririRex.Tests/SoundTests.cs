/*
 * Plays every sound-effect cue and every music cue by name through Sound and Music, running
 * Sound.Update as it goes. Neither test asserts anything, so each passes as long as no call
 * throws.
 */
using PririRex.Audio;
using Xunit;

namespace PririRex.Tests
{
    // Disposing the game shuts MonoGame's sound down for the whole process, so these run while
    // the shared game is alive.
    [Collection("Game")]
    public class SoundTests
    {
        [Fact]
        public void EveryCueTheCodePlaysIsInTheSfxBank()
        {
            string[] cues =
            {
                "Laughter", "Thunder", "ScoreCountdown", "Bonus", "PickupSound", "revol", "Rocket",
                "FlowerShoot", "UnlockDoor", "StoneDoor", "BlockCrumble", "Whoosh", "VenusShut",
                "PiercerThud", "Info", "LetterChange", "Confirmation", "Clapping", "Hit", "Explode",
            };
            foreach (string cue in cues)
                Sound.PlayCue(cue);
            // A single Update, after all the cues have been started.
            Sound.Update();
        }

        [Fact]
        public void EveryMusicCuePlaysFromTheMusicBanks()
        {
            foreach (string cue in new[] { "GuffMenu", "GuffArea1", "GuffArea2", "GuffArea3", "GuffArea4" })
            {
                Music.Play(cue, true);
                // Update runs after each Play rather than once at the end, so every music cue is
                // taken in before the next one replaces it.
                Sound.Update();
            }
            // Stopped so no music carries over into later tests on the shared game.
            Music.StopPlaying();
        }
    }
}
