using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PririRex.ItemClasses;
using PririRex.MapClasses;
using PririRex.Particles;

namespace PririRex.CharClasses
{
    /// <summary>
    /// The player's Guff and every monster: a CharDef's animations run by their keyframe scripts,
    /// moved by the pad or an AI, with gravity and the map's collision. Location is the point
    /// between the feet.
    /// </summary>
    public class Character
    {
        // Collision box around Location: 24 px either side, 96 px up.
        const float HALF_WIDTH = 24f;
        const float HEIGHT = 96f;

        // Sheets are 256x256, cut into 64x64 cells that Part.Index counts in rows of 4.
        const int CELL = 64;
        const int CELLS_ACROSS = 4;

        // One sheet per CharacterType, in its order (Guff = 0 ... Faun = 6).
        static string[] texNames = { "guff", "gnome", "fairy", "gnomefork", "gnomespade", "spidron", "faun" };
        static Texture2D[] charTex;

        public Vector2 Location;
        public Vector2 Trajectory;
        public CharDir Face = CharDir.Right;
        public CharState State = CharState.Air;

        public CharDef ChDefinition;
        public AI.AI Ai;
        public Map map;
        public ParticleManager PManager;

        public int Id;
        public int Team;
        public string Name = "";

        public string AnimName = "";
        public int AnimFrame;
        public int[] GotoGoal = new int[7];
        public bool weaponFlag;
        public PressedKeys PressedKey = PressedKeys.None;

        public bool keyLeft, keyRight, keyUp, keyDown;
        public bool keyJump, keyAttack, keySecondary, keyFind, keyGlide;
        public bool keySummon, keyDefend;

        public float Speed;
        public float RunSpeed;
        public float MyNormalRunSpeed;
        public bool floating;
        public bool Flyer;
        public bool NoLifty;
        public bool Etheral;
        public bool Charger;
        public bool WayBlocked;
        public bool BlockedByFriend;
        public int AttachedToLedge = -1;
        public float BlowTimer;
        public bool Webbed;
        public bool LedgeSticky;

        public int HP;
        public int MHP;
        // -1 while alive; from 0 while dying, counting seconds. Past 1 the death is over.
        public float DyingFrame = -1f;
        public int CharStrengthBonus;
        public int CharLevel;
        public int PowerNumber;
        public bool GrapesActive;
        public int GuffPower;
        public string GuffPowerString = "0";

        public bool dropItem;
        public int dropItemRef;

        private Script script;
        private int anim;
        private float animTime;
        // Set when a keyframe is entered; its script runs on the next animation step.
        private bool keyFrameEntered;
        private float glideSpeed;
        private float powerTime;
        private float webTime;
        private float lavaTime;
        private float rumbleTime;
        private int prevHP;
        private bool deathFadeStarted;
        private int padIndex;
        private GamePadState oldPad;
        // Game1.UpdatesOutOfPlay when oldPad was read.
        private int oldPadOutOfPlay;
        private Item pushedItem;

        public Character(Vector2 newLoc, CharDef newCharDef, int newId, int newTeam)
        {
            Location = newLoc;
            ChDefinition = newCharDef;
            Id = newId;
            Team = newTeam;
            script = new Script(this);

            // The init animation's zero-length keyframes set HP, the AI kind and the speeds at
            // once, then hand over to idle.
            SetAnim("init");
            Animate(0f);
            prevHP = HP;
        }

        public static void LoadTextures(ContentManager content)
        {
            charTex = new Texture2D[texNames.Length];
            for (int i = 0; i < texNames.Length; i++)
                charTex[i] = content.Load<Texture2D>(@"gfx/chars/" + texNames[i]);
        }

