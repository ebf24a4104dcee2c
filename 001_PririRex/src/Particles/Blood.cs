/*
 * Defines a tinted blood droplet that falls under gravity, turns to face its direction of travel
 * and is drawn as a stretched streak. It can be built from values, rebuilt from a network packet,
 * written with NetWrite, or reset for reuse. The packet constructor reads fields in the same order
 * NetWrite writes them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.CharClasses;
using PririRex.MapClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    public class Blood:Particle
    {
        /// <summary>
        /// Rotation starts aligned with traj. Frame starts at a random value in 0.3–0.7, which sets
        /// the starting fade in Draw.
        /// </summary>
        public Blood(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
            : base()
        {
            PType = parType.blood;
            location = loc;
            trajectory = traj;
            this.r=r;
            this.g=g;
            this.b = b;
            this.a = a;
            this.size = size;
            flag = icon;
            owner = -1;
            Exists = true;

            rotation = GlobalFunctions.GetAngle(Vector2.Zero, trajectory);
            frame = Rand.GetRandomFloat(0.3f, 0.7f);
            Recycle = true;
        }

        /// <summary>
        /// Expects the reader to be past the packet type, particle type and Background that
        /// NetWrite writes first. Colours travel as single bytes and positions as shorts.
        /// </summary>
        public Blood(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            flag = NetPacker.SbyteToInt(reader.ReadSByte());

            owner = -1;
            Exists = true;

            rotation = GlobalFunctions.GetAngle(Vector2.Zero, trajectory);
            frame = Rand.GetRandomFloat(0.3f, 0.7f);
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)(PacketType.Particle));
            writer.Write(parType.blood);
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

        /// <summary>
        /// Adds 100 units per second of downward speed and pulls horizontal speed back toward the
        /// -10..10 band at 200 per second. For example, X 50 with gameTime 0.016 becomes 46.8,
        /// while an X already inside the band is left alone.
        /// </summary>
        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            trajectory.Y += gameTime * 100f;

            if (trajectory.X < -10f)
                trajectory.X += gameTime * 200f;
            if (trajectory.X > 10f)
                trajectory.X -= gameTime * 200f; 

            rotation = GlobalFunctions.GetAngle(Vector2.Zero, trajectory);

            base.Update(gameTime, map, pMan,c);
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {            
            // Icons are 64-pixel cells along the top row of the sheet, so flag 2 picks x 128.
            Rectangle icon = new Rectangle(flag * 64, 0, 64, 64);

            // Alpha rises as frame climbs to 0.9 and then falls to zero at 1, so frame 0.45 and
            // frame 0.95 both give 0.5.
            float ghostAlpha;
            if (frame > 0.9f)
                ghostAlpha = (1f - frame) * 10f;
            else
                ghostAlpha = frame / 0.9f;

            // Origin 32,32 centres the cell, and the scale makes it twice size along its rotation
            // and half size across.
            sprite.Draw(spritesTex, GameLoction, icon, new Color(new Vector4(r, g, b, a * ghostAlpha)),
                rotation, new Vector2(32f, 32f), new Vector2(size * 2f, size * 0.5f), SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Reuses a pooled particle; owner, PType and Recycle are not touched and keep their
        /// earlier values.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
        {
            location = loc;
            trajectory = traj;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            flag = icon;
            Exists = true;

            rotation = GlobalFunctions.GetAngle(Vector2.Zero, trajectory);
            frame = Rand.GetRandomFloat(0.3f, 0.7f);
        }
    }
}
