/*
 * A breakable plant that, once used, holds the first character in place and drains its health.
 * UseItem sets Activated and Caught. UpdateExtras then pins Characters[0] to the plant on every
 * update and swaps once to a break animation when BreakPoints drop below 20. It also deals timed
 * damage while the normal animation is still showing. AnimationEvent plays the closing cue on
 * event 1, and on event 5 after activation it releases the character and removes the plant.
 */
using Microsoft.Xna.Framework;

using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.Particles;
using PririRex.Audio;

namespace PririRex.ItemClasses
{
    class TrapPlant : Item
    {
        bool Caught = false;
        float DamageTimer = .25f;
        private bool TransitionDone = false;

        #region Constructors

        public TrapPlant(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "TrapPlant";
            // BreakAnimation is created and read here because UpdateExtras swaps to it once the
            // plant is nearly broken.
            BreakAnimation = new ItemAnimation();

            //Set item type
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
            MonsterActivated = false;
            Floating = false;

            StagedAnimation = false;
            PhasedAnimation = true;

            InactiveFrame = 1;
            ActiveFrame = 5;
            PhaseFrame = 2;

            Charges = 0;
            Breakable = true;
            BreakPoints = 100;

            Description = "It's a plant that traps you";


            //Load animation
            Animation.Path = "items/trapplant";
            Animation.Read();
            BreakAnimation.Path = "items/trapplantdie";
            BreakAnimation.Read();



            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;

            State = ItemState.Air;
            Etheral = false;
            OnMap = true;

        }
        #endregion

        
        public override void UseItem()
        {
            Activated = true;
            Caught = true;
        }


        #region Methods
        public override void AnimationEvent(int EventNum)
        {
            if (EventNum == 1)
            {
                Sound.PlayCue("VenusShut");
            }

            if (EventNum == 5 && Activated == true)
            {
                Caught = false;
                LateDraw = false;
                KillMe();
            }
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            if (Caught == true)
            {
                // Zeroing trajectory and copying the plant location on every update keeps the
                // character from moving for as long as Caught stays true.
                Game1.Characters[0].Trajectory = Vector2.Zero;
                Game1.Characters[0].Location = MapLocation;
            }

            // TransitionDone limits the swap and its mote trail to one occurrence; from 100
            // starting points, more than 80 must be lost first.
            if (this.BreakPoints < 20 && TransitionDone == false)
            {
                TheCurrentAnimation = BreakAnimation;
                InactiveFrame = 0;
                ActiveFrame = 9;
                PhaseFrame = 0;
                TransitionDone = true;

                pMan.AddMoteTrail((int)MoteClasses.MoteTrailType.Green, new Vector2(MapLocation.X, MapLocation.Y - 32));
            }

            // The comparison with Animation stops the damage once the break animation has replaced
            // it.
            if (Activated == true && TheCurrentAnimation == Animation)
            {
                LateDraw = true;
                DamageTimer -= Game1.FrameTime;
                if (DamageTimer <= 0)
                {
                    // Damage applies only above 20 HP, so health ends no lower than 15: 27 drops
                    // to 21, then to 15, and then stays there.
                    if (Game1.Characters[0].HP > 20)
                        Game1.Characters[0].HP -= 6;

                    // The first hit comes after .25 and later hits every .15.
                    DamageTimer = .15f;
                }
            }

            
            base.UpdateExtras(pMan);
        }
        #endregion
    }
}