        /// <summary>
        /// Reads the pad as the other screens do: the left stick with a 0.1 dead zone, buttons
        /// on the press edge (A held also glides). A jump, B find, X secondary, Y attack, Start
        /// pauses, Back opens the inventory.
        /// </summary>
        public void DoInput(int index)
        {
            GamePadState pad = GamePad.GetState((PlayerIndex)index);
            padIndex = index;
            // Play was left for another screen since the last read (the pause menu, a record's
            // name entry, a sign), so what is down now was pressed there and counts as held until
            // let go, or the press that closed it would act again in play.
            if (oldPadOutOfPlay != Game1.UpdatesOutOfPlay)
                oldPad = pad;
            oldPadOutOfPlay = Game1.UpdatesOutOfPlay;

            keyLeft = pad.ThumbSticks.Left.X < -0.1f;
            keyRight = pad.ThumbSticks.Left.X > 0.1f;
            keyUp = pad.ThumbSticks.Left.Y > 0.1f;
            keyDown = pad.ThumbSticks.Left.Y < -0.1f;

            keyJump = pad.Buttons.A == ButtonState.Pressed && oldPad.Buttons.A == ButtonState.Released;
            keyGlide = pad.Buttons.A == ButtonState.Pressed;
            keyFind = pad.Buttons.B == ButtonState.Pressed && oldPad.Buttons.B == ButtonState.Released;
            keySecondary = pad.Buttons.X == ButtonState.Pressed && oldPad.Buttons.X == ButtonState.Released;
            keyAttack = pad.Buttons.Y == ButtonState.Pressed && oldPad.Buttons.Y == ButtonState.Released;

            // Dead, the player is behind the death menu, which Start or Back would swap for a
            // pause menu or the inventory over a game that cannot go on.
            if (DyingFrame >= 0)
                return;

            if (pad.Buttons.Start == ButtonState.Pressed && oldPad.Buttons.Start == ButtonState.Released)
                Game1.Menu.Pause();

            if (pad.Buttons.Back == ButtonState.Pressed && oldPad.Buttons.Back == ButtonState.Released)
            {
                // The inventory swallows the first Back/B, which is this same press.
                Game1.inventoryUI.noReturn = true;
                Game1.GameMode = GameModes.Inventory;
            }

            oldPad = pad;
        }

        public void Update(GameTime gameTime, ParticleManager pMan, Character[] c)
        {
            float et = Game1.FrameTime;
            PManager = pMan;

            // Hits lower HP from outside (HitManager, items, the map); the reaction is here.
            if (HP < prevHP && DyingFrame < 0)
                GotHit();
            prevHP = HP;

            if (DyingFrame < 0 && HP <= 0)
                KillMe();

            // The AI reads what is ahead the way the character faces now, before it turns.
            CheckSurroundings(c);

            if (DyingFrame >= 0)
            {
                DyingFrame += et;
                if (Id == 0 && Team == 0 && DyingFrame > 1f && !deathFadeStarted)
                    StartDeathFade();
            }
            else if (Ai != null)
                Ai.Update(c, Id, map);

            Control();
            Animate(et);
            Move(et);
            UpdateTimers(et);
        }

        public void Draw(SpriteBatch sprite)
        {
            KeyFrame keyFrame = ChDefinition.Animations[anim].KeyFrames[AnimFrame];
            if (keyFrame.FrameRef < 0)
                return;

            Texture2D tex = charTex[(int)ChDefinition.CharType];
            Frame frame = ChDefinition.Frames[keyFrame.FrameRef];
            bool faceLeft = Face == CharDir.Left;
            // Dying characters fade out over their second of dying.
            Color col = Color.White * (DyingFrame >= 0 ? MathHelper.Clamp(1f - DyingFrame, 0f, 1f) : 1f);

            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            for (int i = 0; i < frame.Parts.Length; i++)
            {
                Part part = frame.Parts[i];
                if (part.Index < 0)
                    continue;

                Rectangle source = new Rectangle((part.Index % CELLS_ACROSS) * CELL, (part.Index / CELLS_ACROSS) * CELL, CELL, CELL);
                Vector2 offset = part.Location;
                float rotation = part.Rotation;
                bool flip = part.Flip == 1;
                // Parts are laid out facing right and mirrored about Location to face left.
                if (faceLeft)
                {
                    offset.X = -offset.X;
                    rotation = -rotation;
                    flip = !flip;
                }
                sprite.Draw(tex, Location + offset - Game1.Scroll, source, col, rotation,
                            new Vector2(CELL / 2f, CELL / 2f), part.Scaling,
                            flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 1f);
            }
            sprite.End();
        }

