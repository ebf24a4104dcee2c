/*
 * Picks a new behaviour for a fairy whenever its current job has run out, then hands the rest of
 * the update to the base AI. The job depends on a random roll and on whether the fairy is in the
 * air, and each job gets its own random length in jobFrame.
 */
using Microsoft.Xna.Framework;
using PririRex;
using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.AI
{
    class Fairy : AI
    {
        public override void Update(Character[] c, int Id, Map map)
        {
            me = c[Id];

            // A negative jobFrame means the last job has ended, so a new one is rolled; otherwise
            // the current job carries on untouched.
            if (jobFrame < 0)
            {
                float pick = Rand.GetRandomFloat(0, 1);

                // Rolls below 0.6 give a chase job, 0.6 up to 0.8 an avoid job, and the rest idle;
                // a roll of 0.7, for example, gives an avoid job.
                if (pick < 0.6f)
                {
                    if (me.State == CharState.Air)
                    {
                        job = JOB_FLOAT_CHASE; //fly
                    }
                    else
                    {
                        job = JOB_MELEE_CHASE; //run
                    }
                    jobFrame = Rand.GetRandomFloat(2, 4);
                    targ = FindTarg(c);
                }
                else if (pick < 0.8f)
                {
                    if (me.State == CharState.Air)
                    {
                        job = JOB_FLOAT_AVOID; //glide
                    }
                    else
                    {
                        job = JOB_AVOID; //walk
                    }
                    jobFrame = Rand.GetRandomFloat(1, 2);
                    targ = FindTarg(c);
                }
                else //kinda the same as idle job.
                {
                    // Idle does not call FindTarg, so targ keeps whatever the last chase or avoid
                    // job found.
                    job = JOB_IDLE; //idle
                    jobFrame = Rand.GetRandomFloat(0.5f, 1);
                }
            }

            base.Update(c, Id, map);
        }
    }
}
