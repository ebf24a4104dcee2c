/*
 * A collectible bone that is used the moment it is picked up. Its type flag chooses one of eight
 * sprite paths, and the item starts in the air and falls onto the map. Collecting it adds 5 HP to
 * the collecting character and 1000 to the score, then removes the bone. While TimerOn is set, a
 * countdown from 10 activates the bone once it drops below 7 and removes it at zero. Reset
 * restores the countdown.
 */
using System;
using Microsoft.Xna.Framework;

using PririRex.MapClasses;
using PririRex.DisplayClasses;
using PririRex.Particles;

/// <summary>
/// Extra fun items, treasure to be collected
/// </summary>
namespace PririRex.ItemClasses
{
    /// <summary>
    /// The bone type item
    /// </summary>
    class Bone : Item
    {
        #region Member Variables : Timers

        /// <summary>
        /// Decremented by Game1.FrameTime only while TimerOn is set, and put back to 10 whenever
        /// the bone is used, expires or is reset.
        /// </summary>
        private float collectionTimer = 10f;

        #endregion

        #region Member Variables : Flags

        /// <summary>
        /// Arb value to be added to game score when collected
        /// </summary>
        int GemScore = 1000;

        #endregion

        #region Construction

        /// <summary>
        /// The Constructor
        /// </summary>
        /// <param name="map"></param>
        /// <param name="Loc"></param>
        /// <param name="Type"></param>
        public Bone(Map map, Vector2 Loc, int Type) : base(map, Loc)
        {
            Name = "Bone";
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

            // Type picks the sprite below: 1 to 7 map to items/bone1 through items/bone7, while 8
            // and any other value use items/bone.
            Flag = Type;
            PhasedAnimation = true;
            InactiveFrame = 11;
            ActiveFrame = 17;
            PhaseFrame = 12;
            Charges = 0;

            Breakable = true;
            BreakPoints = 100;
            TimerOn = false;

            // Random orientation: the bone is flipped whenever GetRandomInt(0, 2) returns anything
            // other than 1.
            FlipAll = IsFlipped();
            Description = "It's a Bone";
            switch (Flag)
            {
                case 1:
                    Animation.Path = "items/bone1";
                    break;
                case 2:
                    Animation.Path = "items/bone2";
                    break;
                case 3:
                    Animation.Path = "items/bone3";
                    break;
                case 4:
                    Animation.Path = "items/bone4";
                    break;
                case 5:
                    Animation.Path = "items/bone5";
                    break;
                case 6:
                    Animation.Path = "items/bone6";
                    break;
                case 7:
                    Animation.Path = "items/bone7";
                    break;
                case 8:
                    Animation.Path = "items/bone";
                    break;
                default: 
                    Animation.Path = "items/bone";
                    break;
            }
            // Read runs after the switch, so it loads the path chosen for this type.
            Animation.Read(); 
            
            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;

            Etheral = false;
            OnMap = true;

        }

        #endregion

        #region Item Events

        public override void UseItem()
        {
            // CloseEnough is used as a 1-based index into Game1.character, so a value of 1 credits
            // the first character; it must be at least 1 here.
            Game1.character[CloseEnough - 1].HP += 5;
            Game1.Score += GemScore;
            KillMe();

            // Stopping and refilling the timer keeps UpdateExtras from expiring the bone a second
            // time after it has been used.
            TimerOn = false;
            collectionTimer = 10f;
        }

        /// <summary>
        /// Once the animation event fires while the item is grounded
        /// the item becomes active and waits to be collected
        /// </summary>
        /// <param name="EventNum"></param>
        public override void AnimationEvent(int EventNum)
        {
            // Event 1 only activates the bone once it is grounded; while it is still in the air
            // the event is ignored.
            if ((EventNum == 1) && (State == ItemState.Grounded))
            {
                Activated = true;
            }

        }
        #endregion

        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);
            if (TimerOn) collectionTimer -= Game1.FrameTime;

            // The countdown starts at 10, so activation comes after 3 units of running time.
            if (collectionTimer < 7f)
                Activated = true;

            if (collectionTimer <= 0f)
            {
                // Expiry removes the bone without awarding HP or score, and resets the timer the
                // same way UseItem does.
                KillMe();
                TimerOn = false;
                collectionTimer = 10f;
            }
        }

        private bool IsFlipped()
        {
            if (Rand.GetRandomInt(0, 2) == 1) return false;
            else return true;
        }

        public override void Reset()
        {
            base.Reset();
            // Restores the full countdown after the base reset.
            collectionTimer = 10f;
        }
    }
}
