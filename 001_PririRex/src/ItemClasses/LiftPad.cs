/*
 * A map item that throws a character upward. Each update adds a mote trail above the pad and has
 * each character run CheckMonsterPickup against this item until CloseEnough turns positive.
 * UseItem then treats CloseEnough as a one-based character number, subtracts 400 from that
 * character's vertical trajectory, launches it and plays a whoosh cue.
 */
namespace PririRex.ItemClasses
{
    /// <summary>
    /// A pad that launches characters upwards
    /// </summary>
    class LiftPad : Item
    {
        #region Constructor
        public LiftPad(PririRex.MapClasses.Map map, Microsoft.Xna.Framework.Vector2 Loc)
            : base(map,Loc)
        {
            Name = "LiftPad";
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
            MonsterActivated = true;
            Floating = false;
            StagedAnimation = false;
            Charges = 0;
            Breakable = false;
            BreakPoints = 250;
            Description = "It's a Lift Pad";
            Animation.Path = "items/liftpad";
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
            
            // CloseEnough must be at least 1 here: 1 selects character 0 and 2 selects character
            // 1. In screen coordinates a smaller Y is higher, so subtracting 400 pushes the
            // character upward.
            Game1.character[CloseEnough-1].Trajectory.Y -= 400;
            Game1.character[CloseEnough-1].Launch();
            PririRex.Audio.Sound.PlayCue("Whoosh");
        }
        #endregion

        #region Update Extras
        /// <summary>
        /// Any Extra Processing That Needs doing
        /// </summary>
        protected override void UpdateExtras(PririRex.Particles.ParticleManager pMan)
        {
            base.UpdateExtras(pMan);
            // Trail 2 is spawned 35 pixels above the pad on every update.
            pMan.AddMoteTrail(2, new Microsoft.Xna.Framework.Vector2(MapLocation.X, MapLocation.Y - 35));
            for (int i = 0; i < Game1.Characters.Length; i++)
            {
                if (Game1.Characters[i] != null)
                    Game1.Characters[i].CheckMonsterPickup(MyItemRef, i);
                // Returning as soon as CloseEnough is set leaves any later characters unchecked
                // for that update.
                if (CloseEnough > 0)
                    return;
            }

        }
        #endregion
    }
}
