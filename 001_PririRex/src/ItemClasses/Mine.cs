/*
 * Defines a one-shot landmine item that explodes either when it is used or when its break points
 * fall below 40. On the next UpdateExtras call after either trigger, it sets off a bomb through
 * the particle manager at its own location, adds an explosion 30 units higher, and removes itself
 * with KillMe.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PririRex.MapClasses;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    class Mine : Item
    {
        bool Explode = false;

        public Mine(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "Mine";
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
            Floating = false;

            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            // Starting at 50, the mine needs more than 10 points of damage to drop below the
            // threshold of 40 that UpdateExtras checks.
            BreakPoints = 50;

            Description = "It's a landmine";

            Animation.Path = "items/mine";
            Animation.Read();
            TheCurrentAnimation = Animation;
            PickupModifier = new Vector2(75, 50);

            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;

            OnMap = true;
        }

        public override void UseItem()
        {
            // This only raises the flag; the blast itself happens in the next UpdateExtras call.
            Activated = true;
            Explode = true;
        }

        public override void AnimationEvent(int EventNum)
        {

        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);

            if (Explode == true || BreakPoints < 40)
            {
                Explode = false;

                // Lifting the points far above 40 keeps the damage check from passing again while
                // the item is being removed.
                BreakPoints += 100;

                // The item reference is passed negated and offset by one, so reference 0 becomes
                // -1 and reference 3 becomes -4.
                pMan.DetonateBomb(MapLocation, -(MyItemRef + 1), 1f);

                pMan.MakeExplosion(new Vector2(MapLocation.X, MapLocation.Y - 30f), 1f);

                KillMe();
            }
        }
    }
}
