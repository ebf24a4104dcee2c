/*
 * Base class for game items that sit on the map or in a player's inventory. Update advances an
 * animation timer by 30 ticks per unit of Game1.FrameTime. Each time the timer passes the current
 * frame's Duration, Update fires that frame's particle emitters, checks pickup or use while on the
 * map, raises the frame's animation event once, and steps AnimFrame by the staged, phased, break
 * and active rules. On the map it then moves the item with friction, gravity, ledge landing and
 * tile collision, and calls the UpdateExtras hook. Subclasses override that hook along with
 * UseItem, AnimationEvent and KillMe. Pickup, Drop and the cache methods move the item between
 * Game1.iManager's map list, inventory and item cache, and LoadTextures must fill ItemSheet before
 * Draw runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PririRex.MapClasses;
using PririRex.Particles;
using PririRex.CharClasses;
using PririRex.Audio;

namespace PririRex.ItemClasses
{
    public class Item
    {
        public const byte ITEM_NONE = 0;
        /// <summary>
        /// The TYPE_ values are emitter types: a part index of 1000 + TYPE_x makes DrawParticles
        /// emit that particle.
        /// </summary>
        public const int TYPE_SMOKE = 0, TYPE_FIRE = 1, TYPE_HEAT = 2, TYPE_FOG = 3, TYPE_HIT = 4, TYPE_BOMB = 5, TYPE_BIG_HIT = 6;
        public const int TYPE_PISTOL_ACROSS_LEFT = 7, TYPE_PISTOL_ACROSS_RIGHT = 8, TYPE_PISTOL_UP = 9, TYPE_PISTOL_DOWN = 10;
        public const int TYPE_ROCKET_LEFT = 11, TYPE_ROCKET_RIGHT = 12, TYPE_ROCKET_UP = 13, TYPE_ROCKET_DOWN = 14, TYPE_ROCKET_L_R = 15, TYPE_PISTOL_L_R = 16, TYPE_THORNSHOT_L_R = 17;
        /// <summary>
        /// TYPE_HITPLAYERS is the highest value DrawParticles handles, so a part index above 1018
        /// matches no case and emits nothing.
        /// </summary>
        public const int TYPE_HITPLAYERS = 18;

        public string Name;
        public int Flag;
        /// <summary>
        /// With AutoPickUp, pickupOrActivate gives the item to a nearby player without any input;
        /// ActivePickup instead waits for a fresh B press on that player's pad.
        /// </summary>
        public bool AutoPickUp;
        public bool ActivePickup;
        public bool InventoryItem;
        public bool MapItem;
        /// <summary>
        /// InstantUse makes a pickup call KillMe and then UseItem straight away, whichever pickup
        /// path took it.
        /// </summary>
        public bool InstantUse;
        public bool ActiveUse;
        public bool ReUseable;
        public bool InfinateUse;
        /// <summary>
        /// Immovable and UnYeilding each skip trajectory, friction and gravity in Update, but the
        /// collision and ledge checks after them still run.
        /// </summary>
        public bool Immovable;
        public bool UnYeilding;
        public bool Exists;
        public int Charges;
        public bool Breakable;
        public int BreakPoints;
        /// <summary>
        /// FlipAll mirrors the whole item: Draw negates part rotations and X offsets,
        /// CheckParticles mirrors emitter positions, and the L_R emitters fire right instead of
        /// left.
        /// </summary>
        public bool FlipAll = false;
        public bool AutoUse = false;
        /// <summary>
        /// A Floating item gets no gravity, and when it hits a ceiling its upward speed is replaced
        /// by 100 downward instead of 250.
        /// </summary>
        public bool Floating = false;
        public bool Frictionless = false;
        public bool MonsterActivated = false;
        /// <summary>
        /// StagedAnimation stops Update from advancing AnimFrame, so the frame changes only when
        /// other code sets it, and an inactive frame steps back one instead of wrapping to 0.
        /// </summary>
        public bool StagedAnimation = false;
        /// <summary>
        /// PhasedAnimation splits the frames: while not Activated they loop over 0 to
        /// InactiveFrame, and once Activated they start at PhaseFrame and return to ActiveFrame
        /// whenever an inactive frame is reached.
        /// </summary>
        public bool PhasedAnimation = false;
        public bool TimerOn = false;
        public bool Recycle = false;
        /// <summary>
        /// Extra horizontal speed added to Trajectory.X in every move, grounded or airborne, and
        /// counted in the wall check's direction test.
        /// </summary>
        public float ColMove = 0f;
        public string MapName = "";
        public string Description;
        /// <summary>
        /// World position; Draw subtracts Game1.Scroll to get the screen position.
        /// </summary>
        public Vector2 MapLocation;
        public Vector2 Trajectory;
        public Vector2 InventoryLocation = Vector2.Zero;
        public ItemState State;
        /// <summary>
        /// Index of the map ledge the item stands on, or -1 when it stands on tiles or is airborne;
        /// while it stands on a ledge, Update keeps MapLocation.Y on that ledge's height.
        /// </summary>
        protected int ledgeAttach = -1;
        /// <summary>
        /// The animation being played and drawn; it starts empty and is swapped among Animation,
        /// BreakAnimation and ActiveAnimation.
        /// </summary>
        protected ItemAnimation TheCurrentAnimation;
        public ItemAnimation Animation;
        protected string Becomes = "";
        public bool Activated = false;
        protected string NeedsToActivate = "";
        /// <summary>
        /// Frame numbers for PhasedAnimation, used as described on that field.
        /// </summary>
        protected int InactiveFrame = 0;
        protected int ActiveFrame = 0;
        protected int PhaseFrame = 0;
        public bool Exempt = false;
        /// <summary>
        /// World draw scale, also applied to part offsets, pickup bounds and emitter positions;
        /// items in the inventory use InventoryScale for size and position instead.
        /// </summary>
        public float Scale = 0.5f;
        public float InventoryScale = 1f;
        /// <summary>
        /// Fraction of downward speed turned into an upward bounce on landing on a ledge faster
        /// than 100; at 0 the item always sticks. E.g. Bounce 0.5 landing at 400 leaves at -200.
        /// </summary>
        public float Bounce = 0f;
        public int MoveFactor = 1;
        public ItemAnimation BreakAnimation = null;
        public ItemAnimation ActiveAnimation = null;
        public int AnimFrame = 0;

        /// <summary>
        /// Number of the nearby player, 0 for none; pickupOrActivate uses it as a 1-based pad
        /// offset and copies it into Owner.
        /// </summary>
        public int CloseEnough = 0;

        /// <summary>
        /// 1-based player number of whoever picked the item up; Drop reads Game1.Characters[Owner -
        /// 1], and Owner 2 sends a pickup to the second inventory.
        /// </summary>
        public int Owner = 0;

        public bool OnMap = false;
        public bool InInventory = false;
        /// <summary>
        /// While Etheral is true the item can be neither picked up nor used; it starts true, Reset
        /// clears it and KillMe sets it again.
        /// </summary>
        public bool Etheral = true;
        public bool LateDraw = false;
        /// <summary>
        /// Fade-out progress: -1 means alive, KillMe sets 0, Update adds FrameTime, Draw dims by
        /// it, and at 1 the item stops existing and leaves the map.
        /// </summary>
        public float DyingFrame = -1f;
        protected Vector2 PickupModifier = Vector2.Zero;

        /// <summary>
        /// Animation timer in ticks, 30 per unit of FrameTime, compared against the current frame's
        /// Duration.
        /// </summary>
        protected float frame = 0f;
        /// <summary>
        /// Keeps an animation event from firing more than once per frame; it is cleared only when
        /// Update advances AnimFrame, so under StagedAnimation it stays set until reset through
        /// AEFlag.
        /// </summary>
        private bool AnimationEventFlag = false;
        public bool AEFlag { get { return AnimationEventFlag; } set { AnimationEventFlag = value; } }

        /// <summary>
        /// Copy of the current animation's sheet layout, refreshed by setBlockSize; Draw reads the
        /// layout straight from TheCurrentAnimation.
        /// </summary>
        public int SheetBlockSizeX = 64;
        public int SheetBlockSizeY = 64;
        public int NoOfItemsAcrossSheet = 5;
        public int NoOfItemsDownSheet = 5;

        public bool netSend = false;

        /// <summary>
        /// Positions of this item in iManager's map list, inventory and cache, used to remove it
        /// from the list it leaves; MyItemRef also tags spawned particles as -(MyItemRef + 1), so
        /// item 0 gives -1.
        /// </summary>
        public int MyItemRef = 0;
        public int MyInventoryRef = 0;
        public int MyCatcheRef = 0;

        public Map map;

        /// <summary>
        /// Pad states kept between calls so that ActivePickup triggers only on the update where B
        /// goes from released to pressed.
        /// </summary>
        private GamePadState curState = new GamePadState();
        private GamePadState prevState = new GamePadState();

        /// <summary>
        /// Leaves Exists false and both animations empty; SplodePod, for one, reads Animation from
        /// its path and assigns it to TheCurrentAnimation itself.
        /// </summary>
        public Item(Map map, Vector2 Location)
        {
            this.map = map;
            TheCurrentAnimation = new ItemAnimation();
            Animation = new ItemAnimation();
            Exists = false;
            MapLocation = Location;
        }

        public virtual void UseItem()
        {
        }

        /// <summary>
        /// Update calls this with the frame's AnimEvent number, at most once per frame, when a
        /// frame with AnimEvent above 0 ends.
        /// </summary>
        public virtual void AnimationEvent(int EventNum)
        {

        }

        /// <summary>
        /// Returns the item to a live, airborne, untouched state with the timer at zero; AnimFrame
        /// and TheCurrentAnimation are left as they are.
        /// </summary>
        public virtual void Reset ()
        {
            Etheral = false;
            Exists = true;
            Activated = false;
            DyingFrame = -1f;
            ledgeAttach = -1;
            frame = 0f;
            State = ItemState.Air;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (OnMap || InInventory)
            {
                Rectangle Dest = new Rectangle();
                ItemFrame Frame = TheCurrentAnimation.ItemFrames[AnimFrame];
                Color col = new Color(new Vector4(1f, 1f, 1f, 1f));
                // Every channel, alpha included, scales by 1 - DyingFrame, e.g. 0.25 gives (0.75,
                // 0.75, 0.75, 0.75), fading the item out under alpha blending.
                if (DyingFrame > 0f) col = new Color(new Vector4(1f-DyingFrame, 1f - DyingFrame, 1f - DyingFrame, 1f - DyingFrame));
                // Each call opens and closes its own sprite batch, so Draw must not be called
                // between another Begin and End on the same SpriteBatch.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                for (int i = 0; i < Frame.Parts.Length; i++)
                {
                    ItemPart ap = Frame.Parts[i];
                    // Indices 0 to 999 are sheet cells; 1000 and above are particle emitters
                    // handled by CheckParticles, and negative indices draw nothing.
                    if (ap.Index > -1 && ap.Index < 1000)
                    {
                        // Grid lookup: with 5 cells across and 64-pixel blocks, index 7 is column
                        // 2, row 1, so the source rectangle starts at (128, 64).
                        Dest.X = (ap.Index % TheCurrentAnimation.NoOfItemsAcrossSheet) * TheCurrentAnimation.SheetBlockSizeX;
                        Dest.Y = (ap.Index / TheCurrentAnimation.NoOfItemsAcrossSheet) * TheCurrentAnimation.SheetBlockSizeY;
                        Dest.Width = TheCurrentAnimation.SheetBlockSizeX;
                        Dest.Height = TheCurrentAnimation.SheetBlockSizeY;
                        float rot = ap.Rotation;
                        // On the map, part offsets scale with the item and are placed on screen by
                        // subtracting Game1.Scroll; in the inventory they are offset from
                        // InventoryLocation with no scroll.
                        Vector2 pos = ap.Location * Scale + MapLocation - Game1.Scroll;
                        if (InInventory) pos = ap.Location * InventoryScale + InventoryLocation;
                        Vector2 scale = ap.Scaling * Scale;
                        if (InInventory) scale = ap.Scaling * InventoryScale;
                        Texture2D tex = ItemSheet[TheCurrentAnimation.ItemSheetIndex];
                        if (FlipAll)
                        {
                            rot = -rot;
                            // Subtracting twice the scaled X offset mirrors the part about the
                            // item's origin, turning +x into -x.
                            pos.X = pos.X - ap.Location.X * Scale * 2f;
                        }
                        bool flip = false;
                        // flip is set when FlipAll is on and the part's Flip is 0, or FlipAll is
                        // off and Flip is 1.
                        if (FlipAll && ap.Flip == 0 || !FlipAll && ap.Flip == 1) flip = true;
                        if (tex != null)
                        {
                            // Parts rotate and scale about their cell's centre; a part with flip
                            // set gets SpriteEffects.None and any other part FlipHorizontally.
                            spriteBatch.Draw(tex, pos, Dest, col, rot, new Vector2(Dest.Width / 2f, Dest.Height / 2f), scale, flip ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 1f);
                        }
                    }
                }
                spriteBatch.End();

            }
        }

        public void Update (GameTime gameTime, ParticleManager pMan)
        {
            // Both animation and movement step by Game1.FrameTime; gameTime is not read.
            float time = Game1.FrameTime;
            ItemFrame Frame = TheCurrentAnimation.ItemFrames[AnimFrame];
            // E.g. a frame with Duration 3 ends after 0.1 units of FrameTime.
            frame += time * 30f;

            if (DyingFrame > -1f)
            {
                DyingFrame += time;
            }
            // Checked separately, so a DyingFrame that reaches 1 takes the item off the map in the
            // same update.
            if (DyingFrame >= 1f)
            {
                Exists = false;
                OnMap = false;
            }

            // Frame-end work runs at most once per update; after a long step the leftover stays in
            // frame, so the next frame ends sooner.
            if (frame > Frame.Duration)
            {
                CheckParticles(pMan);
                // Pickup and use are tested only at frame ends, not on every update.
                if (OnMap) pickupOrActivate();
                if (Frame.AnimEvent > 0)
                {
                    if (!AnimationEventFlag)
                    {
                        AnimationEvent(Frame.AnimEvent);
                        AnimationEventFlag = true;
                    }
                }
                frame -= Frame.Duration;
                if (!StagedAnimation)
                {
                    AnimFrame++;
                    AnimationEventFlag = false;
                }
                
                // With SplodePod's values (InactiveFrame 9, PhaseFrame 10, ActiveFrame 13), an
                // idle pod loops frames 0 to 9; once activated it jumps to 10, plays on, and
                // restarts at 13 on reaching an inactive frame.
                if (PhasedAnimation && !Activated)
                {
                    if (AnimFrame > InactiveFrame) AnimFrame = 0;
                }
                if (PhasedAnimation && Activated)
                {
                    if (AnimFrame < PhaseFrame) AnimFrame = PhaseFrame;
                    if (!TheCurrentAnimation.ItemFrames[AnimFrame].Active) AnimFrame = ActiveFrame;
                }
                // A break animation freezes by stepping back from its first inactive frame to the
                // last active one.
                if (TheCurrentAnimation == BreakAnimation && !TheCurrentAnimation.ItemFrames[AnimFrame].Active)
                {
                    AnimFrame--;
                }
                // An active animation plays once; Update then returns to Animation from frame 0
                // and copies that sheet layout.
                if (TheCurrentAnimation == ActiveAnimation && !TheCurrentAnimation.ItemFrames[AnimFrame].Active)
                {
                    TheCurrentAnimation = Animation;
                    setBlockSize();
                    AnimFrame = 0;
                }
                
                // Normal animations wrap to 0 at an inactive frame or past the end, while staged
                // ones step back one and hold.
                if (!StagedAnimation)
                {
                    if (!TheCurrentAnimation.ItemFrames[AnimFrame].Active) AnimFrame = 0;
                    if (AnimFrame >= TheCurrentAnimation.ItemFrames.Length) AnimFrame = 0;
                }
                else
                {
                    if (!TheCurrentAnimation.ItemFrames[AnimFrame].Active) AnimFrame--;
                    if (AnimFrame >= TheCurrentAnimation.ItemFrames.Length) AnimFrame--;

                }
            }

            if (OnMap)
            {
                // Position at the start of this update; wall hits restore X to it and ledge checks
                // compare old and new heights against it.
                Vector2 pLoc = new Vector2(MapLocation.X, MapLocation.Y);
                if (!Immovable)
                {
                    if (!UnYeilding)
                    {
                        if (State == ItemState.Grounded)
                        {
                            Trajectory.Y = 0f;
                            // Friction pulls the X speed toward zero and clamps it there so it
                            // never reverses, e.g. 10 minus a friction step of 15 ends at 0.
                            if (!Frictionless)
                            {
                                if (Trajectory.X > 0f)
                                {
                                    Trajectory.X -= Game1.Friction * time;
                                    if (Trajectory.X < 0f) Trajectory.X = 0f;
                                }
                                if (Trajectory.X < 0f)
                                {
                                    Trajectory.X += Game1.Friction * time;
                                    if (Trajectory.X > 0f) Trajectory.X = 0f;
                                }
                            }
                        }
                        MapLocation.X += Trajectory.X * time;
                        MapLocation.X += ColMove * time;
                        if (State == ItemState.Air)
                        {
                            if (Trajectory.Y < 0f)
                            {
                                // Ceiling probe 64 above; on contact the upward speed becomes a
                                // downward one.
                                if (map.CheckCol(new Vector2(MapLocation.X, MapLocation.Y - 64f)))
                                {
                                    if (Floating) Trajectory.Y = 100f; else Trajectory.Y = 250f;
                                }
                            }
                            MapLocation.Y += Trajectory.Y * time;
                            // Gravity is added after the move, so it affects the next update's
                            // fall.
                            if (!Floating) Trajectory.Y += time * Game1.Gravity;
                        }
                    }
                }
                if (State == ItemState.Air)
                {
                    CheckXCol(map, pLoc);
                    // Ledges catch only a falling item.
                    if (Trajectory.Y > 0f)
                    {
                        for (int i = 0; i < map.NumberOfLedges; i++)
                        {
                            if (map.Ledges[i].totalNodes > 1)
                            {
                                // Both the old and new X must lie on a ledge section; an item
                                // passing a ledge's end during this update is not caught by that
                                // ledge.
                                int sec1 = map.GetLedgeSec(i, pLoc.X);
                                int sec2 = map.GetLedgeSec(i, MapLocation.X);
                                if (sec2 > -1 && sec1 > -1)
                                {
                                    float LedgeY1 = map.GetLedgeYLoc(i, sec1, pLoc.X);
                                    float LedgeY2 = map.GetLedgeYLoc(i, sec2, MapLocation.X);
                                    // The item crossed the ledge line this update: at or above it
                                    // at the old X, at or below it at the new X.
                                    if (pLoc.Y <= LedgeY1 && MapLocation.Y >= LedgeY2)//move from above            
                                    {
                                        if (Trajectory.Y > 0f)
                                        {
                                            MapLocation.Y = LedgeY2;
                                            if (Bounce > 0f && Trajectory.Y > 100)
                                            {
                                                Trajectory.Y = -(Trajectory.Y * Bounce);
                                            }
                                            else
                                            {
                                                ledgeAttach = i;
                                                State = ItemState.Grounded;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A ledge with flags 1 also catches an item that is at or
                                        // below it without having crossed from above.
                                        if (map.Ledges[i].flags == 1 && MapLocation.Y >= LedgeY2)
                                        {
                                            MapLocation.Y = LedgeY2;
                                            ledgeAttach = i;
                                            State = ItemState.Grounded;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (State == ItemState.Air)
                    {
                        if (Trajectory.Y > 0f)
                        {
                            // Tile floor probe 15 below; the item snaps to the top of the 64-pixel
                            // row that holds the probe point, e.g. Y 120 probes 135 and lands at
                            // 128.
                            if (map.CheckCol(new Vector2(MapLocation.X, MapLocation.Y + 15f)))
                            {
                                MapLocation.Y = (int)((MapLocation.Y + 15f) / 64f) * 64;
                                State = ItemState.Grounded;
                            }
                        }
                    }
                }
                else if (State == ItemState.Grounded)
                {
                    // On a ledge the item follows the ledge's height, and starts falling from rest
                    // once its X runs past the ledge's ends.
                    if (ledgeAttach > -1)
                    {
                        if (map.GetLedgeSec(ledgeAttach, MapLocation.X) == -1)
                        {
                            State = ItemState.Air;
                            Trajectory.Y = 0f;
                        }
                        else
                        {
                            MapLocation.Y = map.GetLedgeYLoc(ledgeAttach, map.GetLedgeSec(ledgeAttach, MapLocation.X), MapLocation.X);
                        }
                    }
                    else
                    {
                        // On tiles the item falls from rest once no solid tile lies 15 below it.
                        if (!map.CheckCol(new Vector2(MapLocation.X, MapLocation.Y + 15f)))
                        {
                            State = ItemState.Air;
                            Trajectory.Y = 0f;
                        }
                    }
                    CheckXCol(map, pLoc);
                }
            }
            // UpdateExtras runs on every update, on or off the map.
            UpdateExtras (pMan);
        }

        protected virtual void UpdateExtras(ParticleManager pMan)
        {
        }

        public virtual void ScriptActivate(int Parameter)
        {
        }

        /// <summary>
        /// Probes 25 to the side of the movement direction and 15 above MapLocation; a hit puts X
        /// back to its start-of-update value but keeps Trajectory.X.
        /// </summary>
        private void CheckXCol(Map map, Vector2 pLoc)
        {
            if (Trajectory.X + ColMove > 0f) if (map.CheckCol(new Vector2(MapLocation.X + 25f, MapLocation.Y - 15f))) MapLocation.X = pLoc.X;
            if (Trajectory.X + ColMove < 0f) if (map.CheckCol(new Vector2(MapLocation.X - 25f, MapLocation.Y - 15f))) MapLocation.X = pLoc.X;
        }
        /// <summary>
        /// Sixteen shared sheets loaded as gfx/Items1 to gfx/Items16; each animation's
        /// ItemSheetIndex picks one.
        /// </summary>
        public static Texture2D[] ItemSheet = new Texture2D[16];
        internal static void LoadTextures(ContentManager content)
        {
            for (int i = 0; i < ItemSheet.Length; i++) ItemSheet[i] = content.Load<Texture2D>("gfx/Items" + (i + 1).ToString());
        }

        /// <summary>
        /// Open box around MapLocation: ±(50 + PickupModifier.X)·Scale across, (190 +
        /// PickupModifier.Y)·Scale above, (10 + PickupModifier.Y / 10)·Scale below. With Scale 0.5
        /// and no modifier: ±25 across, 95 above, 5 below.
        /// </summary>
        public bool InPickupBounds(Vector2 PickUpLoc)
        {
            if (PickUpLoc.X > MapLocation.X - (50f + PickupModifier.X) * Scale && PickUpLoc.X < MapLocation.X + (50f + PickupModifier.X) * Scale && PickUpLoc.Y > MapLocation.Y - (190f + PickupModifier.Y) * Scale && PickUpLoc.Y < MapLocation.Y + (10f + PickupModifier.Y / 10f) * Scale) return true; else return false;
        }

        /// <summary>
        /// Reads the frame at AnimFrame from the base Animation, not TheCurrentAnimation, and for
        /// each part indexed 1000 or more emits type Index - 1000, so part 1005 emits TYPE_BOMB.
        /// </summary>
        private void CheckParticles(ParticleManager pMan)
        {
            ItemFrame Frame = Animation.ItemFrames[AnimFrame];
            bool flip = false;
            for (int i = 0; i < Frame.Parts.Length; i++)
            {
                ItemPart AnimPart = Frame.Parts[i];
                if (AnimPart.Index >= 1000)
                {
                    // Each part is flipped on its own.
                    flip = FlipAll && AnimPart.Flip == 0 || !FlipAll && AnimPart.Flip == 1;
                    Vector2 loc = AnimPart.Location * Scale + MapLocation;
                    // A flipped part's X offset is negated; emitter positions are in world space,
                    // with no scroll subtracted.
                    if (flip) loc = new Vector2(-AnimPart.Location.X, AnimPart.Location.Y) * Scale + MapLocation;
                    DrawParticles(AnimPart.Index - 1000, loc, pMan);
                }
            }
        }

        /// <summary>
        /// Pooled kinds reuse a particle through getRecycledParticle when recycleTotal for that
        /// kind is above zero and otherwise allocate one; bullets and rockets are always newly
        /// made. Every owner argument is -(MyItemRef + 1).
        /// </summary>
        private void DrawParticles (int type, Vector2 loc, ParticleManager pMan)
        {
            switch (type)
            {
                case TYPE_SMOKE:
                    if (pMan.recycleTotal[Particle.PARTICLE_SMOKE] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_SMOKE, 512).Reset(loc, Rand.GetRandomVector2(-50f, 50f, -150f, -100f), 1f, 0.8f, 0.6f, 1f, Rand.GetRandomFloat(0.25f, 0.5f), Rand.GetRandomInt(0, 4));
                    } else {
                        pMan.AddParticle(new Smoke(loc, Rand.GetRandomVector2(-50f, 50f, -150f, -100f), 1f, 0.8f, 0.6f, 1f, Rand.GetRandomFloat(0.25f, 0.5f), Rand.GetRandomInt(0, 4)), true);
                    } 
                    break;
                case TYPE_FIRE:
                    if (pMan.recycleTotal[Particle.PARTICLE_FIRE] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_FIRE, 512).Reset(loc, Rand.GetRandomVector2(-30f, 30f, -125f, -100f), Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4));
                    } else {
                        pMan.AddParticle(new Fire(loc, Rand.GetRandomVector2(-30f, 30f, -125f, -100f), Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4)), true);
                    }
                    break;
                case TYPE_HEAT:
                    if (pMan.recycleTotal[Particle.PARTICLE_HEAT] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_HEAT, 512).Reset(loc, Rand.GetRandomVector2(-50f, 50f, -200f, -150f), Rand.GetRandomFloat(1f, 2f));
                    } else {
                        pMan.AddParticle(new Heat(loc, Rand.GetRandomVector2(-50f, 50f, -200f, -150f), Rand.GetRandomFloat(1f, 2f)));
                    }
                    break;
                case TYPE_FOG:
                    if (pMan.recycleTotal[Particle.PARTICLE_FOG] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_FOG, 320).Reset(loc);
                    } else {
                        pMan.AddParticle(new Fog(loc));
                    }
                    break;
                case TYPE_HIT:
                    if (pMan.recycleTotal[Particle.PARTICLE_HIT] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_HIT, 512).Reset(loc, this.Trajectory, -(this.MyItemRef+1) , 10);
                    } else {
                        pMan.AddParticle(new Hit(loc, this.Trajectory, -(this.MyItemRef + 1), 10));
                    }
                    break;
                case TYPE_BOMB:
                    if (pMan.recycleTotal[Particle.PARTICLE_BOMB] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_BOMB, 512).Reset(loc, new Vector2 (0f, 0f), -(this.MyItemRef + 1));
                    } else {
                        pMan.AddParticle(new Bomb(loc, new Vector2(0f, 0f), -(this.MyItemRef + 1)));
                    }
                    break;
                // Same as TYPE_HIT but with 22 instead of 10 as the last argument; both carry the
                // item's Trajectory.
                case TYPE_BIG_HIT:
                    if (pMan.recycleTotal[Particle.PARTICLE_HIT] > 0) {
                        pMan.getRecycledParticle(Particle.PARTICLE_HIT, 512).Reset(loc, this.Trajectory, -(this.MyItemRef + 1), 22);
                    } else {
                        pMan.AddParticle(new Hit(loc, this.Trajectory, -(this.MyItemRef + 1), 22));
                    }
                    break;
                // Bullets fly at 2000, rockets at 1000 and thorn shots at 800, each along one
                // axis.
                case TYPE_PISTOL_ACROSS_LEFT:
                    pMan.MakeBullet(loc, new Vector2(-2000f, 0f), CharDir.Left, -(this.MyItemRef + 1));
                    Sound.PlayCue("revol");
                    break;
                case TYPE_PISTOL_ACROSS_RIGHT:
                    pMan.MakeBullet(loc, new Vector2(2000f, 0f), CharDir.Right, -(this.MyItemRef + 1));
                    Sound.PlayCue("revol");
                    break;
                case TYPE_PISTOL_UP:
                    pMan.MakeBullet(loc, new Vector2(0f, -2000f), CharDir.Left, -(this.MyItemRef + 1));
                    Sound.PlayCue("revol");
                    break;
                case TYPE_PISTOL_DOWN:
                    pMan.MakeBullet(loc, new Vector2(0f, 2000f), CharDir.Left, -(this.MyItemRef + 1));
                    Sound.PlayCue("revol");
                    break;
                case TYPE_ROCKET_LEFT:
                    pMan.AddParticle(new Rocket(loc, new Vector2(-1000f, 0f), -(this.MyItemRef + 1)));
                    Sound.PlayCue("Rocket");
                    break;
                case TYPE_ROCKET_RIGHT:
                    pMan.AddParticle(new Rocket(loc, new Vector2(1000f, 0f), -(this.MyItemRef + 1)));
                    Sound.PlayCue("Rocket");
                    break;
                case TYPE_ROCKET_UP:
                    pMan.AddParticle(new Rocket(loc, new Vector2(0f, -1000f), -(this.MyItemRef + 1)));
                    Sound.PlayCue("Rocket");
                    break;
                case TYPE_ROCKET_DOWN:
                    pMan.AddParticle(new Rocket(loc, new Vector2(0f, 1000f), -(this.MyItemRef + 1)));
                    Sound.PlayCue("Rocket");
                    break;
                // The L_R types fire left unless FlipAll is set.
                case TYPE_ROCKET_L_R:
                    if (!this.FlipAll) pMan.AddParticle(new Rocket(loc, new Vector2(-1000f, 0f), -(this.MyItemRef + 1)));
                    else pMan.AddParticle(new Rocket(loc, new Vector2(1000f, 0f), -(this.MyItemRef + 1)));
                    Sound.PlayCue("Rocket");
                    break;
                case TYPE_PISTOL_L_R:
                    if (!this.FlipAll) pMan.MakeBullet(loc, new Vector2(-2000f, 0f), CharDir.Right, -(this.MyItemRef + 1));
                    else pMan.MakeBullet(loc, new Vector2(2000f, 0f), CharDir.Right, -(this.MyItemRef + 1));
                    Sound.PlayCue("revol");
                    break;
                case TYPE_THORNSHOT_L_R:
                    if (!this.FlipAll) {
                        if (pMan.recycleTotal[Particle.PARTICLE_THORN_SHOT] > 0)
                        {
                            pMan.getRecycledParticle(Particle.PARTICLE_THORN_SHOT, 512).Reset(loc, new Vector2(-800f, 0f), -(this.MyItemRef + 1));
                        }
                        else
                        {
                            pMan.AddParticle(new ThornShot(loc, new Vector2(-800f, 0f), -(this.MyItemRef + 1)));
                        }
                    }
                    else {
                        if (pMan.recycleTotal[Particle.PARTICLE_THORN_SHOT] > 0) {
                            pMan.getRecycledParticle(Particle.PARTICLE_THORN_SHOT, 512).Reset(loc, new Vector2(800f, 0f), -(this.MyItemRef + 1));
                        } else {
                            pMan.AddParticle(new ThornShot(loc, new Vector2(800f, 0f), -(this.MyItemRef + 1)));
                        }
                    }
                    Sound.PlayCue("FlowerShoot");
                    break;
                case TYPE_HITPLAYERS:
                    if (pMan.recycleTotal[Particle.PARTICLE_HITPLAYERS] > 0)
                    {
                        pMan.getRecycledParticle(Particle.PARTICLE_HITPLAYERS, 512).Reset(loc, this.Trajectory, -(this.MyItemRef + 1), 10);
                    }
                    else {
                        pMan.AddParticle(new HitPlayers(loc, this.Trajectory, -(this.MyItemRef + 1), 10));
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes the item untouchable, starts the fade unless one is running, and switches once to
        /// BreakAnimation from frame 0 with staging off so it plays through; a second call restarts
        /// neither.
        /// </summary>
        public virtual void KillMe () {
            Etheral = true;
            if (!(DyingFrame > -1f)) DyingFrame = 0f;
            if (BreakAnimation != null && TheCurrentAnimation != BreakAnimation)
            {
                TheCurrentAnimation = BreakAnimation;
                AnimFrame = 0;
                StagedAnimation = false;
            }
        }

        protected void setBlockSize () {
            SheetBlockSizeX = TheCurrentAnimation.SheetBlockSizeX;
            SheetBlockSizeY = TheCurrentAnimation.SheetBlockSizeY;
            NoOfItemsAcrossSheet = TheCurrentAnimation.NoOfItemsAcrossSheet;
            NoOfItemsDownSheet = TheCurrentAnimation.NoOfItemsDownSheet;
        }

        /// <summary>
        /// The pad index is CloseEnough + PlayerPadIndex - 1, so player 1 reads PlayerPadIndex
        /// itself; curState is refreshed only for CloseEnough 1 or 2.
        /// </summary>
        public void pickupOrActivate () {
            if (CloseEnough > 0)
            {
                if (CloseEnough <= 2) curState = GamePad.GetState ((PlayerIndex) (CloseEnough + Game1.PlayerPadIndex-1));
                if (!Etheral)
                {
                    if (AutoPickUp)
                    {
                        Owner = CloseEnough;
                        Sound.PlayCue("PickupSound");
                        if (InstantUse)
                        {
                            KillMe();
                            UseItem();
                        }
                        if (InventoryItem)
                        {
                            addToInventory();
                        }
                    }

                    // AutoUse calls UseItem at every frame end while a player is near and the item
                    // is not Etheral, whether or not it is picked up.
                    if (AutoUse) {
                        //Use Item
                        UseItem();
                    }
                    if (ActivePickup) {
                        if (curState.Buttons.B == ButtonState.Pressed && prevState.Buttons.B == ButtonState.Released)
                        {
                            Owner = CloseEnough;
                            Sound.PlayCue("PickupSound");
                            if (InstantUse)
                            {
                                KillMe();
                                UseItem();
                            }
                            if (InventoryItem)
                            {
                                addToInventory();
                            }
                        }
                    }
                }
            }
            prevState = curState;
        }
        /// <summary>
        /// Does nothing when the inventory is full, leaving the item on the map; otherwise Owner 2
        /// goes to the second inventory, any other Owner to the first, and the map entry is removed
        /// by MyItemRef.
        /// </summary>
        private void addToInventory()
        {
            if (!Game1.iManager.InventoryFull())
            {
                InInventory = true;
                OnMap = false;
                if (Owner == 2)
                    Game1.iManager.AddInventory2Item(this);
                else
                    Game1.iManager.AddInventoryItem(this);
                Game1.iManager.RemoveFromItems(this.MyItemRef);
            }
        }

        /// <summary>
        /// Moves the item from the cache to the map list, removing the cache entry by MyCatcheRef.
        /// </summary>
        public void spawnCacheItem ()
        {
            InInventory = false;
            OnMap = true;
            Game1.iManager.AddItem(this);
            Game1.iManager.RemoveFromItemCache(this.MyCatcheRef);
        }

        /// <summary>
        /// Places the item 80 above its owner, airborne and off any ledge, records the current
        /// map's path, and moves it from the inventory to the map list; Owner must be at least 1.
        /// </summary>
        public void Drop () 
        {
            InInventory = false;
            OnMap = true;
            MapLocation = Game1.Characters[Owner - 1].Location;
            State = ItemState.Air;
            ledgeAttach = -1;
            MapLocation.Y -= 80f;
            MapName = map.Path;
            Game1.iManager.AddItem(this);
            Game1.iManager.RemoveFromInventory(this.MyInventoryRef);
        }

        /// <summary>
        /// Places the item 60 above the character with a random sideways and upward toss, then
        /// moves it from the cache to the map list.
        /// </summary>
        public void MonsterDrop (Character c)
        {
            InInventory = false;
            OnMap = true;
            MapLocation = c.Location;
            State = ItemState.Air;
            ledgeAttach = -1;
            MapLocation.Y -= 60f;
            Trajectory = Rand.GetRandomVector2(-100f, 100f, -50f, -150f);
            Game1.iManager.AddItem(this);
            Game1.iManager.RemoveFromItemCache(this.MyCatcheRef);
        }

    }
}
