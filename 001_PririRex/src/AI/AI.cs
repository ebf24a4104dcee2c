/*
 * Drives a computer-controlled character by clearing its virtual key flags each frame and setting
 * them again from a current job, so the character's own movement code reads them as if a player
 * had pressed them. Update counts down the job and alert timers, steps the alert state down from
 * Active to Alert to Passive whenever its timer runs out, runs DoJob, and then records the
 * location so the next frame can tell whether the character stopped. DoJob dispatches on the job
 * constant to helpers such as ChaseTarg, FaceTarg, AvoidTarg and FloatChase. Those helpers all
 * index the character array with the shared targ, so they may only run while targ points at a live
 * character. Subclasses choose job, targ and jobFrame and then call the base Update. A final pass
 * in DoJob cancels or swaps movement keys when a teammate stands directly ahead.
 */
#region Using Clauses

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PririRex.CharClasses;
using PririRex.MapClasses;

#endregion

namespace PririRex.AI
{
    public class AI
    {
        /// <summary>
        /// Job codes stored in job and dispatched by the switch in DoJob; only the numbers matter,
        /// and a code with no case, like JOB_IDLE, presses no keys.
        /// </summary>
        public const int JOB_IDLE = 0;
        public const int JOB_MELEE_CHASE = 1;
        public const int JOB_SHOOT_CHASE = 2;
        public const int JOB_AVOID = 3;
        public const int JOB_CHARGE = 4;
        public const int JOB_FLOAT_CHASE = 5;
        public const int JOB_FLOAT_AVOID = 6;
        public const int JOB_ROCKET_CHASE = 7;
        public const int JOB_JUMP_CHASE = 8;
        public const int JOB_FOLLOW_CHASE = 9;
        public const int JOB_PATROL = 10;
        public const int JOB_MELEE_JUMP_CHASE = 11;
        public const int JOB_BURN_CHASE = 12;
        public const int JOB_JUMP_CHARGE = 13;

        /// <summary>
        /// Character being driven this frame, assigned at the start of Update; every helper reads
        /// and writes it, so none may run before that assignment.
        /// </summary>
        protected Character me;

        /// <summary>
        /// Offsets from me.Location used by CheckRaiseAwareness, with smaller Y meaning higher on
        /// screen. For a character at (1000, 500) this box sees targets with Y from 370 up to 564
        /// and X strictly between 750 and 1250.
        /// </summary>
        protected Vector4 GnomeVision = new Vector4(130,64,250,250); //Low, High, Left, Right
        /// <summary>
        /// Same layout as GnomeVision, reaching further above, below and to each side.
        /// </summary>
        protected Vector4 FaunVision = new Vector4(200,130,300,300);

        /// <summary>
        /// True only during a frame whose starting location equals the previous frame's; ChaseTarg
        /// uses it to decide on jumping up a tile, and Update clears it after DoJob.
        /// </summary>
        private bool Stopped = false;
        /// <summary>
        /// Number of consecutive FriendInWay calls that found a teammate ahead; it drops to zero on
        /// the first call that finds none, and more than 5 makes DoJob try the opposite direction.
        /// </summary>
        private int InWayCount = 0;

        protected int job = JOB_IDLE;
        /// <summary>
        /// Index into the character array of the current target, or -1 when there is none; jobs
        /// with no target spend their frame looking for one.
        /// </summary>
        protected int targ = -1;
        /// <summary>
        /// Countdown that subclasses compare against zero to decide when to choose a new job; this
        /// class only decrements it or zeroes it to force a new choice.
        /// </summary>
        protected float jobFrame = 0;
        
        protected bool FriendlyMode = false;
        
        /// <summary>
        /// Set when patrol turns around this frame, so the level-edge turn below is not applied on
        /// top of it.
        /// </summary>
        private bool TurnedRound = false;
        /// <summary>
        /// Stays true while the character is at a level edge, so patrol turns there only once
        /// instead of flipping direction every frame.
        /// </summary>
        private bool TurnedAtLevelEdge = false;

