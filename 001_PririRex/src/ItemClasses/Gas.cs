/*
 * Defines a floating gas pickup that homes in on a character and adds to that character's
 * GuffPower when collected. It starts with a random trajectory. UpdateExtras counts WaitTime down,
 * and setTrajectory steers the gas toward Game1.Characters[Chase], first with small nudges and
 * later at a fixed speed. UseItem marks it activated, and the next UpdateExtras removes it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.Audio;
using PririRex.Particles;
using PririRex.CharClasses;

namespace PririRex.ItemClasses
{
    public class Gas : Item
    {
        Vector2 previousLocation;
        
        int AnimSelect;
        /// <summary>
        /// Counts down by Game1.FrameTime on each update from 0.5; setTrajectory reads it to choose
        /// the steering phase.
        /// </summary>
        public float WaitTime = 0.5f;

        /// <summary>
        /// Number of updates since the last nudge; setTrajectory resets it once it passes 100.
        /// </summary>
        int TrajCounter = 0;
        /// <summary>
        /// Index of the character the gas chases and credits; it stays 0 here.
        /// </summary>
        int Chase = 0;
        
        public Gas(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "Gas";
            WaitTime = 0.5f;

            AutoPickUp = true;
            ActivePickup = false;
            InventoryItem = false;
            MapItem = true;
            // Used once, by the instant pickup, and not on touch as well.
            AutoUse = false;
            InstantUse = true;

            ReUseable = false;
            InfinateUse = false;
            Immovable = false;

            UnYeilding = false;
            Exists = true;

            Exempt = true;
            Floating = true;
            Frictionless = true;
            AnimSelect = Rand.GetRandomInt(1, 3);

            StagedAnimation = false;
            Charges = 0;

            Breakable = false;
            BreakPoints = 75;

            Description = "It's some gas";

            switch (AnimSelect)
            {
                case 1: Animation.Path = "items/gas1"; break;
                case 2: Animation.Path = "items/gas2"; break;
                case 3: Animation.Path = "items/gas3"; break;
                default: Animation.Path = "items/gas3";
                    break;
            }
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Rand.GetRandomVector2(-500, 500, 0, -500);

            State = ItemState.Air;
            Etheral = false;
            OnMap = true;

        }

        /// <summary>
        /// Credits the chased character's GuffPower and keeps its display string in step. Activated
        /// makes the next UpdateExtras call KillMe.
        /// </summary>
        public override void UseItem()
        {
            Activated = true;
            
            Game1.Characters[Chase].GuffPower++;
            Game1.Characters[Chase].GuffPowerString = Game1.Characters[Chase].GuffPower.ToString();
            Sound.PlayCue("PickupSound");
        }

        public override void AnimationEvent(int EventNum)
        {

        }
        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);
            // If the location has not changed since the last update, the gas did not move, so it
            // is pushed 5 units horizontally toward the character.
            if (previousLocation == MapLocation)
            {
               
                if(MapLocation.X > Game1.Characters[Chase].Location.X)MapLocation.X -= 5;
                else MapLocation.X += 5;

            }
            
            
            
            WaitTime -= Game1.FrameTime;
            
              TrajCounter++;
            setTrajectory();
            if (Activated) KillMe();
            // Grounded gas is put back into the air so it keeps floating toward the character.
            if (State == ItemState.Grounded) State = ItemState.Air;
            previousLocation = MapLocation;
        }

        void setTrajectory()
        {
           
            // Once WaitTime reaches 0, each update where the counter passes 100 adds 20 toward the
            // character on every axis where the positions differ.
            if (WaitTime <= 0)
            {
                 if (TrajCounter > 100)
                {
                    TrajCounter = 0;


                    if (MapLocation.X > Game1.Characters[Chase].Location.X) Trajectory.X += -20;
                    if (MapLocation.X < Game1.Characters[Chase].Location.X) Trajectory.X += 20;

                    if (MapLocation.Y > Game1.Characters[Chase].Location.Y) Trajectory.Y += -20;
                    if (MapLocation.Y < Game1.Characters[Chase].Location.Y) Trajectory.Y += 20;

                }
            }


           
            // Once WaitTime reaches -0.5, one full unit below its start, it is pinned at -1 so
            // this branch runs on every later update. Each axis is then set to 250 toward the
            // character, which overrides the nudges; an axis where the positions match keeps its
            // previous speed.
            if (WaitTime <= -0.5f)
            {
                WaitTime = -1f;
                if (MapLocation.X > Game1.Characters[Chase].Location.X) Trajectory.X = -250;
                if (MapLocation.X < Game1.Characters[Chase].Location.X) Trajectory.X = 250;

                if (MapLocation.Y > Game1.Characters[Chase].Location.Y) Trajectory.Y = -250;
                if (MapLocation.Y < Game1.Characters[Chase].Location.Y) Trajectory.Y = 250;
            }
        }
        
       

    }
}