        /// <summary>
        /// Starts the named animation at its first keyframe; a name the definition lacks leaves
        /// the current one running. Only "dying" starts once the character is dying.
        /// </summary>
        public void SetAnim(string newAnim)
        {
            if (DyingFrame >= 0 && newAnim != "dying")
                return;

            Animation[] animations = ChDefinition.Animations;
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i].name == newAnim)
                {
                    anim = i;
                    AnimName = newAnim;
                    AnimFrame = 0;
                    animTime = 0f;
                    keyFrameEntered = true;
                    glideSpeed = 0f;
                    for (int g = 0; g < GotoGoal.Length; g++)
                        GotoGoal[g] = -1;
                    return;
                }
            }
        }

        public void SetJump(int jump)
        {
            Trajectory.Y = -jump;
            State = CharState.Air;
            AttachedToLedge = -1;
        }

        /// <summary>
        /// Caps the fall speed while the glide lasts; 0 ends it.
        /// </summary>
        public void SetGlide(int glide)
        {
            glideSpeed = glide;
        }

        /// <summary>
        /// Pushes the character the given speed the way it faces (negative backs it up).
        /// </summary>
        public void Slide(int distance)
        {
            Trajectory.X = Face == CharDir.Right ? distance : -distance;
        }

        /// <summary>
        /// A lift pad's throw upward.
        /// </summary>
        public void Launch()
        {
            Trajectory.Y -= 1000f;
            State = CharState.Air;
            AttachedToLedge = -1;
            SetAnim("fly");
        }

        /// <summary>
        /// True when there is floor, or a ledge near foot height, just ahead of the way the
        /// character faces.
        /// </summary>
        public bool CheckFooting()
        {
            Vector2 ahead = Location + new Vector2(Face == CharDir.Right ? HALF_WIDTH * 2 : -HALF_WIDTH * 2, 16f);
            if (map.CheckCol(ahead))
                return true;
            for (int l = 0; l < map.Ledges.Length; l++)
            {
                int sec = map.GetLedgeSec(l, ahead.X);
                if (sec > -1 && Math.Abs(map.GetLedgeYLoc(l, sec, ahead.X) - Location.Y) < 32f)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True within a cell of the map's left or right edge.
        /// </summary>
        public bool CheckLevelEdges()
        {
            return Location.X < 64f || Location.X > map.xSize * 64f - 64f;
        }

        /// <summary>
        /// Starts dying. A monster drops its item, if the map gave it one, and the standard bones.
        /// </summary>
        public void KillMe()
        {
            if (DyingFrame >= 0)
                return;

            DyingFrame = 0f;
            SetAnim("dying");

            if (Team == 1)
            {
                if (dropItem && Game1.iManager.ItemCache[dropItemRef] != null)
                    Game1.iManager.ItemCache[dropItemRef].MonsterDrop(this);
                Game1.iManager.GenerateStandardDrop(Location, map.ScoreMultiplier, 1);
            }
        }

        public void CheckMonsterPickup(int itemRef, int charIndex)
        {
            // Lift pads number characters from 1, leaving 0 for nobody.
            if (!NoLifty && DyingFrame < 0)
                Game1.iManager.checkMonsterActivation(Location, itemRef, charIndex + 1);
        }

        /// <summary>
        /// Spends one gas for a boost up, or up and sideways with the stick held. A fall under
        /// way is cancelled, since the caller adds the result to the current trajectory.
        /// </summary>
        public Vector2 ExplodeDirection()
        {
            GuffPower--;
            GuffPowerString = GuffPower.ToString();
            State = CharState.Air;
            AttachedToLedge = -1;

            Vector2 boost = new Vector2(0f, -800f);
            if (keyLeft) boost = new Vector2(-500f, -600f);
            if (keyRight) boost = new Vector2(500f, -600f);
            if (Trajectory.Y > 0f) boost.Y -= Trajectory.Y;

            PManager.AddParticle(new Smoke(Location, -boost * 0.2f, 0.5f, 0.8f, 0.3f, 0.8f, 1.5f, 0));
            return boost;
        }

        /// <summary>
        /// The strikes a keyframe's PowerEffect line makes: 0 a melee hit in front (10 damage
        /// plus the DamageBonus), 1 a web, 2 a fairy twinkle, 3 spit, 4 a thorn shot. A shot keeps
        /// PowerNumber set for a second.
        /// </summary>
        public void InitialisePowerEffect(int power)
        {
            float dir = Face == CharDir.Right ? 1f : -1f;
            // From the body's front edge, so a strike reaches what holds the character (a trap
            // plant is hit only within 25 px of the spot it pins Guff to).
            Vector2 loc = Location + new Vector2(dir * HALF_WIDTH, -HEIGHT / 2f);
            // Aim up or down with the stick.
            float aimY = keyUp ? -300f : keyDown ? 300f : 0f;

            switch (power)
            {
                case 0:
                    PManager.AddParticle(new Hit(loc, new Vector2(dir * 200f, 0f), Id, 10 + CharStrengthBonus));
                    return;
                case 1:
                    PManager.AddParticle(new WebShot(loc, new Vector2(dir * 800f, aimY), Id));
                    break;
                case 2:
                    PManager.AddParticle(new FairyTwinkle(loc, new Vector2(dir * 300f, aimY), Id));
                    break;
                case 3:
                    PManager.AddParticle(new Spit(loc, new Vector2(dir * 700f, aimY - 100f), Id, 0));
                    break;
                case 4:
                    PManager.AddParticle(new ThornShot(loc, new Vector2(dir * 900f, aimY), Id));
                    break;
            }
            PowerNumber = power;
            powerTime = 1f;
        }

        /// <summary>
        /// Runs the scripts of each keyframe entered, and steps on to the next keyframe as each
        /// one's time runs out. A keyframe without a frame loops back to the first.
        /// </summary>
        private void Animate(float et)
        {
            animTime += et;
            // Bounds a definition whose keyframes all take no time.
            for (int step = 0; step < 16; step++)
            {
                if (keyFrameEntered)
                {
                    keyFrameEntered = false;
                    int oldAnim = anim;
                    int oldFrame = AnimFrame;
                    script.DoScript(anim, AnimFrame);
                    // A Goto enters the keyframe it names.
                    if (anim == oldAnim && AnimFrame != oldFrame && !keyFrameEntered)
                    {
                        animTime = 0f;
                        keyFrameEntered = true;
                    }
                    continue;
                }

                KeyFrame[] keyFrames = ChDefinition.Animations[anim].KeyFrames;
                float duration = keyFrames[AnimFrame].Duration / 60f;
                if (animTime < duration)
                    break;

                animTime -= duration;
                AnimFrame++;
                if (AnimFrame >= keyFrames.Length || keyFrames[AnimFrame].FrameRef < 0)
                    AnimFrame = 0;
                keyFrameEntered = true;
            }
        }

        private bool FreeAnim()
        {
            return AnimName == "idle" || AnimName == "run" || AnimName == "fly" || AnimName == "flyidle";
        }

        /// <summary>
        /// Turns the keys into animations: from idle, run or fly the keys start a jump, an attack,
        /// a secondary or a run; during other animations they take the goto the script offered.
        /// </summary>
        private void Control()
        {
            if (DyingFrame >= 0)
                return;

            if (keyFind)
                PManager.AddParticle(new Finder(Location + new Vector2(0f, -HEIGHT), new Vector2(0f, -200f), Id));

            if (!FreeAnim())
            {
                // GotoGoal slots: 1 upper, 2 lower, 3 attack, 4 secondary, 5 up and 6 down.
                if (keyAttack)
                    TakeGoto(keyUp ? 1 : keyDown ? 2 : 3);
                if (keySecondary)
                    TakeGoto(keyUp ? 5 : keyDown ? 6 : 4);
                return;
            }

            if (keyLeft) Face = CharDir.Left;
            if (keyRight) Face = CharDir.Right;

            if (keyAttack)
                SetAnim("attack");
            else if (keySecondary)
                SetAnim("secondary");
            else if (keyJump && (State == CharState.Grounded || Flyer))
                SetAnim("jump");
            else if (State == CharState.Grounded)
            {
                if (keyLeft || keyRight)
                {
                    if (BlowTimer <= 0f)
                        Trajectory.X = keyLeft ? -RunSpeed : RunSpeed;
                    if (AnimName != "run") SetAnim("run");
                }
                else if (AnimName != "idle")
                    SetAnim("idle");
            }
            else if (AnimName == "idle" || AnimName == "run")
                SetAnim(Flyer && floating ? "flyidle" : "fly");
        }

        private void TakeGoto(int slot)
        {
            if (GotoGoal[slot] < 0)
                return;
            AnimFrame = GotoGoal[slot];
            GotoGoal[slot] = -1;
            animTime = 0f;
            keyFrameEntered = true;
        }

        /// <summary>
        /// What the AI reads before it moves: a wall or a team-mate just ahead.
        /// </summary>
        private void CheckSurroundings(Character[] c)
        {
            float dir = Face == CharDir.Right ? 1f : -1f;
            WayBlocked = Blocked(Location.X + dir * (HALF_WIDTH + 8f), Location.Y);

            BlockedByFriend = false;
            for (int n = 0; n < c.Length; n++)
            {
                if (n != Id && c[n] != null && c[n].Team == Team && c[n].DyingFrame < 0)
                {
                    float dx = (c[n].Location.X - Location.X) * dir;
                    if (dx > 0f && dx < HALF_WIDTH * 3 && Math.Abs(c[n].Location.Y - Location.Y) < 64f)
                        BlockedByFriend = true;
                }
            }
        }

        private bool Blocked(float x, float y)
        {
            return map.CheckCol(new Vector2(x, y - 8f)) ||
                   map.CheckCol(new Vector2(x, y - HEIGHT / 2f)) ||
                   map.CheckCol(new Vector2(x, y - HEIGHT + 8f));
        }

        private void Move(float et)
        {
            // Water (1) slows and lava (2) burns; the plant and robot cells touch no character.
            int effect = map.CheckColEffect(Location + new Vector2(0f, -HEIGHT / 2f));
            if (effect == 2)
            {
                lavaTime += et;
                if (lavaTime > 0.25f)
                {
                    lavaTime = 0f;
                    HP -= 5;
                }
            }

            // A player rides the moving platform whose ledge it stands on.
            if (Team == 0 && (Id == 0 || Id == 1))
            {
                if (AttachedToLedge > -1)
                    Location.X += Id == 0 ? Game1.Player1PlatformAdjust.X : Game1.Player2PlatformAdjust.X;
                if (Id == 0) Game1.Player1PlatformAdjust = Vector2.Zero;
                else Game1.Player2PlatformAdjust = Vector2.Zero;
            }

            PushItems();

            float speedScale = effect == 1 ? 0.5f : 1f;

            // Sideways, stopping at walls.
            float newX = Location.X + Trajectory.X * speedScale * et;
            if (Trajectory.X != 0f)
            {
                float dir = Trajectory.X > 0f ? 1f : -1f;
                float edge = newX + dir * HALF_WIDTH;
                bool offLedge = LedgeSticky && AttachedToLedge > -1 && map.GetLedgeSec(AttachedToLedge, newX) == -1;
                if (Blocked(edge, Location.Y) || offLedge)
                {
                    Trajectory.X = 0f;
                    if (!offLedge)
                    {
                        float cellX = (float)Math.Floor(edge / 64f) * 64f;
                        Location.X = dir > 0f ? cellX - HALF_WIDTH - 0.01f : cellX + 64f + HALF_WIDTH;
                    }
                }
                else
                    Location.X = newX;
            }

            if (State == CharState.Grounded)
            {
                // Friction stops a run once no key holds it, unless a fan is pushing.
                if (BlowTimer <= 0f && !(FreeAnim() && (keyLeft || keyRight)))
                {
                    float slow = Game1.Friction * et;
                    if (Math.Abs(Trajectory.X) <= slow) Trajectory.X = 0f;
                    else Trajectory.X -= Math.Sign(Trajectory.X) * slow;
                }

                if (AttachedToLedge > -1)
                {
                    int sec = map.GetLedgeSec(AttachedToLedge, Location.X);
                    if (sec > -1)
                        Location.Y = map.GetLedgeYLoc(AttachedToLedge, sec, Location.X);
                    else
                        Fall();
                }
                else if (!map.CheckCol(new Vector2(Location.X, Location.Y + 1f)))
                    Fall();
                return;
            }

            // In the air: gravity unless floating, the glide's cap, water's drag.
            if (!floating)
                Trajectory.Y += Game1.Gravity * et;
            else
            {
                // A floating flyer drifts to a stop sideways, and its climbs and dives ease back
                // to the 60 px/s an AI's float steers within.
                float slow = Game1.Friction * et;
                if (!keyLeft && !keyRight)
                    Trajectory.X = Math.Abs(Trajectory.X) <= slow ? 0f : Trajectory.X - Math.Sign(Trajectory.X) * slow;
                if (Math.Abs(Trajectory.Y) > 60f)
                    Trajectory.Y -= Math.Sign(Trajectory.Y) * Math.Min(slow, Math.Abs(Trajectory.Y) - 60f);
            }
            if (glideSpeed > 0f && Trajectory.Y > glideSpeed)
                Trajectory.Y = glideSpeed;
            if (effect == 1 && Trajectory.Y > 200f)
                Trajectory.Y = 200f;
            // Falls faster than a cell a frame would pass through floors.
            if (Trajectory.Y > 1500f)
                Trajectory.Y = 1500f;

            float oldY = Location.Y;
            float newY = Location.Y + Trajectory.Y * et;

            if (Trajectory.Y < 0f)
            {
                if (map.CheckCol(new Vector2(Location.X, newY - HEIGHT)))
                {
                    Trajectory.Y = 0f;
                    newY = (float)(Math.Floor((newY - HEIGHT) / 64f) + 1) * 64f + HEIGHT;
                }
                Location.Y = newY;
                return;
            }

            for (int l = 0; l < map.Ledges.Length; l++)
            {
                int sec = map.GetLedgeSec(l, Location.X);
                if (sec > -1)
                {
                    float ledgeY = map.GetLedgeYLoc(l, sec, Location.X);
                    if (oldY <= ledgeY + 1f && newY >= ledgeY)
                    {
                        Location.Y = ledgeY;
                        AttachedToLedge = l;
                        Land();
                        return;
                    }
                }
            }

            if (map.CheckCol(new Vector2(Location.X, newY)))
            {
                Location.Y = (float)Math.Floor(newY / 64f) * 64f;
                Land();
                return;
            }
            Location.Y = newY;
        }

        /// <summary>
        /// A player walking into a movable map item pushes it at the walk divided by its
        /// MoveFactor, and keeps to the item's pace; the push (ColMove) ends when the walk does.
        /// </summary>
        private void PushItems()
        {
            if (pushedItem != null)
            {
                pushedItem.ColMove = 0f;
                pushedItem = null;
            }
            // Only players push: a monster would shove items (a trap plant) onto the player.
            if (Team != 0 || State != CharState.Grounded || Trajectory.X == 0f)
                return;

            float dir = Math.Sign(Trajectory.X);
            Item[] items = Game1.iManager.Items;
            for (int i = 0; i < items.Length; i++)
            {
                Item item = items[i];
                if (item == null || !item.Exists || !item.OnMap || !item.MapItem || item.Immovable || item.UnYeilding)
                    continue;
                // Touching as a pickup does, with the item ahead and at the feet: standing on the
                // item (a trolley's ledge) is not pushing it.
                if (item.InPickupBounds(Location) && (item.MapLocation.X - Location.X) * dir > 0f &&
                    Location.Y > item.MapLocation.Y - 16f)
                {
                    Trajectory.X /= item.MoveFactor;
                    item.ColMove = Trajectory.X;
                    pushedItem = item;
                    return;
                }
            }
        }

        private void Fall()
        {
            State = CharState.Air;
            AttachedToLedge = -1;
        }

        private void Land()
        {
            State = CharState.Grounded;
            Trajectory.Y = 0f;
            glideSpeed = 0f;
            if (AnimName == "fly" || AnimName == "flyidle" || AnimName == "jump")
                SetAnim("idle");
        }

        /// <summary>
        /// The reaction to HP lost since the last frame: the hit animation (in the air for
        /// flyers), an alerted AI and, for a player with rumble on, a shake of the pad.
        /// </summary>
        private void GotHit()
        {
            if (HP > 0)
                SetAnim(Flyer && State == CharState.Air ? "flyhit" : "hit");
            if (Ai != null)
                Ai.RaiseAwareness();
            if (Team == 0 && Id < 2 && Game1.settings.Rumble)
            {
                GamePad.SetVibration((PlayerIndex)padIndex, 0.6f, 0.6f);
                rumbleTime = 0.25f;
            }
        }

        /// <summary>
        /// Reloads the map the player died on. The fade ends in Map.ClearMapData, which sees HP
        /// at 0 or below and opens the death menu.
        /// </summary>
        private void StartDeathFade()
        {
            deathFadeStarted = true;
            map.TransitionDestination[(int)TransitionDirection.Intro] = map.Path;
            map.TransDir = TransitionDirection.Intro;
            map.transOutFrame = 1f;
        }

        private void UpdateTimers(float et)
        {
            if (BlowTimer > 0f) BlowTimer -= et;

            if (powerTime > 0f)
            {
                powerTime -= et;
                if (powerTime <= 0f) PowerNumber = 0;
            }

            // A web slows the character to a third of its run for two seconds.
            if (Webbed)
            {
                if (webTime <= 0f) RunSpeed = MyNormalRunSpeed / 3f;
                webTime += et;
                if (webTime > 2f)
                {
                    Webbed = false;
                    webTime = 0f;
                    RunSpeed = MyNormalRunSpeed;
                }
            }

            if (rumbleTime > 0f)
            {
                rumbleTime -= et;
                if (rumbleTime <= 0f)
                    GamePad.SetVibration((PlayerIndex)padIndex, 0f, 0f);
            }
        }
    }
}
