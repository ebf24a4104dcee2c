/*
 * Places a plant item on the map that, when run into, sets one of three key timers on the map to
 * 10 and raises a matching block state flag, both chosen by Flag, then plays the pickup cue.
 * Activated latches after the first use, so further contact does nothing until animation event 3
 * clears it. Events 2 and 4 switch a mote trail on and off, and each update emits it above the
 * plant. Flag values outside 1–3 get gemplant1 art, take the third branch in UseItem and emit no
 * trail.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PririRex;
using PririRex.Audio;
using PririRex.MapClasses;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    /// <summary>
    /// This is a game item
    /// </summary>
    class GemPlant : Item
    {
        /// <summary>
        /// Starts false, so no trail appears until the animation raises event 2.
        /// </summary>
        private bool TrailOn = false;

        public GemPlant(Map map, Vector2 Loc, int Type)
            : base(map, Loc)
        {
            Name = "GemPlant";
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            AutoUse = true;
            MapItem = true;
            ReUseable = true;
            InfinateUse = true;
            Immovable = false;
            UnYeilding = true;
            Exists = true;
            Floating = false;
            // Flag keeps the Type argument and picks the art, the key timer and block flag set on
            // use, and the mote trail id.
            Flag = Type;

            PhasedAnimation = true;
            InactiveFrame = 1;

            ActiveFrame = 17;
            PhaseFrame = 2;

            Charges = 0;
            Breakable = false;
            BreakPoints = 100;

            TimerOn = false;
            Description = "It's a GemPlant";

            // For example, Type 2 loads "items/gemplant2", while 0 or 7 fall to the default and
            // load gemplant1.
            switch (Flag)
            {
                case 1: Animation.Path = "items/gemplant1";
                    break;
                case 2: Animation.Path = "items/gemplant2";
                    break;
                case 3: Animation.Path = "items/gemplant3";
                    break;
                default: Animation.Path = "items/gemplant1";
                    break;
            }
            // The path is set first so Read loads the chosen animation, which then becomes the
            // current one.
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }

        /// <summary>
        /// Activate the plant when run into
        /// </summary>
        public override void UseItem()
        {
            // This guard refreshes the timer at most once per cycle, since only AnimationEvent 3
            // re-arms it.
            if (!Activated)
            {
                if (Flag == 1)
                {
                    map.RedKeyTimer = 10f;
                    map.BlockStateFlags[12] = true;
                }
                else if (Flag == 2)
                {
                    map.BlueKeyTimer = 10f;
                    map.BlockStateFlags[13] = true;
                }
                else
                {
                    // Any Flag other than 1 or 2 lands here, including values outside 1–3.
                    map.YellowKeyTimer = 10f;
                    map.BlockStateFlags[14] = true;
                }

                Activated = true;
                
                Sound.PlayCue("PickupSound");
            }
        }

        /// <summary>
        /// Turns the trail on or off and resets activation on animation events
        /// </summary>
        public override void AnimationEvent(int EventNum)
        {
            // The animation drives the whole cycle: 2 starts the trail, 4 stops it, and 3 allows
            // another use.
            if (EventNum == 2)
                TrailOn = true;
            if (EventNum == 4)
                TrailOn = false;

            if (EventNum == 3)
            {
                Activated = false;
            }
        }

        /// <summary>
        /// Any special update code for particular classes
        /// replaces the code in each classes update function
        /// Overriden in child classes for specific code per item
        /// </summary>
        protected override void UpdateExtras(ParticleManager pMan)
        {
            // The base update runs before any trail is added.
            base.UpdateExtras(pMan);

            if (TrailOn)
            {
                // The trail spawns 50 units above the plant on every update while on; a plant at
                // (300, 400) emits at (300, 350).
                if (Flag == 1)
                    pMan.AddMoteTrail(26, new Vector2(MapLocation.X, MapLocation.Y - 50));
                if (Flag == 2)
                    pMan.AddMoteTrail(27, new Vector2(MapLocation.X, MapLocation.Y - 50));
                if (Flag == 3)
                    pMan.AddMoteTrail(28, new Vector2(MapLocation.X, MapLocation.Y - 50));
            }
        }

        /// <summary>
        /// TrailOn is not cleared here, so a trail that was on stays on after a reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }
    }
}
