using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System.Linq;

namespace PririRex.Storage
{
    /// <summary>
    /// A save class for all vital saved data
    /// </summary>
    public class GameSave
    {
        /// <summary>
        /// What is this named?
        /// </summary>
        public string Mapname;
        
        /// <summary>
        /// The current hit points.
        /// </summary>
        public int Hitpoints;

        /// <summary>
        /// The maximum hit points.
        /// </summary>
        public int MaxHitPoints;

        /// <summary>
        /// Collected egglets so far
        /// </summary>
        public int CollectedEgglets;

        /// <summary>
        /// The current score
        /// </summary>
        public int Score;

        /// <summary>
        /// Which inventory items does this character currently have, 8 slots.
        /// </summary>
        public string[] InventoryItems = new string[8];

        /// <summary>
        /// Have I been to this map before? Empty slots are free, as in MapFlags, which a level
        /// started without a loaded save takes them into.
        /// </summary>
        public string[] MapsStatus = Enumerable.Repeat("", 128).ToArray();

        /// <summary>
        /// If this is being created (as opposed to read)
        /// </summary>
        public bool saveReady = false;

        /// <summary>
        /// What level are we on?
        /// </summary>
        public int Transition= 1;

        /// <summary>
        /// What sort of informational messages should we display?
        /// </summary>
        public string[] ViewableInformation = new string[8];

        /// <summary>
        /// Which egglets have been saved
        /// </summary>
        public bool[] EggletsSaved = new bool[256];

        /// <summary>
        /// Writes the save data
        /// </summary>
        /// <param name="writer"></param>
        public void Write(BinaryWriter writer)
        {
            // Order and counts here must match Read exactly. No version marker is written, so
            // changing either breaks existing save files.
            writer.Write(Mapname);
            writer.Write(Hitpoints);
            writer.Write(MaxHitPoints);
            writer.Write(CollectedEgglets);
            writer.Write(Score);

            // Loop bounds are fixed rather than taken from Length, so the arrays must keep sizes
            // 8, 128, 8 and 256.
            for (int i = 0; i < 8; i++)
            {
                writer.Write(InventoryItems[i]);
            }

            for (int i = 0; i < 128; i++)
            {
                writer.Write(MapsStatus[i]);
            }

            writer.Write(Transition);

            for (int i = 0; i < 8; i++)
            {
                writer.Write(ViewableInformation[i]);
            }

            // Each bool takes one byte, so this block alone adds 256 bytes to the file.
            for (int i = 0; i < 256; i++)
            {
                writer.Write(EggletsSaved[i]);
            }
        }

        /// <summary>
        /// Fields are overwritten in place. A truncated file throws partway through and leaves the
        /// earlier fields already replaced.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            Mapname = reader.ReadString();
            Hitpoints = reader.ReadInt32();
            MaxHitPoints = reader.ReadInt32();
            CollectedEgglets = reader.ReadInt32();
            Score = reader.ReadInt32();
            for (int i = 0; i < 8; i++)
            {
                InventoryItems[i] = reader.ReadString();
            }
            for (int i = 0; i < 128; i++)
            {
                MapsStatus[i] = reader.ReadString();
            }

            // Transition sits between MapsStatus and ViewableInformation, the same position Write
            // gives it.
            Transition = reader.ReadInt32();

            for (int i = 0; i < 8; i++)
            {
                ViewableInformation[i] = reader.ReadString();
            }

            for (int i = 0; i < 256; i++)
            {
                EggletsSaved[i] = reader.ReadBoolean();
            }
        }
    }
}
