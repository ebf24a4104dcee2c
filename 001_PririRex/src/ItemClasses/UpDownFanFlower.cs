using System.Linq;
using Microsoft.Xna.Framework;
using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.Particles;
using PririRex.AI;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;
using PririRex.Audio;

namespace PririRex.ItemClasses
{
    /// <summary>
    /// Gas, score and removal are driven by animation events 3 and 4.
    /// </summary>
    class UpDownFanFlower : Item
    {
        Vector2 Player1Location;
        Vector2 Player2Location;
        Vector2 TrailPosition;
        bool RemovedFromTotals = false;
        int GasToDrop = 1;
        bool StopAirFlow = false;
        bool FaceDown = false;

        /// <summary>
        /// A flower set up in the map that blows the player upwards,
        /// or downwards when it is flipped to face down.
        /// </summary>
        public UpDownFanFlower(Map map, Vector2 Loc, bool flipit)
            : base(map, Loc)
        {

            this.Name = "UpDownFanFlower";
            this.AutoPickUp = false;            // pick me up when near
            this.ActivePickup = false;          // hold down action key for instant pickup
            this.InventoryItem = false;          // an inventory item
            this.FaceDown = flipit;
            this.MapItem = true;                // an item can be standalone or on a map
            this.AutoUse = true;                // use as soon as it is grabbed
            this.InstantUse = true;             // use as soon as grabbed
            this.ReUseable = false;              // reuse it after use
            this.InfinateUse = false;            // reuse with no reserve
            this.Immovable = false;             // can't be moved, like a plant
            this.UnYeilding = true;             // cant collide into me
            this.Exists = true;               // exists in the inventory or map System

            this.PhasedAnimation = true;        // this has a start, middle and end, with middle sticking
            this.InactiveFrame = 2;             // the beginning frame of the animation
            this.ActiveFrame = 4;               // the frame you want to stay on while being hit
            this.PhaseFrame = 3;                // the frame when you want to drop a fruit
            this.Floating = false;              // item floats in mid air or bobs in water
            this.StagedAnimation = false;       // false runs the animation from 1 to MaximumFrames
                                                // true runs it from 1 to MaximumFrames then back to 1

            this.Charges = 0;                  // how much gas is it worth

            // breakable device
            this.Breakable = true;             // will break into an animation
            this.BreakPoints = 15;             // will last 15 licks 

            this.Description = "A flower that fans";

            // animation
            if (this.FaceDown)
                this.Animation.Path = "items/downfanflower";
            else
                this.Animation.Path = "items/upfanflower";

            this.Animation.Read();
            this.TheCurrentAnimation = this.Animation;

            // movement
            this.Trajectory = Vector2.Zero;

            // item position
            this.State = ItemState.Air;
            this.Etheral = false;
            this.OnMap = true;

            // Motes appear 64 pixels above the flower, or below it when it faces down, on the side
            // where air flows.
            TrailPosition = this.MapLocation;
            if (this.FaceDown)
                TrailPosition.Y += 64;
            else
                TrailPosition.Y -= 64;
        }
        #region Animation events
        //     This is the overridable method that will be called by the animation
        //     engine to allow special things to happen, like bringing up a bridge,
        //     clearing a bad guy or resetting a monster. must build item to allow it.
        public override void AnimationEvent(int EventNum)
        {
            // Event 3 pays out only after hits have activated the flower, and it also stops the
            // air flow.
            if (EventNum == 3 && Activated)
            {
                for (int i = 0; i < GasToDrop; i++)
                {
                    Game1.iManager.AddItem(new Gas(this.map, this.MapLocation));
                }

                StopAirFlow = true;

                // When the multiplier equals this item's Flag it rises by one, otherwise it resets
                // to 1. For example, Flag 2 with a multiplier of 2 becomes 3 and adds 30000.
                if (map.ScoreMultiplier == this.Flag)
                    map.ScoreMultiplier++;
                else
                    map.ScoreMultiplier = 1; //last one was different kind

                Game1.Score += 10000 * map.ScoreMultiplier;
            }

            // Event 4 removes the item whether or not it was activated.
            if (EventNum == 4)
            {
                this.KillMe();
            }
        }
        #endregion

        protected override void UpdateExtras(ParticleManager pMan)
        {
            if (AnimFrame == 2)
            {
                // toss stars
                if (FaceDown)
                    pMan.AddStarTrail(3, this.MapLocation + new Vector2(0, 64));
                else
                    pMan.AddStarTrail(3, this.MapLocation - new Vector2(0, 64));
            }

            // Characters[0] must exist; Characters[1] is read only when more than one player is
            // playing.
            Player1Location = Game1.Characters[0].Location;
            if (Game1.players > 1)
                Player2Location = Game1.Characters[1].Location;

            // and the mote trail while it is not activated
            if (!Activated)
            {
                if (FaceDown)
                    pMan.AddMoteTrail(15, this.TrailPosition);
                else
                    pMan.AddMoteTrail(16, this.TrailPosition);
            }

            // once it has been hit, it is activated
            if (this.BreakPoints < 14)
                Activated = true;

            // once it has been activated, count
            // up one more destroyed thing for this level
            if (Activated && !RemovedFromTotals)
            {
                map.ThingsDestroyed++;
                RemovedFromTotals = true;
            }

            if (!StopAirFlow)
            {
                // if it's not face down, blow up 
                // no need for a big separation, the player is most likely close
                if (!FaceDown)
                {
                    // Upward zone runs from 256 above the flower to 20 below it, within 64 on
                    // either side. A flower at Y 1000 catches players at Y 745 to 1019.
                    if (Player1Location.Y > MapLocation.Y - 256 && Player1Location.Y < MapLocation.Y + 20)
                        if (Player1Location.X < MapLocation.X + 64 && Player1Location.X > MapLocation.X - 64)
                        {
                            // Applies on every update the player stays inside, so 800 more upward
                            // speed is added each time on top of SetJump(181).
                            Game1.Characters[0].SetJump(181);
                            Game1.Characters[0].Trajectory.Y -= 800;
                            Game1.Characters[0].BlowTimer = .3f;
                        }
                }
                else
                {
                    // if it's facedown, blow down
                    if (Player1Location.Y < MapLocation.Y + 256 && Player1Location.Y > MapLocation.Y)
                        if (Player1Location.X < MapLocation.X + 64 && Player1Location.X > MapLocation.X - 64)
                        {
                            Game1.Characters[0].Trajectory.Y += 200;
                            Game1.Characters[0].BlowTimer = .25f;
                        }
                }
            }
        }
    }
}
