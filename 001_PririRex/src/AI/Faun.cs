/*
 * A faun's AI: each update it may raise its awareness with faun vision, then picks a job for its
 * alert level, timed by jobFrame, before the base AI carries that job out. Once active it leans
 * towards shooting rather than closing in.
 */
using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.AI
{
    /// <summary>
    /// Sees further than a gnome (faun vision) and prefers to shoot from a distance.
    /// </summary>
    class Faun : AI
    {
        public override void Update(Character[] c, int Id, Map map)
        {
            me = c[Id];

            CheckRaiseAwareness(c, FaunVision);

            if (Status == AlertState.Passive)
            {
                job = JOB_PATROL;
                // Passive sets a fresh patrol time on every update.
                jobFrame = Rand.GetRandomFloat(0.5f, 1);
            }
            else if (Status == AlertState.Alert)
            {
                if (jobFrame < 0)
                {
                    job = JOB_PATROL;
                    jobFrame = Rand.GetRandomFloat(2, 4);
                }
            }
            else if (Status == AlertState.Active)
            {
                if (jobFrame < 0)
                {
                    // Job weights: 50% shoot chase, 30% melee chase that jumps obstacles, 20%
                    // avoid.
                    float n = Rand.GetRandomFloat(0, 1);
                    // For example, n = 0.65 fails the 0.5 test but passes 0.8, so the faun
                    // jump-chases for 2 to 4.
                    if (n < 0.5f)
                    {
                        job = JOB_SHOOT_CHASE;
                        jobFrame = Rand.GetRandomFloat(1, 3);
                    }
                    else if (n < 0.8f)
                    {
                        job = JOB_MELEE_JUMP_CHASE;
                        jobFrame = Rand.GetRandomFloat(2, 4);
                    }
                    else
                    {
                        job = JOB_AVOID;
                        jobFrame = Rand.GetRandomFloat(1, 2);
                    }
                    // The target is chosen again only when a new job is picked.
                    targ = FindTarg(c);
                }
            }

            // This comes last, so the base update acts on the job chosen above.
            base.Update(c, Id, map);
        }
    }
}
