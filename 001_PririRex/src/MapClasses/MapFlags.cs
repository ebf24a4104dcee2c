/*
 * Stores string flags in a fixed number of slots, with an empty string marking a free slot.
 */
using System;

namespace PririRex.MapClasses
{
    public class MapFlags
    {
        private string[] flags;

        public string[] Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        public MapFlags(int size)
        {
            flags = new string[size];
            for (int a = 0; a < flags.Length; a++)
                flags[a] = "";
        }

        /// <summary>
        /// Lookup is a linear scan using string equality.
        /// </summary>
        public bool GetFlag(string flag)
        {
            for (int a = 0; a < flags.Length; a++)
            {
                if (flags[a] == flag)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adding a flag that is already present does nothing, and when every slot is taken the new
        /// flag is dropped without notice.
        /// </summary>
        public void SetFlag(string flag)
        {
            if (GetFlag(flag) == true)
                return;

            for (int a = 0; a < flags.Length; a++)
            {
                if (flags[a] == "")
                {
                    flags[a] = flag;
                    return;
                }
            }
        }

    }
}
