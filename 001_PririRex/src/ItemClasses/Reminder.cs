/*
 * Builds a floating sign that can't be moved or broken and that, when used, shows an info
 * decoration for its texture index and plays a sound once per showing. While the decoration is up,
 * further use only resets its Duration to 0.8. Once the decoration manager marks it inactive, the
 * next use creates a fresh one. Activated stays true for a short time after each use to drive the
 * phased animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.DecorationClasses;

namespace PririRex.ItemClasses
{
    class Reminder : Item
    {
        int TheInfoTexture;
        /// <summary>
        /// 100 marks that no decoration is showing; any lower value is an index into
        /// DecorManager.InfoDecorations.
        /// </summary>
        int TheDecorationIndex = 100;
        /// <summary>
        /// Counted down by Game1.FrameTime while Activated is set, then put back to 0.25 when it
        /// clears Activated.
        /// </summary>
        float DeactivationTimer = 0.25f;

        public Reminder(Map map, Vector2 Loc, int TexIndex)
            : base(map, Loc)
        {
            Name = "Reminder";

            TheInfoTexture = TexIndex;

            #region Properties

            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;

            AutoUse = true;

            MapItem = true;

            InstantUse = true;
            ReUseable = true;
            InfinateUse = true;

            Immovable = true;
            UnYeilding = true;

            Exists = true;
            Floating = true;

            StagedAnimation = false;
            PhasedAnimation = true;
            InactiveFrame = 6;
            ActiveFrame = 7;
            PhaseFrame = 7;

            Charges = 0;

            Breakable = false;
            BreakPoints = 100;

            #endregion

            #region Custom Pickup Area

            PickupModifier = new Vector2(150, 100);

            #endregion

            #region Informative Items

            Description = "It's a Reminder";

            #endregion

            #region Animation

            Animation.Path = @"items/reminder";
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

        public override void UseItem()
        {

            Activated = true;

            // Only a use while nothing is showing adds a decoration and plays the cue, so repeated
            // use never stacks decorations.
            if (TheDecorationIndex == 100)
            {
                TheDecorationIndex = Game1.DecorManager.AddInfoDecoration(new InfoDecoration(MapLocation, TheInfoTexture));
                Audio.Sound.PlayCue("Info");
            }
            else
            {
                Game1.DecorManager.InfoDecorations[TheDecorationIndex].Duration = 0.8f;
            }

        }

        public override void AnimationEvent(int EventNum)
        {
            if (EventNum == 1)
            {

            }
        }

        protected override void UpdateExtras(Particles.ParticleManager pMan)
        {
            if (Activated)
            {

                DeactivationTimer -= Game1.FrameTime;

                if (DeactivationTimer <= 0)
                {
                    Activated = false;
                    DeactivationTimer = 0.25f;
                }

            }

            // Going back to 100 once the decoration is inactive lets the next use add a new one
            // instead of refreshing an old index.
            if (TheDecorationIndex < 100)
            {
                if (!Game1.DecorManager.InfoDecorations[TheDecorationIndex].Active)
                    TheDecorationIndex = 100;
            }

        }

    }
}
