/*
 * A bomb particle that can be sent over the network and rebuilt from a packet. NetWrite writes a
 * packet-type byte, the particle type, the Background value, then location, trajectory and owner.
 * The packet constructor reads only the last three, so the caller must already have read the
 * leading fields. Each update checks for hits on characters and on map items before the base
 * particle update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;
using PririRex.Particles;

namespace PririRex.Particles
{
    class Bomb: Particle
    {
        public Bomb(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_BOMB;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            // The starting frame value; both hit checks in Update set it to 0.
            frame = .15f;
            Exists = true;
            Recycle = true;
        }//public Bomb(Vector2 loc, Vector2 traj, int owner)

        /// <summary>
        /// Fields are read in the same order NetWrite writes them: location X and Y, trajectory X
        /// and Y, then owner, each as packed 16-bit or signed-byte values.
        /// </summary>
        public Bomb(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                     NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                       NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            frame = .15f;
            Exists = true;
        }//public Bomb(PacketReader reader)

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle); //netType
            writer.Write(Particle.PARTICLE_BOMB);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.IntToSbyte(owner));
        }//public override void NetWrite(PacketWriter writer)

        public override void Update(float gameTime, Map map, ParticleManager pMan, PririRex.CharClasses.Character[] c)
        {
            // Both checks always run, so one update can hit a character and an item at once.
            if (HitManager.CheckHit(this, c, pMan))
               frame = 0f;
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan))
               frame = 0f; 
            
            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Reuses a pooled bomb with the same values as the first constructor; PType and Recycle
        /// keep their earlier settings.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = .15f;
            Exists = true;
        }
    }//class Bomb: Particle
}//namespace PririRex.Particles
