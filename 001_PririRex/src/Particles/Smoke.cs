/*
 * A tinted smoke puff whose colour, alpha, size and icon come from the caller. The icon picks a
 * 64-pixel cell from the top row of the sprite sheet. Once frame is below .5, Update damps rising
 * and sideways motion before the base update runs. Draw dims the colour and grows the sprite as
 * frame gets smaller, and fades alpha in near frame 1. The network form packs the colour channels
 * into bytes, size into a short and the icon into a signed byte. They are read back in the same
 * order.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;
using PririRex.MapClasses;
using PririRex.CharClasses;

namespace PririRex.Particles
{
    public class Smoke : Particle
    {
        public Smoke(Vector2 location, Vector2 trajectory, float r, float g, float b, float a, float size, int icon)
        {
            this.PType = Particle.PARTICLE_SMOKE;
            this.location = location;
            this.trajectory = trajectory;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            this.flag = icon;
            this.owner = -1;
            this.Exists = true;
            this.frame = 1;
            this.Recycle = true;
        }

        public Smoke(PacketReader reader)
        {
            this.location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                        NetPacker.ShortToBigFloat(reader.ReadInt16()));
            this.trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                     NetPacker.ShortToBigFloat(reader.ReadInt16()));
            // The channels are read in r, g, b, a order, matching NetWrite. Each is unpacked from
            // a single byte, so the precision is that of NetPacker's byte form.
            this.r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            this.g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            this.b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            this.a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            this.size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            this.flag = NetPacker.SbyteToInt(reader.ReadSByte());
            this.owner = -1;
            this.Exists = true;
            this.frame = 1;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_SMOKE);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.Y));
            writer.Write(NetPacker.TinyFloatToByte(this.r));
            writer.Write(NetPacker.TinyFloatToByte(this.g));
            writer.Write(NetPacker.TinyFloatToByte(this.b));
            writer.Write(NetPacker.TinyFloatToByte(this.a));
            writer.Write(NetPacker.SmallFloatToShort(this.size));
            writer.Write(NetPacker.IntToSbyte(this.flag));
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // Drag applies only when frame is below .5. Upward Y speed beyond -10 is reduced by
            // 500 per unit of gameTime, and X speed beyond ±10 is reduced by 150. Speeds within
            // ±10, and any downward Y, are left alone. For example, Y at -100 with gameTime .1
            // becomes -50.
            if (frame < .5f)
            {
                if (trajectory.Y < -10f)
                    trajectory.Y += gameTime * 500;
                if (trajectory.X < -10f)
                    trajectory.X += gameTime * 150;
                if (trajectory.X > 10)
                    trajectory.X -= gameTime * 150;
            }

            base.Update(gameTime, map, pMan, c);
        }
        /// <summary>
        /// Draw this particle.
        /// </summary>
        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            Rectangle source = new Rectangle(flag * 64, 0, 64, 64);
            // The fade rises from 0 at frame 1 to 1 at frame .9, then falls linearly to 0 at frame
            // 0. For example, at frame .95 the fade is .5, and at frame .45 it is also .5.
            float fade;

            // fade in/out
            if (frame > .9f)
                fade = (1 - frame) * 10;
            else
                fade = frame / .9f;

            // The colour channels are scaled by frame, and the size grows by 1 - frame. At frame
            // .5 with size 1, the puff draws at scale 1.5 with half-strength colour.
            sprite.Draw(spritesTex, GameLoction,
                source,
                new Color(new Vector4(frame * r, frame * g, frame * b, a * fade)),
                rotation,
                new Vector2(32, 32),
                size + (1 - frame),
                SpriteEffects.None,
                1f);
        }


        /// <summary>
        /// Reset leaves owner and rotation as they were and restarts frame at 1.
        /// </summary>
        public override void Reset(Vector2 location, Vector2 trajectory, float r, float g, float b, float a, float size, int icon)
        {
            this.location = location;
            this.trajectory = trajectory;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            this.flag = icon;
            this.Exists = true;
            this.frame = 1;
        }
    }
}
