/*
 * Exploding plant that lies on the map and plays its idle frames. A nearby player triggers UseItem
 * through AutoUse, or damage pushes BreakPoints below 10. The next UpdateExtras then detonates it
 * once with a bomb, an explosion and a mote trail.
 */
using Microsoft.Xna.Framework;
using PririRex.MapClasses;
using PririRex.Particles;
using PririRex.Audio;

namespace PririRex.ItemClasses
{
    class SplodePod : Item
    {
        /// <summary>
        /// Explode is a one-shot request cleared on the next update; Done makes sure the detonation
        /// happens only once.
        /// </summary>
        private bool Explode = false;
        private bool Done = false;
        public SplodePod(Map map, Vector2 Loc) : base (map, Loc)
        {
            Name = "SplodePod";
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
            PhasedAnimation = true;
            InactiveFrame = 9;
            ActiveFrame = 13;
            PhaseFrame = 10;
            Floating = false;
            Charges = 0;
            Breakable = true;
            BreakPoints = 20;
            Description = "An exploding plant";
            Animation.Path = "items/splodepod";
            Animation.Read();
            TheCurrentAnimation = Animation;
            // Widens the pickup box to ±75 across at scale 0.5.
            PickupModifier = new Vector2(100f, 100f);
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
            // Damage alone can trigger it, e.g. 20 minus 11 leaves 9.
            if (Explode || BreakPoints < 10)
            {
                Activated = true;
                Explode = false;
                if (!Done)
                {
                    pMan.DetonateBomb(MapLocation, -(this.MyItemRef + 1), 1f);
                    pMan.MakeExplosion(new Vector2(MapLocation.X, MapLocation.Y-32f), 1f);
                    pMan.AddMoteTrail(18, new Vector2(MapLocation.X, MapLocation.Y-32f));
                    Done = true;
                    // Adding 20 keeps the KillMe check below from firing at once; the pod dies
                    // only when later damage takes BreakPoints to 0 or less.
                    BreakPoints += 20;
                }
            }
            if (BreakPoints <= 0) KillMe();
        }
    }
}
