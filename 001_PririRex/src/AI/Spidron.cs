/*
 * Chooses the job for one kind of enemy each frame from its alert state, then runs the shared AI
 * update. It first tests its target against the GnomeVision box, which can raise the alert state.
 * Passive keeps it patrolling, Alert patrols in spells of 5 to 10, and Active draws a random
 * number whenever jobFrame runs out to choose between a jumping melee chase, shooting, backing off
 * or idling.
 */
#region Using Clauses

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
    internal class Spidron : AI
    {
        public override void Update(Character[] c, int Id, Map map)
        {
            me = c[Id];

            CheckRaiseAwareness(c, GnomeVision);

            if (Status == AlertState.Passive)
            {
                job = JOB_PATROL;
                // In Passive the timer is refreshed every frame, so after a switch to Alert the
                // patrol continues for under a second before a longer patrol spell is chosen.
                jobFrame = Rand.GetRandomFloat(0.5f, 1);
            }
            else if (Status == AlertState.Alert)
            {
                if (jobFrame < 0)
                {
                    job = JOB_PATROL;
                    jobFrame = Rand.GetRandomFloat(5, 10);
                }
            }
            else if (Status == AlertState.Active)
            {
                if (jobFrame < 0)
                {
                    // Draws below 0.3 give a jumping melee chase, from 0.3 to 0.8 shooting, from
                    // 0.8 to 0.9 backing off, and the rest idling.
                    float n = Rand.GetRandomFloat(0, 1);
                    if (n < 0.3f)
                    {                        
                        job = JOB_MELEE_JUMP_CHASE;
                        jobFrame = Rand.GetRandomFloat(2, 4);
                        targ = FindTarg(c);
                    }
                    else if (n < 0.8f)
                    {
                        targ = FindTarg(c);
                        // A webbed target is engaged in melee rather than shot at; the targ check
                        // prevents indexing with -1 when no enemy exists.
                        if (targ > -1 && c[targ].Webbed) job = JOB_MELEE_JUMP_CHASE; else job = JOB_SHOOT_CHASE;
                        jobFrame = Rand.GetRandomFloat(1, 3);
                    }
                    else if (n < 0.9f)
                    {
                        job = JOB_AVOID;
                        jobFrame = Rand.GetRandomFloat(1, 2);
                        targ = FindTarg(c);
                    }
                    else
                    {
                        job = JOB_IDLE;
                        jobFrame = Rand.GetRandomFloat(0.5f, 1);
                    }
                }
            }

            // The base update runs last, so the keys it sets follow the job chosen above in the
            // same frame.
            base.Update(c, Id, map);
        }
    }
}
