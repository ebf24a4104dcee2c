/*
 * Defines a coloured star particle with a random size and a random trajectory chosen within given
 * ranges, optionally pulled down by gravity. Draw rotates it by frame and shrinks it once frame
 * drops below 1. Only the ranges and settings are sent over the network, so each receiver picks
 * its own trajectory and size. Reset reuses a recycled star with new settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class Star : Particle
    {
        /// <summary>
        /// Upper bound for the random size; the lower bound is 0.1.
        /// </summary>
        float maxSize;
        /// <summary>
        /// Starting value of frame, kept so that it can be sent over the network.
        /// </summary>
        float TFrame;
        Vector2 maxTraj;
        Vector2 minTraj;
        bool Gravity;
        /// <summary>
        /// Size chosen at creation, used as the base when Draw shrinks the star.
        /// </summary>
        float startSize = 0;

        public Star(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj, Vector2 MaxTraj, bool gravity)
        {
            PType = Particle.PARTICLE_STAR;
            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;
            location = loc;
            // Each component is picked separately. For example, MinTraj (-50, -100) and MaxTraj
            // (50, -20) give an X between -50 and 50 and a Y between -100 and -20.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            Owner = -1;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            Exists = true;
            frame = TFrame;
            Additive = false;
            startSize = size;
            Recycle = true;
        }
        /// <summary>
        /// Reads fields in the order that NetWrite writes them after its header. Colour, TFrame and
        /// maxSize each arrive as a single byte through NetPacker.
        /// </summary>
        public Star(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            minTraj = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            maxTraj = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            TFrame = NetPacker.ByteToTinyFloat(reader.ReadByte());
            maxSize = NetPacker.ByteToTinyFloat(reader.ReadByte());
            Gravity = reader.ReadBoolean();
            // Trajectory and size are picked again here rather than received, so a star built from
            // a packet differs from the sender's star.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            Owner = -1;
            Exists = true;
            frame = TFrame;
            Additive = false;
            startSize = size;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_STAR);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.TinyFloatToByte(r));
            writer.Write(NetPacker.TinyFloatToByte(g));
            writer.Write(NetPacker.TinyFloatToByte(b));
            writer.Write(NetPacker.TinyFloatToByte(a));
            writer.Write(NetPacker.BigFloatToShort(minTraj.X));
            writer.Write(NetPacker.BigFloatToShort(minTraj.Y));
            writer.Write(NetPacker.BigFloatToShort(maxTraj.X));
            writer.Write(NetPacker.BigFloatToShort(maxTraj.Y));
            writer.Write(NetPacker.TinyFloatToByte(TFrame));
            writer.Write(NetPacker.TinyFloatToByte(maxSize));
            writer.Write(Gravity);
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Below frame 1, the size scales with frame: a startSize of 0.8 at frame 0.5 draws at
            // 0.4. Draw also uses frame as the rotation.
            if (frame < 1)
            {
                size = startSize * frame;
            }
            sprite.Draw(spritesTex, GameLoction,
                       new Rectangle(384, 128, 64, 64),
                       new Color(r, g, b, a),
                       frame, new Vector2(32, 32), size, SpriteEffects.None, 1);
        }
        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // With gravity on, FrameTime times Game1.Gravity is added to the vertical speed before
            // the base update.
            if (Gravity) trajectory.Y += Game1.FrameTime * Game1.Gravity;
            base.Update(gameTime, map, pMan, c);
        }
        /// <summary>
        /// Picks a new trajectory and size just as the constructor does; Owner, Additive and
        /// Recycle keep their earlier values.
        /// </summary>
        public override void Reset(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj, Vector2 MaxTraj, bool gravity)
        {
            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;
            location = loc;
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            Exists = true;
            frame = TFrame;
            startSize = size;
        }
    }
}
