/*
 * A particle that homes in on a flower's position. When it is created, reset or received from the
 * network, it asks Game1.ItemFinder for the "AnyFlower" location. Each update it steers toward
 * that point, leaves a mote trail, and then runs the base particle update. If the finder returns
 * Vector2.Zero, frame is cut from 6 to .25 instead.
 */
using Microsoft.Xna.Framework;
using PririRex.CharClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class Finder : Particle
    {
        Vector2 Target;

        public Finder(Vector2 loc, Vector2 traj, int owner)
        {
            this.PType = Particle.PARTICLE_FINDER;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 6f;
            Exists = true;
            Recycle = true;
            findATarget();
        }
        /// <summary>
        /// Reads location, trajectory and owner in the same order NetWrite writes them after its
        /// header. The packet type, particle type and Background bytes must already have been read
        /// before this constructor runs.
        /// </summary>
        public Finder(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                            NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                        NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            frame = 6f;
            Exists = true;
            findATarget();
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_FINDER);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.Y));
            writer.Write(NetPacker.IntToSbyte(this.owner));
        }

        public override void Update(float gameTime, PririRex.MapClasses.Map map, ParticleManager pMan, Character[] c)
        {
            setTrajectory();
            pMan.AddMoteTrail(17, location);  

            base.Update(gameTime, map, pMan, c);
        }


        /// <summary>
        /// Each axis is set on its own to plus or minus 200 toward the target, and an axis already
        /// equal to the target keeps its old speed. From (0,0) toward (100,500), it moves at
        /// (200,200) until X passes 100. X then flips to -200, so it swings around the target's X
        /// while Y keeps closing.
        /// </summary>
        private void setTrajectory()
        {
            if (location.X > Target.X)
                trajectory.X = -200;
            if (location.X < Target.X)
                trajectory.X = 200;
          
            if (location.Y > Target.Y)
               trajectory.Y = -200;
            if (location.Y < Target.Y)
                trajectory.Y = 200;
           
        }

        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 6f;
            Exists = true;
            findATarget();
        }

        private void findATarget()
        {
            Target = Game1.ItemFinder("AnyFlower");
            if (Target == Vector2.Zero)
            {
                frame = .25f;
            }
        }
    }
}
