/*
 * Sets up a gem that is picked up and used at once on contact, extends one of the map's coloured
 * key timers by 5 and then removes itself. The Type passed in is stored as Flag and chooses both
 * the texture and which timer is extended.
 */
using System;
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.ItemClasses;
using PririRex.Particles;
using PririRex.CharClasses;


namespace PririRex.ItemClasses
{
    /// <summary>
    /// A gem that opens those special walls
    /// </summary>
    class Gem : Item
    {

        public Gem(Map map, Vector2 Loc, int Type)
            : base(map, Loc)
        {
            Name = "Gem";

            #region Properties

            AutoPickUp = true;
            ActivePickup = false;
            InventoryItem = false;

            MapItem = true;

            InstantUse = true;
            ReUseable = false;
            InfinateUse = false;

            Immovable = false;
            UnYeilding = false;

            Exists = true;
            Exempt = true;
            Floating = false;

            // Flag drives both the texture switch below and UseItem, so the two must agree on what
            // each value means.
            Flag = Type;

            StagedAnimation = false;

            Charges = 0;

            Breakable = true;
            BreakPoints = 100;
            TimerOn = false;

            #endregion

            #region Informative Items

            Description = "It's a Gem";

            #endregion

            #region Animation

            // Values 1 to 4 load their own texture; any other value falls back to the default
            // path.
            switch (Flag)
            {
                case 1: Animation.Path = @"items/gem1"; break;
                case 2: Animation.Path = @"items/gem2"; break;
                case 3: Animation.Path = @"items/gem3"; break;
                case 4: Animation.Path = @"items/gem4"; break;
                default: Animation.Path = @"items/Gem1"; break;
            }

            Animation.Read();

            #endregion

            #region Reset - Put at End

            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;

            Etheral = false;
            OnMap = true;

            #endregion
        }

        /// <summary>
        /// Uses the item
        /// </summary>
        public override void UseItem()
        {

            // Flag 1 extends the red timer and 3 the blue; every other value, including 2, 4 and
            // any out-of-range type, extends the yellow, so a Flag 2 gem adds 5 to YellowKeyTimer.
            if (Flag == 1) map.RedKeyTimer += 5;
            else if (Flag == 3) map.BlueKeyTimer += 5;
            else map.YellowKeyTimer += 5; //Flag is 2 or 4

            Audio.Sound.PlayCue(@"PickupSound");

            // KillMe runs after the timer and the sound, so each gem counts exactly once.
            KillMe();

        }

        protected override void UpdateExtras(ParticleManager pMan)
        {

            //Always do last
            base.UpdateExtras(pMan);

        }

    }
}
