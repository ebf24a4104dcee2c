using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.AI
{
    /// <summary>
    /// Patrols until it has seen its target with gnome vision, then mostly runs in to hit it.
    /// </summary>
    class Gnome : AI
    {
        public override void Update(Character[] c, int Id, Map map)
        {
            me = c[Id];

            CheckRaiseAwareness(c, GnomeVision);

            if (Status == AlertState.Passive)
            {
                job = JOB_PATROL;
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
                    // Job weights: 70% melee chase, 20% melee chase that jumps obstacles, 10%
                    // idle; a gnome never backs off.
                    float n = Rand.GetRandomFloat(0, 1);
                    if (n < 0.7f)
                    {
                        job = JOB_MELEE_CHASE;
                        jobFrame = Rand.GetRandomFloat(2, 4);
                    }
                    else if (n < 0.9f)
                    {
                        job = JOB_MELEE_JUMP_CHASE;
                        jobFrame = Rand.GetRandomFloat(2, 4);
                    }
                    else
                    {
                        job = JOB_IDLE;
                        jobFrame = Rand.GetRandomFloat(0.5f, 1);
                    }
                    targ = FindTarg(c);
                }
            }

            base.Update(c, Id, map);
        }
    }
}
