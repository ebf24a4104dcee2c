/*
 * A map item that walks toward a character and blows up. The constructor makes it a breakable map
 * item that is used automatically and instantly, never picked up, and starts with 100 break
 * points. Each update sets its horizontal trajectory toward Game1.Characters[Chase] at a fixed
 * speed of 65. Once UseItem has armed it, or damage has pushed BreakPoints below 40, it detonates,
 * makes an explosion and removes itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PririRex.MapClasses;
using PririRex.Particles;
using PririRex.CharClasses;


namespace PririRex.ItemClasses
{
    class HopperMine : Item
    {
        bool Explode = false;
        /// <summary>
        /// This index into Game1.Characters stays 0 in this class, so the mine follows the first
        /// character.
        /// </summary>
        int Chase = 0;


        public HopperMine(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "HopperMine";

            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            MapItem = true;
            AutoUse = true;
            InstantUse = true;
            ReUseable = false;
            InfinateUse = false;
            Immovable = false;
            UnYeilding = false;
            Exists = true;
            Floating = false;
            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            BreakPoints = 100;

            Description = "It's a Hoppermine";

            Animation.Path = @"items/hoppermine";
            Animation.Read();
            TheCurrentAnimation = Animation;

            PickupModifier = new Vector2(75, 50);

            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }

        public override void UseItem()
        {
            Activated = true;
            Explode = true;
        }

        public override void AnimationEvent(int EventNum)
        {
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);

            setTrajectory();

            //blow up
            if (Explode || BreakPoints < 40)
            {
                // Clearing Explode and adding 100 to BreakPoints make both trigger conditions
                // false, so a later UpdateExtras call would not detonate again.
                Explode = false ;
                BreakPoints += 100;

                // The owner passed is -(MyItemRef+1), which maps item ref 0 to -1, ref 1 to -2 and
                // so on, so every value is negative.
                pMan.DetonateBomb(MapLocation, (-(MyItemRef + 1)), 1);
                // The explosion effect is placed 30 units above the mine's map position.
                pMan.MakeExplosion(new Vector2(MapLocation.X, MapLocation.Y - 30), 1);
                KillMe();
            }
        }

        /// <summary>
        /// When the X positions are equal, neither branch runs and the previous horizontal
        /// trajectory is kept.
        /// </summary>
        void setTrajectory()
        {
            if (MapLocation.X > Game1.Characters[Chase].Location.X)
                Trajectory.X = -65;
            if (MapLocation.X < Game1.Characters[Chase].Location.X)
                Trajectory.X = 65;
        }
    }
}
