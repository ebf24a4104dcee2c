/*
 * A floating, immovable block that crumbles away. Animation events 2 and 4 play a crumble sound
 * and switch it from staged to phased animation and activated. Event 3 marks its entry in the
 * map's BlockStateFlags, adds 5000 times the map's score multiplier to the score and removes it.
 * UpdateExtras makes the same switch and sets the flag whenever the frame is past 6, and removes
 * the block at frame 12 or later.
 */
namespace PririRex.ItemClasses
{
    /// <summary>
    /// A smashable block
    /// </summary>
    class SmashBlock : Item
    {
        #region Constructor
        public SmashBlock(PririRex.MapClasses.Map map, Microsoft.Xna.Framework.Vector2 Loc,int flag)
            : base(map,Loc)
        {
            Name = "SmashBlock";
            // Flag is used as an index into Game1.map.BlockStateFlags, so it must lie within that
            // array.
            Flag = flag;
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            AutoUse = false;
            MapItem = true;
            InstantUse = true;
            ReUseable = true;
            InfinateUse = false;
            Immovable = true;
            UnYeilding = true;
            Exists = true;
            Floating = true;
            StagedAnimation = true;
            PhasedAnimation = false;
            InactiveFrame = 1;
            ActiveFrame = 12;
            Charges = 0;
            Breakable = false;
            BreakPoints = 100;
            Description = "Smashable Block 128x128";
            PickupModifier = new Microsoft.Xna.Framework.Vector2(150, 100);
            Animation.Path = "items/breakblock";
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Microsoft.Xna.Framework.Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }
        #endregion


        #region Use Item
        /// <summary>
        /// All The Stuff That Needs Doing When Used
        /// </summary>
        public override void UseItem()
        {
          
        }
        #endregion

        #region Animation Event
        /// <summary>
        /// Respond to various animation events as they execute
        /// </summary>
        /// <param name="EventNum">The event number, corresponds to a switch statement</param>
        public override void AnimationEvent(int EventNum)
        {

              
            if (EventNum == 2 || EventNum == 4)
            {
                PririRex.Audio.Sound.PlayCue("BlockCrumble");
                StagedAnimation = false;
                PhasedAnimation = true;
                Activated = true;
            }
            if (EventNum == 3)
            {
                // Only this path adds score; e.g. a multiplier of 2 adds 10000.
                Game1.map.BlockStateFlags[Flag] = true;
                Game1.Score += 5000 * map.ScoreMultiplier;
                KillMe();

            }

        }
        #endregion

        #region Update Extras
        /// <summary>
        /// Any Extra Processing That Needs doing
        /// </summary>
        protected override void UpdateExtras(PririRex.Particles.ParticleManager pMan)
        {
            // This check repeats on every update past frame 6, setting the same values again each
            // time.
            if (AnimFrame > 6)
            {
                Game1.map.BlockStateFlags[Flag] = true;
                StagedAnimation = false;
                PhasedAnimation = true;
                Activated = true;
            }
            // 12 is the ActiveFrame set in the constructor.
            if (AnimFrame >= 12)
                KillMe();
            base.UpdateExtras(pMan);
        }
        #endregion
    }
}