        /// <summary>
        /// Set by JOB_JUMP_CHARGE when it presses jump; nothing in this class clears it.
        /// </summary>
        protected bool IJumped = false;
        protected bool DontJump = false;
        protected int previousJob = JOB_IDLE;

        protected Vector2 PrevLocation = Vector2.Zero;
        
        /// <summary>
        /// Alert level of this character: RaiseAwareness moves it up one step per call, and
        /// Update's timer moves it back down.
        /// </summary>
        public AlertState Status = AlertState.Passive;
        protected float StatusFrame = 0;

        /// <summary>
        /// Base per-frame step; subclass overrides choose the job first and call this last, so the
        /// keys set here follow the job chosen for the same frame.
        /// </summary>
        public virtual void Update(Character[] c, int Id, Map map)
        {
            me = c[Id];

            //Start this update with no orders
            me.keyLeft = false;
            // Clearing every key first means a key stays pressed only if DoJob sets it again this
            // frame.
            me.keyRight = false;
            me.keyUp = false;
            me.keyDown = false;
            me.keyAttack = false;
            me.keySecondary = false;
            me.keyJump = false;
            me.keySummon = false;
            me.keyDefend = false;
            
            // Exact vector comparison against the location stored at the end of the last Update;
            // it must happen before PrevLocation is overwritten below.
            if (me.Location == PrevLocation) Stopped = true;
            
            // Both timers go negative rather than stopping at zero; the checks here and in
            // subclasses test for below zero.
            jobFrame -= Game1.FrameTime;
            StatusFrame -= Game1.FrameTime;
            

            // Each time the timer runs out the state drops one step and the timer restarts at 10.
            // For example, RaiseAwareness from Alert gives Active with 5; with no further
            // sightings it becomes Alert 5 units later and Passive 10 after that.
            if (StatusFrame < 0) 
            {
                switch (Status)
                {
                    case AlertState.Active:
                        Status = AlertState.Alert;
                        StatusFrame = 10;
                        break;

                    case AlertState.Alert:
                        Status = AlertState.Passive;
                        StatusFrame = 10;
                        break;

                    case AlertState.Passive:
                        StatusFrame = 10;
                        break;
                }
            }
            
            // Stopped is cleared and the location stored only after the job has run, so the next
            // frame compares against where this frame ended.
            DoJob(c, Id);
            Stopped = false;
            PrevLocation = me.Location;
        }

