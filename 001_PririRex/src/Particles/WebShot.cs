/*
 * A web projectile particle, built locally or from a network packet and written back in the same
 * order. Each update it checks for character, item and map hits and zeroes frame on any of them.
 * It also leaves a stationary Webs particle at its current position, reusing a recycled one when
 * the manager has any. Reset reinitialises a recycled instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;

using PririRex.Net;
using PririRex.MapClasses;
using PririRex.CharClasses;

namespace PririRex.Particles
{
    class WebShot : Particle
    {
        public WebShot(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_WEBSHOT;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 1;
            Exists = true;
            Recycle = true;
        }


        /// <summary>
        /// Unlike Bullet, the owner arrives as a single signed byte, so the field order and the
        /// one-byte owner here must stay in step with NetWrite.
        /// </summary>
        public WebShot(PacketReader reader)
        {
            //1 float
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            //1 float
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            //1 sbyte
            owner = NetPacker.SbyteToInt(reader.ReadSByte());

            frame = 1f;

            Exists = true;
        }

        //NetSize = 1 + 1 + 1 + 4 + 4 + 1 = 12

        #region Lime Methods
        public override void NetWrite(PacketWriter writer)
        {
            //1 byte/bool
            writer.Write((byte)PacketType.Particle);
            //1 byte/bool
            writer.Write(Particle.PARTICLE_WEBSHOT);
            //1 byte/bool
            //also 1 byte
            writer.Write(Background);

            //1 floats
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));

            //1 floats
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));

            //1 sbyte
            writer.Write(NetPacker.IntToSbyte(owner));
        }
        #endregion


        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            if (HitManager.CheckHit(this, c, pMan))
            {
                frame = 0;
            }
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan))
            {
                frame = 0;
            }
            // A map collision here only zeroes frame; no dust is spawned.
            if (map.CheckParticleCol(this.location))
            {
                frame = 0;
            }

            // A Webs particle is added on every update, hit or not; checking recycleTotal first
            // lets a pooled one be reset instead of a new one being allocated.
            if (pMan.recycleTotal[Particle.PARTICLE_WEBS] > 0)
                pMan.getRecycledParticle(Particle.PARTICLE_WEBS, 512).Reset(location, Vector2.Zero, 1f, 1f, 1f, 0.6f, 0.4f, 0);
            else
                pMan.AddParticle(new Webs(location, Vector2.Zero, 1f, 1f, 1f, 0.6f, 0.4f, 0));


            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Restores the per-shot fields for a recycled instance; PType and Recycle keep their
        /// earlier values.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 1;
            Exists = true;
        }



    }
}
