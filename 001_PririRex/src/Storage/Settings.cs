/*
 * Holds the rumble and music options, the per-level high scores and level progress, and saves them
 * to or loads them from a binary stream. Read must consume values in exactly the order Write
 * produces them, so the two methods have to change together. Both loop over Game1.NumberOfLevels,
 * so the score array needs that many entries. Read also copies the loaded scores and progress into
 * Game1's static fields.
 */
#region Using Clauses

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace PririRex.Storage
{
    public class Settings
    {
        public bool Rumble
        {
            get { return rumble; }
            set { rumble = value; }
        }

        public bool Music
        {
            get { return music; }
            set { music = value; }
        }

        public HighScore[] TheHighScores
        {
            get { return theHighScores; }
            set { theHighScores = value; }
        }

        /// <summary>
        /// Record layout: two booleans, then for each level three strings and two numbers in this
        /// order, then LevelReached and CurrentLevel; Read expects the same layout.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer)
        {            
            writer.Write(rumble);
            writer.Write(music);
            // Every entry up to Game1.NumberOfLevels must be non-null here; data written with a
            // different level count will not read back in step.
            for (int n = 0; n < Game1.NumberOfLevels; n++)
            {
                writer.Write(theHighScores[n].LevelName);
                writer.Write(theHighScores[n].WinningScoreName);
                writer.Write(theHighScores[n].Score);
                writer.Write(theHighScores[n].WinningTimeName);
                writer.Write(theHighScores[n].Time);
            }
            writer.Write(LevelReached);
            writer.Write(CurrentLevel);
        }

        public void Read(System.IO.BinaryReader reader)
        {
                rumble = reader.ReadBoolean();
                music = reader.ReadBoolean();

                for (int n = 0; n < Game1.NumberOfLevels; n++)
                {
                    // Each entry is replaced with a new HighScore rather than filling in an
                    // existing one.
                    theHighScores[n] = new HighScore();
                    theHighScores[n].LevelName = reader.ReadString();
                    theHighScores[n].WinningScoreName = reader.ReadString();
                    theHighScores[n].Score = reader.ReadInt32();
                    theHighScores[n].WinningTimeName = reader.ReadString();
                    theHighScores[n].Time = reader.ReadInt32();
                }

                LevelReached = reader.ReadInt32();
                CurrentLevel = reader.ReadInt32();

                // Game1.HighscoreTable receives this same array, not a copy, so later changes
                // through either one are seen by both.
                Game1.HighscoreTable = theHighScores;
                Game1.LevelsCompleted = LevelReached;
                Game1.CurrentLevel = CurrentLevel;
        }

        private bool rumble = true;
        private bool music = true;
        /// <summary>
        /// Sized from Game1.NumberOfLevels when the object is created; its entries stay null until
        /// Read runs or the array is replaced.
        /// </summary>
        HighScore[] theHighScores = new HighScore[Game1.NumberOfLevels];

        /// <summary>
        /// Both fields start from Game1.LevelsCompleted at construction time; Read later writes
        /// LevelReached back to that field and CurrentLevel to Game1.CurrentLevel.
        /// </summary>
        public int LevelReached = Game1.LevelsCompleted;
        public int CurrentLevel = Game1.LevelsCompleted;
    }

    
}
