using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.AI
{
    /// <summary>
    /// A gnome that charges: once it has seen its target it runs through it attacking, jumping
    /// whatever blocks the way.
    /// </summary>
    class GnomeCharger : AI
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
                    // Job weights: 50% charge, 30% jumping charge, 20% melee chase.
                    float n = Rand.GetRandomFloat(0, 1);
                    if (n < 0.5f)
                        job = JOB_CHARGE;
                    else if (n < 0.8f)
                        job = JOB_JUMP_CHARGE;
                    else
                        job = JOB_MELEE_CHASE;
                    jobFrame = Rand.GetRandomFloat(2, 4);
                    targ = FindTarg(c);
                }
            }

            base.Update(c, Id, map);
        }
    }
}
