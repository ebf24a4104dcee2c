/*
 * A breakable map item that switches its idle frame on a fixed countdown and becomes activated
 * once damaged enough. Each update, UpdateExtras emits a star trail on frame 1 while on screen,
 * sets Activated below 14 break points, counts the flower as destroyed once, and restarts the
 * countdown. AnimationEvent handles the animation's events: event 2 restores the idle frame, event
 * 3 pays gas and score only when activated, and event 4 removes the item.
 */
using Microsoft.Xna.Framework;

using PririRex.MapClasses;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    class ShootFlower : Item
    {
        /// <summary>
        /// Timer for shooting interval
        /// </summary>
        float Timer;

        /// <summary>
        /// Whether the flower was removed from the total count
        /// </summary>
        bool RemovedFromTotals = false;

        /// <summary>
        /// How much gas to drop when killed
        /// </summary>
        int GasToDrop = 1;

        /// <summary>
        /// Shooting interval
        /// </summary>
        float ShootInterval = 3;

        #region Constructors

        /// <summary>
        /// Interval is stored as a float and also fills Timer, so the first idle-frame switch comes
        /// only after one full interval of FrameTime has passed.
        /// </summary>
        public ShootFlower(Map map, Vector2 Loc, int Interval, bool flipit)
            : base(map, Loc)
        {
            Name = "ShootFlower";

            //Set item type
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            FlipAll = flipit;
            ShootInterval = Interval;
            Timer = ShootInterval;
            MapItem = true;
            AutoUse = true;
            InstantUse = true;
            ReUseable = false;
            InfinateUse = false;
            Immovable = false;
            UnYeilding = true;
            Exists = true;
            PhasedAnimation = true;

            InactiveFrame = 1;
            ActiveFrame = 22;
            PhaseFrame = 12;
            Floating = false;

            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            // Starting at 25, the flower must lose more than 11 break points before the below-14
            // check in UpdateExtras sets Activated.
            BreakPoints = 25;

            Description = "A flower that shoots";

            //Load animation
            Animation.Path = "items/shootflower";
            Animation.Read();



            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;

            State = ItemState.Air;
            Etheral = false;
            OnMap = true;

        }
        #endregion


        #region Methods
        public override void AnimationEvent(int EventNum)
        {
            if (EventNum == 2)
            {
                InactiveFrame = 1;
            }

            if (EventNum == 3 && Activated == true)
            {
                Game1.iManager.GenerateGasDrop(MapLocation, GasToDrop);
                // Score scales with the map multiplier: a multiplier of 3 adds 60000.
                Game1.Score += 20000 * map.ScoreMultiplier;
            }

            if (EventNum == 4)
            {
                KillMe();
            }
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {

            if (GlobalFunctions.OnScreen(MapLocation))
            {
                if (AnimFrame == 1)
                    pMan.AddStarTrail(3, MapLocation + new Vector2(0, -64));
            }

            if (this.BreakPoints < 14)
            {
                Activated = true;
            }

            // RemovedFromTotals latches on the first pass, so ThingsDestroyed rises by one per
            // flower even though Activated stays true on every later update.
            if (Activated == true && RemovedFromTotals == false)
            {
                pMan.AddMoteTrail((int)MoteClasses.MoteTrailType.Green, new Vector2(MapLocation.X, MapLocation.Y - 32));

                map.ThingsDestroyed++;
                RemovedFromTotals = true;
            }

            Timer -= Game1.FrameTime;
            if (Timer <= 0)
            {
                Timer = ShootInterval;
                // Frame 11 holds only until the animation raises event 2, which sets InactiveFrame
                // back to 1 until the next countdown ends.
                InactiveFrame = 11;
            }
        }
        #endregion
    }
}
