/*
 * Spawns queued monsters onto the map one at a time. AddItem stores up to 64 pending spawns.
 * Update does nothing on a joined network client, and otherwise runs its check once per unit of
 * accumulated FrameTime. When fewer team 1 characters exist than Size, it turns one pending entry
 * into a new Character in the first empty character slot. IsEmpty is raised on a check that spawns
 * nothing while no team 1 character exists.
 */
using Microsoft.Xna.Framework;
using PririRex.CharClasses;

namespace PririRex.MapClasses
{
    public class Bucket
    {
        public int Size;
        public bool IsEmpty = false;
        private BucketItem[] bucketItem = new BucketItem[64];
        private float updateFrame = 0;

        public Bucket(int size)
        {
            for (int i = 0; i < bucketItem.Length; i++)
                bucketItem[i] = null;
            Size = size;
        }

        /// <summary>
        /// New entries take the first free slot. When all 64 slots are taken, the entry is dropped
        /// without notice.
        /// </summary>
        public void AddItem(Vector2 loc, int charDef, bool drop)
        {
            for (int i = 0; i < bucketItem.Length; i++)
                if (bucketItem[i] == null)
                {
                    bucketItem[i] = new BucketItem(loc, charDef, drop);
                    return;
                }
        }

        public void Update(Character[] c)
        {
            if (Game1.netPlay.joined)
                return;

            // updateFrame counts down by FrameTime and is reset to 1, which throttles the spawn
            // check.
            updateFrame -= Game1.FrameTime;
            if (updateFrame > 0)
                return;

            updateFrame = 1;

            int MonstersAlive = 0;
            for (int i = 0; i < c.Length; i++)
                if (c[i] != null)
                    if (c[i].Team == 1)
                        MonstersAlive++;

            if (MonstersAlive < Size)
            {
                for (int i = 0; i < bucketItem.Length; i++)
                    if (bucketItem[i] != null)
                    {
                        for (int j = 0; j < c.Length; j++)
                            if (c[j] == null)
                            {
                                c[j] = new Character(bucketItem[i].Location,
                                 Game1.charDefs[bucketItem[i].CharDef], j, 1);
                                c[j].map = Game1.map;

                                c[j].dropItem = bucketItem[i].Drop;

                                bucketItem[i] = null;
                                // Returning here limits each check to one spawn. It also skips the
                                // IsEmpty test on any check that spawned.
                                return;
                            }
                    }

                if (MonstersAlive == 0)
                    IsEmpty = true;
            }
        }
    }

    /// <summary>
    /// a utility class that helps the bucket class
    /// </summary>
    class BucketItem
    {
        /// <summary>
        /// The spawn position, an index into Game1.charDefs, and the value copied to the spawned
        /// character's dropItem.
        /// </summary>
        public Vector2 Location;
        public int CharDef;
        public bool Drop;

        public BucketItem(Vector2 loc, int charDef, bool drop)
        {
            this.Location = loc;
            this.CharDef = charDef;
            this.Drop = drop;
         }
    }
}
