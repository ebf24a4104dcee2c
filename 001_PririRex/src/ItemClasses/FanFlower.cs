/*
 * A map item that blows the first player sideways and shows a trail of motes until it is damaged
 * enough. Once its BreakPoints fall below 14 it counts itself destroyed once and plays its
 * shutdown animation. Animation event 3 drops gas, stops the airflow and adds score. Event 4
 * removes the item. FlipAll sets the trail offset, the mote style and the side the wind blows
 * toward.
 */
using PririRex.CharClasses;
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    /// <summary>
    /// Setup happens in the constructor; the per-frame behaviour runs in UpdateExtras and
    /// AnimationEvent.
    /// </summary>
    class FanFlower : Item
    {
        Vector2 Player1Location;
        Vector2 Player2Location;
        Vector2 TrailPosition;
        /// <summary>
        /// Set once the destruction has been counted, so map.ThingsDestroyed rises only once per
        /// flower.
        /// </summary>
        bool RemovedFromTotals = false;
        int GasToDrop = 1;
        /// <summary>
        /// Set by animation event 3; from then on UpdateExtras no longer pushes the player.
        /// </summary>
        bool StopAirFlow = false;

        public FanFlower(Map map, Vector2 Loc, bool flipit)
            : base(map, Loc)
        {

            Name = "FanFlower";
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            FlipAll = flipit;
            MapItem = true;
            AutoUse = true;
            InstantUse = true;
            ReUseable = false;
            InfinateUse = false;
            Immovable = false;
            UnYeilding = true;
            Exists = true;
            PhasedAnimation = true;
            InactiveFrame = 2;
            ActiveFrame = 14;
            PhaseFrame = 3;
            Floating = false;
            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            // Starts at 25; UpdateExtras activates the flower once this drops below 14, after more
            // than 11 points of damage.
            BreakPoints = 25;
            Description = "A flower that fans";
            Animation.Path = "items/fanflower";
            Animation.Read();
            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
            // The trail starts 64 above the flower and 25 to the side: right when flipped, left
            // otherwise.
            TrailPosition = MapLocation;
            TrailPosition.Y -= 64;
            if (FlipAll)
            {
                TrailPosition.X += 25;
            }
            else
            {
                TrailPosition.X -= 25;
            }

        }//public FanFlower

        public override void AnimationEvent(int EventNum)
        {
            // The Activated test keeps event 3 from dropping gas or adding score before the flower
            // has been broken.
            if ((EventNum == 3)&& Activated) //flower shutdown
            {
                Game1.iManager.GenerateGasDrop(MapLocation, GasToDrop);
                StopAirFlow = true;
               // The score scales with the map: a multiplier of 2 adds 20000.
               Game1.Score +=10000*map.ScoreMultiplier;
            }
            if (EventNum == 4) //flower has fully turned to leaves
            {
                KillMe();
            }
        }//public override void AnimationEvent(int EventNum)

        protected override void UpdateExtras(ParticleManager pMan)
        {
            // Star trail only while the animation is on frame 1.
            if (AnimFrame == 1)
                pMan.AddStarTrail(3, MapLocation + new Vector2(0, -64));

            Player1Location = Game1.Characters[0].Location;
            if (Game1.players > 1)
                Player2Location = Game1.Characters[1].Location;

            // The idle mote trail stops once the flower is activated; 13 and 14 are the mote
            // styles for the two facings.
            if (!Activated)
            {
                if (FlipAll)
                    pMan.AddMoteTrail(13, TrailPosition);
                else
                    pMan.AddMoteTrail(14, TrailPosition);
            }

            if(BreakPoints < 14)
                Activated = true;

            // Runs on the first update after activation: a burst of motes 32 above the flower and
            // one count toward the map's destroyed total.
            if(Activated && !RemovedFromTotals)
            {
               pMan.AddMoteTrail(19, new Vector2(this.MapLocation.X, this.MapLocation.Y - 32));
               map.ThingsDestroyed++;
               RemovedFromTotals = true;
            }

            if (!StopAirFlow)
            {
                //This is the flower that sends the character sprawling
                if (!FlipAll)
                {
                    // Unflipped, the wind zone is the 128 units left of the flower. At X 500 a
                    // player at X 400 is inside (372 < 400 < 500) and one at 360 is not.
                    if (Player1Location.X > MapLocation.X - 128 && Player1Location.X < MapLocation.X)
                    {
                        // Vertically the zone runs from 128 above to 64 below the flower, both
                        // bounds exclusive.
                        if (Player1Location.Y > MapLocation.Y - 128 && Player1Location.Y < MapLocation.Y + 64)
                        {
                            // The push adds up: every update spent in the zone takes another 100
                            // off the horizontal trajectory.
                            Game1.Characters[0].Trajectory.X -= 100;
                            if (Game1.Characters[0].State == CharState.Grounded)
                            {
                                // A grounded player is also launched with SetJump(181) and a
                                // BlowTimer of .2.
                                Game1.Characters[0].SetJump(181);
                                Game1.Characters[0].BlowTimer = .2f;
                            }
                        }
                    }
                }
                else
                {
                    // Flipped, the zone mirrors to the 128 units right of the flower and pushes
                    // toward +X.
                    if (Player1Location.X < MapLocation.X + 128 && Player1Location.X > MapLocation.X)
                    {
                        if (Player1Location.Y > MapLocation.Y - 128 && Player1Location.Y < MapLocation.Y + 64)
                        {
                            Game1.Characters[0].Trajectory.X += 100;
                            if (Game1.Characters[0].State == CharState.Grounded)
                            {
                                Game1.Characters[0].SetJump(181);
                                Game1.Characters[0].BlowTimer = .2f;
                            }
                        }
                    }
                }
            }
        }//protected override void UpdateExtras(ParticleManager pMan)

    }//class FanFlower : Item
}//namespace PririRex.ItemClasses
