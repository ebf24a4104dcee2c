/*
 * Keeps a tinted web strand particle that is built locally, reused through Reset, or rebuilt from
 * a network packet. The local constructor and Reset share one setup path. Reset fills position,
 * heading, colour, size and the icon flag and gives a random spin; the constructor only sets the
 * type, an owner of -1 and the recycle mark before calling it. NetWrite sends the same fields
 * packed, and the reader constructor reads them back in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    /// <summary>
    /// A strand of web a web shot leaves hanging behind it; it fades away over two seconds.
    /// </summary>
    class Webs : Particle
    {
        public Webs(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
        {
            PType = Particle.PARTICLE_WEBS;
            owner = -1;
            // Only this constructor sets PType, owner and Recycle; Reset leaves them alone, so a
            // reused strand keeps them.
            Recycle = true;
            Reset(loc, traj, r, g, b, a, size, icon);
        }

        /// <summary>
        /// Reads the fields in the order NetWrite writes them after the header.
        /// </summary>
        public Webs(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            // Each colour channel and alpha arrives in one byte through ByteToTinyFloat, while
            // size takes a 16-bit short.
            r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            flag = NetPacker.SbyteToInt(reader.ReadSByte());
            owner = -1;
            // 6.28 is about 2π, so the strand may start at any angle in a full turn. Rotation is
            // not in the packet, so each machine picks its own angle.
            rotation = Rand.GetRandomFloat(0f, 6.28f);
            frame = 2f;
            Exists = true;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_WEBS);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.TinyFloatToByte(r));
            writer.Write(NetPacker.TinyFloatToByte(g));
            writer.Write(NetPacker.TinyFloatToByte(b));
            writer.Write(NetPacker.TinyFloatToByte(a));
            writer.Write(NetPacker.SmallFloatToShort(size));
            writer.Write(NetPacker.IntToSbyte(flag));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Alpha follows the life left, from a at two seconds down to nothing.
            sprite.Draw(spritesTex, GameLoction, new Rectangle(384, 64, 64, 64), new Color(new Vector4(r, g, b, a * frame / 2f)), rotation, new Vector2(32, 32), size, SpriteEffects.None, 1f);
        }

        public override void Reset(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
        {
            location = loc;
            trajectory = traj;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            // The icon argument is kept in flag, which NetWrite sends as the last field.
            flag = icon;
            rotation = Rand.GetRandomFloat(0f, 6.28f);
            // Frame starts at 2, the value Draw divides by, so a fresh strand draws at its full
            // alpha a.
            frame = 2f;
            Exists = true;
        }
    }
}
