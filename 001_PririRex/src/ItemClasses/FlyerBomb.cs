/*
 * Implements a breakable map bomb with a fuse. Each UpdateExtras call burns Fuse down by the frame
 * time and shows a mote trail during its last second. It detonates when the fuse runs out or
 * damage drops BreakPoints below 20, then hands a bomb blast and an explosion effect to the
 * ParticleManager and calls KillMe.
 */
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    class FlyerBomb : Item
    {
        bool Explode = false;
        float Fuse=1.5f;
        public FlyerBomb(Map map, Vector2 Loc):base(map,Loc)
        {
            Name = "Flyerbomb";

            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            MapItem = true;
            AutoUse = false;
            InstantUse = false;
            ReUseable = false;
            InfinateUse = false;
            Immovable = false;
            UnYeilding = false;
            Exists = true;
            PhasedAnimation = false;
            Floating = false;
            StagedAnimation = false;
            Charges = 0;

            Breakable = true;
            BreakPoints = 50;
            

            Description = "It's an egg flyers bomb";

            Animation.Path = @"items/flyerbomb";
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;

            State = ItemState.Air;
            Etheral = false;

            OnMap = true;

        }

        public override void AnimationEvent(int EventNum)
        {
      
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {
            base.UpdateExtras(pMan);
            Fuse -= Game1.FrameTime;

            // Fuse starts at 1.5, so the trail begins after 0.5 seconds of frame time and appears
            // 20 units above the item.
            if(Fuse > 0 && Fuse < 1)
                pMan.AddMoteTrail(5, new Vector2(MapLocation.X, MapLocation.Y - 20));
            if (Fuse <= 0)
                Explode = true;

            if (Explode || BreakPoints <20)
            {
                Explode = false;
                // Adding 100 to both values moves them out of the trigger range, so an update
                // before removal does not detonate again.
                BreakPoints += 100;
                Fuse += 100;                
                // The owner id passed is negative: MyItemRef 3 passes -4.
                pMan.DetonateBomb(MapLocation, -(MyItemRef + 1), 1f);
                pMan.MakeExplosion(new Vector2(MapLocation.X, MapLocation.Y - 30), 1f);
                KillMe();
            }
        }
    }
}
