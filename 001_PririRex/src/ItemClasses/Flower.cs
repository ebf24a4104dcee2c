/*
 * Defines a breakable flower placed on the map. Its flag chooses one of six sprite sets and how
 * many gas drops it yields; any other flag uses the first set. Once it loses enough break points
 * it becomes activated. UpdateExtras then counts it once toward the map's destroyed things, and
 * the animation events drop gas, add score and remove it.
 */
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    class Flower : Item
    {
        Vector2 Closeness = Vector2.Zero;
        /// <summary>
        /// Makes sure the destroyed count rises only once for each flower.
        /// </summary>
        bool RemovedFromTotals = false;
        int GasToDrop = 1;
        public Flower(Map map, Vector2 Loc, int flag)
            : base(map, Loc)
        {
            Name = "Flower";

            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            Flag = flag;
            MapItem = true;
            AutoUse = true;
            InstantUse = true;

            ReUseable = false;
            InfinateUse = false;
            Immovable = false;

            UnYeilding = true;
            Exists = true;


            PhasedAnimation = true;
            InactiveFrame = 5;
            ActiveFrame = 15;
            PhaseFrame = 6;



            Floating = false;


            StagedAnimation = false;
            Charges = 0;

            Breakable = true;
            BreakPoints = 15;

            Description = "A pretty flower";

            switch (flag)
            {
                case 1: Animation.Path = "items/flower1"; GasToDrop = 3; break;
                case 2: Animation.Path = "items/flower2"; GasToDrop = 2; break;
                case 3: Animation.Path = "items/flower3"; GasToDrop = 3; break;
                case 4: Animation.Path = "items/flower4"; GasToDrop = 2; break;
                case 5: Animation.Path = "items/flower5"; GasToDrop = 5; break;
                case 6: Animation.Path = "items/flower6"; GasToDrop = 4; break;
                default: Animation.Path = "items/flower1"; GasToDrop = 3;
                    break;
            }
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;

            State = ItemState.Air;
            Etheral = false;
            OnMap = true;

        }
        

        public override void AnimationEvent(int EventNum)
        {
            // Event 3 pays out only for an activated flower: it drops GasToDrop gas items and adds
            // 10000 times the map's score multiplier, for example 20000 at a multiplier of 2.
            if (EventNum == 3 && Activated)
            {
                Game1.iManager.GenerateGasDrop(MapLocation, GasToDrop);
                Game1.Score += 10000 * map.ScoreMultiplier;
               
            }
            if (EventNum == 4)
            {
                KillMe();
            }
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            // While the animation frame is 5, each update adds a star trail 64 pixels above the
            // flower.
            if (AnimFrame == 5) pMan.AddStarTrail(3, MapLocation + new Vector2(0, -64));
            // Break points start at 15, so the flower activates once it has lost more than one
            // point, for example at 13.
            if (BreakPoints < 14) Activated = true;
            if (Activated && !RemovedFromTotals)
            {
                pMan.AddMoteTrail(19, new Vector2(MapLocation.X, MapLocation.Y - 32));
                map.ThingsDestroyed++;
                RemovedFromTotals = true;
            }
        }
    }
}
