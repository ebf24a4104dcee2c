/*
 * An invisible, one-shot hit probe. On its update it runs HitManager's checks against every
 * character and every item, then calls KillMe before the base update. Owner and flag are stored on
 * the particle so the hit checks can read them. Both are packed into signed bytes through
 * NetPacker for network play.
 */
using Microsoft.Xna.Framework;
using PririRex.CharClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class HitPlayers : Particle
    {
        
        public HitPlayers(Vector2 loc, Vector2 traj, int owner, int flag)
        {
            this.PType = Particle.PARTICLE_HITPLAYERS;
            this.location = loc;
            this.trajectory = traj;
            this.Owner = owner;
            this.flag = flag;
            this.Exists = true;
            this.frame = (.5f);
            this.Recycle = true; 
        }
        public HitPlayers(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                        NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                     NetPacker.ShortToBigFloat(reader.ReadInt16()));
            // Reads owner and then flag in the same order NetWrite writes them, after the header
            // bytes the caller has already read.
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            flag = NetPacker.SbyteToInt(reader.ReadSByte());
            Exists = true;
            frame = (.5f);
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_HITPLAYERS);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.Y));
            writer.Write(NetPacker.IntToSbyte(this.owner));
            writer.Write(NetPacker.IntToSbyte(flag));
        }

        public override void Update(float gameTime, PririRex.MapClasses.Map map, ParticleManager pMan, Character[] c)
        {
            HitManager.CheckHit(this, c, pMan);
            HitManager.CheckItemHit(this, Game1.iManager.Items, pMan);

            // KillMe is called right after the checks and before base.Update. The hit tests
            // therefore run on the same update the particle is marked for removal.
            KillMe();
            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Draws nothing, so the probe is never seen on screen.
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch sprite, Microsoft.Xna.Framework.Graphics.Texture2D spritesTex)
        {
            
        }


        /// <summary>
        /// Unlike the constructor, Reset assigns Owner rather than owner, and it leaves Recycle
        /// unchanged.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, int owner, int flag)
        {
            location = loc;
            trajectory = traj;
            Owner = owner;
            this.flag = flag;
            Exists = true;
            frame = (.5f);
        }
    }
}