        /// <summary>
        /// Sets this frame's keys for the current job. Every chasing job with no target only looks
        /// for one this frame and acts on it the next.
        /// </summary>
        protected void DoJob(Character[] c, int Id)
        {
           
            if (targ > -1) 
            {
                // A target whose slot became null, or whose Name is "lenny", is dropped here, so
                // each job below runs its own search again instead of indexing it.
                if (c[targ] == null || c[targ].Name == "lenny") targ = -1;
            }

            switch (job)
            {
                case JOB_IDLE:
                    break;

                // ChaseTarg returns true while still walking toward the target, and FaceTarg
                // returns true on the frame it turns, so the attack fires only once the character
                // is within 50 horizontally, already facing, and within 125 vertically.
                case JOB_MELEE_CHASE:
                    if (targ > -1)
                    {
                        if (!ChaseTarg(c, 50)) 
                        { 
                            if (!FaceTarg(c)) 
                            {
                                if (me.Location.Y > c[targ].Location.Y - 125 && me.Location.Y < c[targ].Location.Y + 125)
                                    me.keyAttack = true;
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_MELEE_JUMP_CHASE:
                    if (targ > -1)
                    {
                        // When blocked, it jumps unless the target is more than 150 above or
                        // flying, and keeps walking toward it; otherwise it behaves like
                        // JOB_MELEE_CHASE.
                        if (me.WayBlocked)
                        {
                            if (c[targ].Location.Y > me.Location.Y - 150 && c[targ].AnimName != "fly") me.keyJump = true;
                            if (me.Location.X < c[targ].Location.X)
                            {
                                me.keyRight = true;
                            }
                            else
                            {
                                me.keyLeft = true;
                            }
                        }
                        else
                        {
                            if (!ChaseTarg(c, 50)) 
                            { 
                                if (!FaceTarg(c)) 
                                {
                                    if (me.Location.Y > c[targ].Location.Y - 125 && me.Location.Y < c[targ].Location.Y + 125)
                                        me.keyAttack = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_AVOID:
                    if (targ > -1)
                    {
                        // Backs away until about 550 from the target horizontally; AvoidTarg
                        // switches the job to JOB_IDLE once that distance is reached.
                        AvoidTarg(c, 550);
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_SHOOT_CHASE:
                    if (targ > -1)
                    {
                        // Closes to within 250, then fires the secondary and presses up or down
                        // toward the target so the shot can be aimed.
                        if (!ChaseTarg(c, 250)) 
                        { 
                            if (!FaceTarg(c)) 
                            {
                                me.keySecondary = true;
                                UpOrDown(c);
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_BURN_CHASE:
                    if (targ > -1)
                    {
                        if (!ChaseTarg(c, 350))
                        {
                            if (!FaceTarg(c)) 
                            {
                                // Fires the secondary only while PowerNumber is zero.
                                if (me.PowerNumber == 0) me.keySecondary = true;
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_CHARGE:
                    if (targ > -1)
                    {
                        // Within 500 it attacks once facing and keeps walking in until within 50.
                        // For example, at X 800 with the target at 500, ChaseTarg returns false,
                        // and since 800 is right of 500 by 300 it presses left while attacking.
                        if (!ChaseTarg(c, 500)) 
                        { 
                            if (!FaceTarg(c)) 
                            {
                                me.keyAttack = true;
                            }
                            if (me.Location.X >= c[targ].Location.X)
                            {
                                if (Math.Abs(me.Location.X - c[targ].Location.X) > 50) me.keyLeft = true;
                            }
                            if (me.Location.X < c[targ].Location.X) 
                            { 
                                if (Math.Abs(me.Location.X - c[targ].Location.X) > 50) me.keyRight = true;
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_JUMP_CHARGE:
                    if (targ > -1)
                    {
                        // Jumps over obstacles toward the target like JOB_MELEE_JUMP_CHASE,
                        // otherwise charges like JOB_CHARGE but from 400.
                        if (me.WayBlocked)
                        {
                            if (c[targ].Location.Y > me.Location.Y - 150) 
                            {
                                me.keyJump = true;
                                IJumped = true; 
                            }
                            if (me.Location.X < c[targ].Location.X)
                            {
                                me.keyRight = true;
                            }
                            else
                            {
                                me.keyLeft = true;
                            }
                        }
                        else
                        {
                            if (!ChaseTarg(c, 400))
                            {
                                if (!FaceTarg(c))
                                {
                                    me.keyAttack = true;
                                }
                                if (me.Location.X >= c[targ].Location.X)
                                {
                                    if (Math.Abs(me.Location.X - c[targ].Location.X) > 50) me.keyLeft = true;
                                }
                                if (me.Location.X < c[targ].Location.X)
                                {
                                    if (Math.Abs(me.Location.X - c[targ].Location.X) > 50) me.keyRight = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_FLOAT_CHASE:
                    if (targ > -1)
                    {
                        // FloatChase holds the character 170 above the target; the secondary fires
                        // only when more than 130 above and within 50 horizontally, that is,
                        // almost straight overhead.
                        FloatChase(c, 170);
                        if (!FaceTarg(c)) 
                        {
                            if (me.Location.Y < c[targ].Location.Y - 130 && (me.Location.X > c[targ].Location.X - 50 && me.Location.X < c[targ].Location.X + 50))
                                me.keySecondary = true;
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_FLOAT_AVOID:
                    if (targ > -1)
                    {
                        // Moves away on both axes and goes idle once either axis reaches about
                        // 550.
                        FloatAvoidTarg(c, 550);
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_ROCKET_CHASE:
                    if (targ > -1)
                    {
                        // Jump and push toward the target when blocked, then chase to 250 and fire
                        // the secondary when the target is within 128 vertically.
                        if (me.WayBlocked)
                        {
                            me.keyJump = true;
                            if (me.Location.X < c[targ].Location.X)
                            {
                                me.keyRight = true;
                            }
                            else
                            {
                                me.keyLeft = true;
                            }
                        }

                        if (!ChaseTarg(c, 250)) 
                        { 
                            if (!FaceTarg(c)) 
                            {
                                if (c[targ].Location.Y > me.Location.Y - 128 && c[targ].Location.Y < me.Location.Y + 128)
                                {
                                    me.keySecondary = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;

                case JOB_JUMP_CHASE:
                    
                    // The target here is the nearest teammate from FindFriend, not an enemy.
                    if (targ > -1)
                    {
                        if (me.WayBlocked)
                        {
                            me.keyJump = true;
                            if (me.Location.X < c[targ].Location.X)
                            {
                                me.keyRight = true;
                            }
                            else
                            {
                                me.keyLeft = true;
                            }
                        }
                        
                        if (!ChaseTarg(c, 60))
                        {
                            if (!FaceTarg(c))
                            {
                                if (me.Location.Y > c[targ].Location.Y - 125 && me.Location.Y < c[targ].Location.Y + 125)
                                {
                                    // Reaching the teammate, within 60 horizontally and 125
                                    // vertically while already facing it, presses jump and sets
                                    // Game1.Victory.
                                    me.keyJump = true;
                                    Game1.Victory = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        targ = FindFriend(c);
                    }
                    
                    break;

                case JOB_FOLLOW_CHASE:
                    if (targ > -1)
                    {
                        if (me.WayBlocked)
                        {
                            me.keyJump = true;
                            if (me.Location.X < c[targ].Location.X)
                            {
                                me.keyRight = true;
                            }
                            else
                            {
                                me.keyLeft = true;
                            }
                        }

                        // Same as JOB_JUMP_CHASE but within 50, and it sets Game1.Victory without
                        // jumping.
                        if (!ChaseTarg(c, 50)) 
                        { 
                            if (!FaceTarg(c)) 
                            {
                                if (me.Location.Y > c[targ].Location.Y - 125 && me.Location.Y < c[targ].Location.Y + 125) Game1.Victory = true; 
                            }
                        }
                    }
                    else
                    {
                        targ = FindFriend(c);
                    }
                    break;

                case JOB_PATROL:
                    // A target only has to exist for patrol to run; the walking itself never reads
                    // it.
                    if (targ > -1)
                    {
                        TurnedRound = false;

                        //If the level has no edge, then reset this flag
                        if (!me.CheckLevelEdges()) TurnedAtLevelEdge = false;

                        // Keep walking the way it faces while there is ground ahead and neither a
                        // teammate nor a wall blocks it; otherwise zero horizontal speed and press
                        // the opposite key to turn.
                        if (me.CheckFooting() && !me.BlockedByFriend && !me.WayBlocked)
                        {
                            if (me.Face == CharDir.Left) me.keyLeft = true;
                            if (me.Face == CharDir.Right) me.keyRight = true;
                        }
                        else
                        {
                            if (me.Face == CharDir.Left) 
                            {
                                me.Trajectory.X = 0;
                                me.keyRight = true;
                                TurnedRound = true;
                            }
                            else if (me.Face == CharDir.Right) 
                            {
                                me.Trajectory.X = 0;
                                me.keyLeft = true;
                                TurnedRound = true;
                            }
                        }

                        if (!TurnedRound)
                        {
                            // A level edge turns the character only on first contact;
                            // TurnedAtLevelEdge stays set until CheckLevelEdges reports false
                            // again.
                            if (me.CheckLevelEdges() && !TurnedAtLevelEdge) 
                            {
                                if (me.Face == CharDir.Left)
                                {
                                    me.Trajectory.X = 0;
                                    me.keyRight = true;
                                    me.keyLeft = false;
                                    TurnedAtLevelEdge = true;
                                    TurnedRound = true;
                                }
                                else if (me.Face == CharDir.Right) 
                                {
                                    me.Trajectory.X = 0;
                                    me.keyLeft = true;
                                    me.keyRight = false;
                                    TurnedAtLevelEdge = true;
                                    TurnedRound = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        targ = FindTarg(c);
                    }
                    break;
            }

            //Some final checks to see if AI is heading into other characters and even holes, when not attacking
            if (!me.keyAttack && !me.keySecondary)
            {
                // A teammate ahead makes jump-chasing jobs hop over it and every other job stop.
                // After more than 5 consecutive blocked checks JOB_AVOID's timer is zeroed so a
                // new job is chosen, and unless Active the opposite key is pressed to walk out of
                // the jam.
                if (me.keyLeft)
                {
                    if (FriendInWay(c, Id, CharDir.Left)) 
                    {
                        if (job == JOB_MELEE_JUMP_CHASE || job == JOB_JUMP_CHARGE) 
                        {
                            me.keyJump = true;
                        }
                        else me.keyLeft = false;
                        if (InWayCount > 5)
                        {
                            if (job == JOB_AVOID) jobFrame = 0;
                            if (Status != AlertState.Active) me.keyRight = true; //This is to break through paths blocked by other characters
                        }
                    }
                }
                // This runs after the left check, so a right key just set there to clear a jam is
                // checked here too, and that second FriendInWay call changes InWayCount again.
                if (me.keyRight)
                {
                    if (FriendInWay(c, Id, CharDir.Right)) 
                    {
                        if (job == JOB_MELEE_JUMP_CHASE || job == JOB_JUMP_CHARGE) 
                        {
                            me.keyJump = true;
                        }
                        else me.keyRight = false;                        
                        if (InWayCount > 5)
                        {
                            if (job == JOB_AVOID) jobFrame = 0;
                            if (Status != AlertState.Active) me.keyLeft = true; //This is to break through paths blocked by other characters
                        }
                    }
                }
            }                  
        }


        /// <summary>
        /// Returns the index of the nearest non-null character on another team by straight-line
        /// distance, or -1 if there is none. The strict comparison keeps the lower index on ties,
        /// and the self check uses me.Id rather than the Id passed to Update.
        /// </summary>
        protected int FindTarg(Character[] c)
        {
            int targ = -1;
            float closest = 0;
            
            for (int n = 0; n < c.Length; n++)
            {
                if (n != me.Id)
                {
                    if (c[n] != null)
                    {
                        if (c[n].Team != me.Team)
                        {
                            float dist = (me.Location - c[n].Location).Length();
                            if (targ == -1 || dist < closest)
                            {
                                closest = dist;
                                targ = n;
                            }
                        }
                    }
                }
            }
            return targ;
        }

        /// <summary>
        /// Same search as FindTarg but over characters on the same team, so JOB_JUMP_CHASE and
        /// JOB_FOLLOW_CHASE head for a teammate.
        /// </summary>
        protected int FindFriend(Character[] c)
        {
            int targ = -1;
            float closest = 0;
            
            for (int n = 0; n < c.Length; n++)
            {
                if (n != me.Id)
                {
                    if (c[n] != null)
                    {
                        if (c[n].Team == me.Team)
                        {
                            float dist = (me.Location - c[n].Location).Length();
                            if (targ == -1 || dist < closest)
                            {
                                closest = dist;
                                targ = n;
                            }
                        }
                    }
                }
            }
            return targ;
        }

        /// <summary>
        /// Looks for a teammate within 70 ahead in the given direction, from 100 above to 10 below
        /// the character's Y. It returns on the first match after incrementing InWayCount and
        /// zeroes the count only when nobody is found, so the count measures consecutive blocked
        /// calls.
        /// </summary>
        private bool FriendInWay(Character[] c, int Id, CharDir face)
        {
            for (int n = 0; n < c.Length; n++)
            {
                if (n != Id && c[n] != null)
                {
                    if (me.Team == c[n].Team)
                    {
                        if (c[n].Location.Y > me.Location.Y - 100 && c[n].Location.Y < me.Location.Y + 10) 
                        { 
                            if (face == CharDir.Right)
                            {
                                if (c[n].Location.X > me.Location.X && c[n].Location.X < me.Location.X + 70)
                                {
                                    InWayCount++;
                                    return true;
                                }
                            }
                            else
                            {
                                if (c[n].Location.X < me.Location.X && c[n].Location.X > me.Location.X - 70)
                                {
                                    InWayCount++;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            InWayCount = 0;
            return false;
        }

        /// <summary>
        /// Returns true while the character is more than distance from the target horizontally and
        /// is being steered toward it, and false once within that band. Callers treat false as in
        /// range. With distance 50 and the target at X 200, a character at 300 presses left and
        /// returns true, while one at 240 returns false.
        /// </summary>
        protected bool ChaseTarg(Character[] c, float distance)
        {
            // Smaller Y is higher on screen, so this makes a flyer jump when its target is more
            // than 192 above.
            if (me.Flyer && c[targ].Location.Y < me.Location.Y - 192) me.SetAnim("jump"); //Fly up to targ if it is above

            if (me.Location.X >= c[targ].Location.X + distance)
            {
                // With distance at 5 or more this test always passes; it only matters for smaller
                // distances.
                if (Math.Abs(me.Location.X - c[targ].Location.X) > 5) me.keyLeft = true;
                if (me.AnimName != "fly")
                {
                    // With no ground ahead a grounded flyer takes off. A walker jumps the gap if
                    // the target is within 180, less than 150 below and not flying; otherwise it
                    // stops at the edge with zero horizontal speed.
                    if (!me.CheckFooting())
                    {
                        if (me.Flyer && me.State == CharState.Grounded)
                        {
                            me.SetAnim("jump"); //Help flyers get into the air
                        }
                        else if (c[targ].Location.X > me.Location.X - 180 && c[targ].Location.Y < me.Location.Y + 150 && c[targ].AnimName != "fly")
                        {
                            me.SetAnim("jump"); //Allow targetting a little beyond edges
                        }
                        else
                        {
                            me.keyLeft = false;
                            me.Trajectory.X = 0;
                        }
                    }
                    else
                    {
                        // After a frame without moving, a target 64 to 150 above and within 180
                        // makes it jump up a tile; otherwise a wall cancels the move. A flyer
                        // still moving with a teammate in the way takes off.
                        if (Stopped && c[targ].Location.X > me.Location.X - 180 && c[targ].Location.Y > me.Location.Y - 150 && c[targ].Location.Y < me.Location.Y - 64 && c[targ].AnimName != "fly")
                            me.SetAnim("jump"); //Help AI follow targets up a tile
                        else if (me.WayBlocked) me.keyLeft = false;
                        if (me.Flyer && InWayCount > 0 && me.keyLeft) me.SetAnim("jump");
                    }
                }
                return true;
            }
            else if (me.Location.X < c[targ].Location.X - distance)
            {
                // Mirror of the left-hand branch above for a target on the right.
                if (Math.Abs(me.Location.X - c[targ].Location.X) > 5) me.keyRight = true;
                if (me.AnimName != "fly")
                {
                    if (!me.CheckFooting())
                    {
                        if (me.Flyer && me.State == CharState.Grounded)
                            me.SetAnim("jump"); 
                        else if (c[targ].Location.X < me.Location.X + 180 && c[targ].Location.Y < me.Location.Y + 150 && c[targ].AnimName != "fly") 
                        {
                            me.SetAnim("jump"); //Allow targetting a little beyond edges
                        }
                        else
                        {
                            me.keyRight = false;
                            me.Trajectory.X = 0;
                        }
                    }
                    else
                    {
                        if (Stopped && c[targ].Location.X < me.Location.X + 180 && c[targ].Location.Y > me.Location.Y - 150 && c[targ].Location.Y < me.Location.Y - 64 && c[targ].AnimName != "fly")
                            me.SetAnim("jump"); //Help AI follow targets up a tile
                        else if (me.WayBlocked) me.keyRight = false;
                        if (me.Flyer && InWayCount > 0 && me.keyRight) me.SetAnim("jump");
                    }
                }

                return true;
            }
            
            return false;

        }

        /// <summary>
        /// Pushes away from the target until it is between distance minus 50 and distance away,
        /// where it sets job to JOB_IDLE and returns false; beyond distance, or at exactly the same
        /// X, it does nothing. With distance 550 and the target at 1000, a character at 1300
        /// presses right, at 1520 goes idle, and at 1600 does nothing.
        /// </summary>
        protected bool AvoidTarg(Character[] c, float distance)
        {
            if (me.Location.X > c[targ].Location.X)
            {
                if (me.Location.X < c[targ].Location.X + distance) //Avoid crumpling into corners
                {
                    if (me.Location.X >= c[targ].Location.X + (distance - 50))
                    {
                        job = JOB_IDLE;
                        return false;
                    }
                    else
                    {
                        me.keyRight = true;
                        return true;
                    }
                }
            }
            else if (me.Location.X < c[targ].Location.X)
            {
                if (me.Location.X > c[targ].Location.X - distance) 
                {
                    if (me.Location.X <= c[targ].Location.X - (distance - 50))
                    {
                        job = JOB_IDLE;
                        return false;
                    }
                    else
                    {
                        me.keyLeft = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the character toward the target and returns true only on the frame it turns, so
        /// callers skip attacking that frame; an equal X counts as the target being on the right.
        /// </summary>
        protected bool FaceTarg(Character[] c)
        {
            if (me.Location.X > c[targ].Location.X && me.Face == CharDir.Right)
            {
                me.Face = CharDir.Left;
                return true;
            }
            else if (me.Location.X <= c[targ].Location.X && me.Face == CharDir.Left)
            {
                me.Face = CharDir.Right;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Presses down when the target is more than 60 below, and up when it is more than 70
        /// above; in between neither key is pressed.
        /// </summary>
        protected void UpOrDown(Character[] c)
        {
            float DistanceUp = 70;
            float DistanceDown = 60;
            if (me.Location.Y + DistanceDown < c[targ].Location.Y) me.keyDown = true;
            if (me.Location.Y - DistanceUp > c[targ].Location.Y) me.keyUp = true;
        }

        /// <summary>
        /// Steers horizontally with a dead band of 10 and vertically toward a point HeightAdjust
        /// above the target. Each frame Trajectory.Y changes by 10, undone when it passes 50 either
        /// way; for example, -45 becomes -55 and is set back to -45, so vertical speed stops
        /// growing there.
        /// </summary>
        protected void FloatChase(Character[] c, float HeightAdjust)
        {
            if (me.Location.X > c[targ].Location.X + 10) me.keyLeft = true;
            if (me.Location.X < c[targ].Location.X - 10) me.keyRight = true;
            if (me.Location.Y > c[targ].Location.Y - HeightAdjust)
            {
                me.Trajectory.Y -= 10;
                if (me.Trajectory.Y < -50) me.Trajectory.Y += 10;                
                me.keyUp = true;
            }
            if (me.Location.Y < c[targ].Location.Y - HeightAdjust) 
            {
                me.Trajectory.Y += 10;
                if (me.Trajectory.Y > 50) me.Trajectory.Y -= 10;
                me.keyDown = true;
            }
        }

        /// <summary>
        /// Applies the AvoidTarg rule separately on X and on Y, pressing down when already below
        /// the target and up when above; either axis reaching the band sets job to JOB_IDLE, even
        /// while the other axis is still moving.
        /// </summary>
        protected void FloatAvoidTarg(Character[] c, float distance)
        {
            if (me.Location.X > c[targ].Location.X)
            {
                if (me.Location.X < c[targ].Location.X + distance) //Avoid crumpling into corners
                {
                    if (me.Location.X >= c[targ].Location.X + (distance - 50))
                    {
                        job = JOB_IDLE;
                    }
                    else
                    {
                        me.keyRight = true;
                    }
                }
            }
            else if (me.Location.X < c[targ].Location.X)
            {
                if (me.Location.X > c[targ].Location.X - distance) 
                {
                    if (me.Location.X <= c[targ].Location.X - (distance - 50))
                    {
                        job = JOB_IDLE;
                    }
                    else
                    {
                        me.keyLeft = true;
                    }
                }
            }

            if (me.Location.Y > c[targ].Location.Y)
            {
                if (me.Location.Y < c[targ].Location.Y + distance) //Avoid crumpling into corners
                {
                    if (me.Location.Y >= c[targ].Location.Y + (distance - 50))
                    {
                        job = JOB_IDLE;
                    }
                    else
                    {
                        me.keyDown = true;
                    }
                }
            }
            else if (me.Location.Y < c[targ].Location.Y)
            {
                if (me.Location.Y > c[targ].Location.Y - distance) 
                {
                    if (me.Location.Y <= c[targ].Location.Y - (distance - 50))
                    {
                        job = JOB_IDLE;
                    }
                    else
                    {
                        me.keyUp = true;
                    }
                }
            }
        }

        /// <summary>
        /// Raises awareness when the target lies inside the vision box, and otherwise only searches
        /// for a target so the check runs next frame. A target at exactly the character's Y passes
        /// both half-box tests, so one call can step Passive straight to Active.
        /// </summary>
        protected void CheckRaiseAwareness(Character[] c, Vector4 VisionDistance)
        {
            if (targ > -1)
            {
                if ((me.Location.Y - VisionDistance.X) < c[targ].Location.Y && c[targ].Location.Y <= me.Location.Y)
                {
                    if ((me.Location.X - VisionDistance.Z) < c[targ].Location.X && (me.Location.X + VisionDistance.W) > c[targ].Location.X) RaiseAwareness();
                }
                if ((me.Location.Y + VisionDistance.Y) > c[targ].Location.Y && c[targ].Location.Y >= me.Location.Y)
                {
                    if ((me.Location.X - VisionDistance.Z) < c[targ].Location.X && (me.Location.X + VisionDistance.W) > c[targ].Location.X) RaiseAwareness();
                }
            }
            else targ = FindTarg(c);
        }

        /// <summary>
        /// One step up per call: Passive goes to Alert and Alert to Active, each with a timer of 5,
        /// while Active stays Active with its timer refreshed to 10.
        /// </summary>
        public void RaiseAwareness()
        {
            switch (Status)
            {
                case AlertState.Active:
                    Status = AlertState.Active;
                    StatusFrame = 10;
                    break;

                case AlertState.Alert:
                    Status = AlertState.Active;
                    StatusFrame = 5;
                    break;

                case AlertState.Passive:
                    Status = AlertState.Alert;
                    StatusFrame = 5;
                    break;
            }
        }

        /// <summary>
        /// Zeroing jobFrame and targ makes a subclass choose a new job and target on its next
        /// update.
        /// </summary>
        public void SetToFriendly()
        {
            jobFrame = 0;
            targ = -1;
            FriendlyMode = true;
        }

        /// <summary>
        /// Same reset as SetToFriendly, with FriendlyMode turned off.
        /// </summary>
        public void SetToUnfriendly()
        {
            jobFrame = 0;
            targ = -1;
            FriendlyMode = false;
        }
    }
}
