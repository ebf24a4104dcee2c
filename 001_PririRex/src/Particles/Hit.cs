/*
 * Creates an invisible particle that tests for hits against characters and items at its location
 * on its first update and then removes itself. It can be recycled through Reset and sent over the
 * network; the reading constructor expects the reader to be past the packet type, PType and
 * Background that NetWrite puts first.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Net;
using PririRex.CharClasses;
using PririRex.MapClasses;
using PririRex.Audio;

namespace PririRex.Particles
{
    public class Hit : Particle
    {
        public Hit(Vector2 loc, Vector2 traj, int owner, int flag)
        {
            PType = Particle.PARTICLE_HIT;//Required.
            //This is also where you need to add the particle to "ParticleManager.PacketParticle()" 

            //Required
            location = loc;
            trajectory = traj;
            Owner = owner;
            this.flag = flag;

            Exists = true;
            frame = 0.5f;

            Recycle = true;
        }

        public Hit(PacketReader reader) //Reads from a packet
        {

            // Fields are read in NetWrite's order: location, trajectory, then owner and flag.
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            flag = NetPacker.SbyteToInt(reader.ReadSByte());

            Exists = true;
            frame = 0.5f;
        }

        public override void NetWrite(PacketWriter writer)
        {
            //Required
            writer.Write((byte)PacketType.Particle);
            writer.Write(PType);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            // Owner and flag each go out as one signed byte, so both need to fit that range to
            // arrive unchanged.
            writer.Write(NetPacker.IntToSbyte(owner));
            writer.Write(NetPacker.IntToSbyte(flag));
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // Both checks run before KillMe, so the hit is tested exactly once.
            HitManager.CheckHit(this, c, pMan);
            HitManager.CheckItemHit(this, Game1.iManager.Items, pMan);
            KillMe();

            base.Update(gameTime, map, pMan, c);
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Nothing is drawn; the particle exists only to carry the hit test.
            return;
        }

        public override void Reset(Vector2 loc, Vector2 traj, int owner, int flag)
        {
            location = loc;
            trajectory = traj;
            Owner = owner;
            this.flag = flag;

            Exists = true;
            frame = 0.5f;
        }
    }
}
