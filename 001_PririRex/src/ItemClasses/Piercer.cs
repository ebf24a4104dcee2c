/*
 * An item fixed overhead that is armed when player one moves under it, then falls and is removed
 * on landing. UpdateExtras sets Activated from player one's position and emits the mote trail
 * chosen by the latest animation event. It clears that choice at the end of every update, so a
 * trail appears only while an event keeps setting it. AnimationEvent picks trails 1 to 3 and, on
 * event 2, frees the item to move. The first update on the ground plays a thud, spawns trail 23
 * and kills the item; BreakPoints at zero or below also kill it.
 */
namespace PririRex.ItemClasses
{
    /// <summary>
    /// A Piercer that drops from above when a player passes beneath it
    /// </summary>
    class Piercer : Item
    {
        Microsoft.Xna.Framework.Vector2 Player1Location;
        Microsoft.Xna.Framework.Vector2 Player2Location;

        /// <summary>
        /// Makes the landing effects run once even if the grounded state persists across updates.
        /// </summary>
        bool Thud = false;

        int trailNumber = 0;
        #region Constructor
        public Piercer(PririRex.MapClasses.Map map, Microsoft.Xna.Framework.Vector2 Loc)
            : base(map,Loc)
        {
            Name = "Piercer";
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            MapItem = true;
            AutoUse = true;
            InstantUse = true;
            ReUseable = false;
            InfinateUse = false;
            Immovable = true;
            UnYeilding = false;
            Exists = true;
            PhasedAnimation = true;
            InactiveFrame = 8;
            ActiveFrame = 16;
            PhaseFrame = 9;
            Floating = false;
            Charges = 0;
            Breakable = true;
            BreakPoints = 50;
            Description = "A Piercer, like in D&D";
            Animation.Path = "items/piercer";
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Microsoft.Xna.Framework.Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }
        #endregion

        #region Animation Event
        /// <summary>
        /// Respond to various animation events as they execute
        /// </summary>
        /// <param name="EventNum">The event number, corresponds to a switch statement</param>
        public override void AnimationEvent(int EventNum)
        {
            if (EventNum == 1)
            {
                trailNumber = 1;
            }
            if (EventNum == 2)
            {
                // Clearing Immovable lets the item move, and zeroing the horizontal trajectory
                // keeps the fall straight down.
                Immovable = false;
                trailNumber = 2;
                Trajectory.X = 0;
            }
            if (EventNum == 3)
            {
                // Trail 3 is chosen only while the item is still airborne.
                if(State == ItemState.Air)
                    trailNumber = 3;
            }
        }
        #endregion

        #region Update Extras
        /// <summary>
        /// Any Extra Processing That Needs doing
        /// </summary>
        protected override void UpdateExtras(PririRex.Particles.ParticleManager pMan)
        {
            Player1Location = Game1.Characters[0].Location;
            if(Game1.players>1)
                Player2Location = Game1.Characters[1].Location;

            // A trajectory of exactly 0 falls into the else branch, so a standing player is tested
            // on the left side.
            if (Game1.Characters[0].Trajectory.X > 0)
            {

                // Moving right, player one must be within 128 pixels to the right of the item and
                // between 0 and 400 pixels below it, all bounds exclusive; e.g. an item at (1000,
                // 200) triggers for a player at (1064, 500).
                if (Player1Location.X < MapLocation.X + 128 && Player1Location.X > MapLocation.X)
                {
                    if (Player1Location.Y > MapLocation.Y && Player1Location.Y < MapLocation.Y + 400)
                    {
                        Activated = true;
                    }
                }
            }
            else
            {

                if (Player1Location.X > MapLocation.X - 128 && Player1Location.X < MapLocation.X)
                {
                    if (Player1Location.Y > MapLocation.Y && Player1Location.Y < MapLocation.Y + 400)
                    {
                        Activated = true;
                    }
                }
            }
            // Each trail starts 70 pixels above the item's map location.
            switch (trailNumber)
            {
                case 1:
                    pMan.AddMoteTrail(20, new Microsoft.Xna.Framework.Vector2(MapLocation.X, MapLocation.Y - 70));
                    break;
                case 2:
                    pMan.AddMoteTrail(21, new Microsoft.Xna.Framework.Vector2(MapLocation.X, MapLocation.Y - 70));
                    break;
                case 3:
                    pMan.AddMoteTrail(22, new Microsoft.Xna.Framework.Vector2(MapLocation.X, MapLocation.Y - 70));
                    break;
            }
            if (BreakPoints <= 0)
                KillMe();
            if (State == ItemState.Grounded && Thud == false)
            {
                Thud = true;
                PririRex.Audio.Sound.PlayCue("PiercerThud");
                pMan.AddMoteTrail(23, MapLocation);
                KillMe();
            }
            trailNumber = 0;
            base.UpdateExtras(pMan);
        }
        #endregion
    }
}
