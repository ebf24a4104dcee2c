/*
 * An item that drifts toward a character at a fixed speed on each axis and explodes when used or
 * damaged. UpdateExtras first runs the base update, then steers, then checks whether to explode.
 * An explosion sets off a bomb and an explosion at its location, adds a mote burst and removes the
 * item.
 */
using PririRex.MapClasses;
using PririRex.Particles;
using Microsoft.Xna.Framework;

namespace PririRex.ItemClasses
{
    class Floater: Item
    {
        bool Explode = false;
        /// <summary>
        /// Index into Game1.Characters of the target. It starts at 0 and nothing in this class
        /// changes it.
        /// </summary>
        int Chase = 0;

        public Floater(Map map, Vector2 Loc) : base(map, Loc)
        {
            Name = "Floater";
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
            Floating = true;
            Frictionless = true;
            PhasedAnimation = true;
            InactiveFrame = 7;
            ActiveFrame = 13;
            PhaseFrame = 8;
            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            // Starts at 50; losing more than 10 points triggers the explosion in UpdateExtras.
            BreakPoints = 50;
            Description = "It's a floater";
            Animation.Path = "items/floater";
            Animation.Read();
            TheCurrentAnimation = Animation;
            PickupModifier = new Vector2(100, 100);
            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }//public Floater

        public override void UseItem()
        {
            // Only flags the explosion; it happens on the next UpdateExtras.
            Activated = true;
            Explode = true;
            Floating = false;
        }

        public override void AnimationEvent(int EventNum)
        {

        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);
            setTrajectory();
            // Explode is cleared and BreakPoints raised by 100 so neither condition can fire again
            // if another update runs before removal.
            if (Explode || BreakPoints < 40)
            {
                Explode = false;
                Activated = true;
                BreakPoints += 100;
                // The owner value is the item's slot turned negative and offset by one: slot 0
                // gives -1, slot 5 gives -6.
                pMan.DetonateBomb(MapLocation, -(MyItemRef + 1), 1);
                pMan.MakeExplosion(MapLocation, 1);
                pMan.AddMoteTrail(18, new Vector2(this.MapLocation.X, this.MapLocation.Y - 32));
                KillMe();
            }

            // Forced to Air every update so the floater never counts as landed.
            State = ItemState.Air;
        }

        /// <summary>
        /// Each axis is set to 40 or -40 toward the target. An axis where the positions are exactly
        /// equal keeps its previous value.
        /// </summary>
        private void setTrajectory()
        {
            if (MapLocation.X > Game1.Characters[Chase].Location.X) Trajectory.X = -40;
            if (MapLocation.X < Game1.Characters[Chase].Location.X) Trajectory.X = 40;
            if (MapLocation.Y > Game1.Characters[Chase].Location.Y) Trajectory.Y = -40;
            if (MapLocation.Y < Game1.Characters[Chase].Location.Y) Trajectory.Y = 40;
        }
    }//class Floater: Item
}//namespace PririRex.ItemClasses
