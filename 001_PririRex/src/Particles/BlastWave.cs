/*
 * Defines the blast wave particle, which is either created locally or rebuilt from a network
 * packet. On each update it checks for hits on characters and items before the shared particle
 * update runs. Reset reinitialises a recycled instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class BlastWave : Particle
    {
       
        public BlastWave(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_BLASTWAVE;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 0.1f;
            Exists = true;
            Recycle = true;
        }
        /// <summary>
        /// Reads the fields that NetWrite writes after its three header values, in the same order:
        /// location and trajectory as packed shorts, then the owner as a signed byte. Copies built
        /// from a packet start at frame 0.2.
        /// </summary>
        public BlastWave( PacketReader reader)//netpack
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            frame = 0.2f;
            Exists = true;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_BLASTWAVE);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));

            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));

            writer.Write(NetPacker.IntToSbyte(owner));

        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // A hit on any character or item sets frame to 0 before the base update runs.
            if (HitManager.CheckHit(this, c, pMan)) frame = 0;
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan)) frame = 0;

            base.Update(gameTime, map, pMan, c);
            
        }
        /// <summary>
        /// Restores the constructor's state on a recycled instance; PType and Recycle keep their
        /// values.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 0.1f;
            Exists = true;
        }

    }
}
