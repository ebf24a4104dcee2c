/*
 * Defines a recyclable blood particle that draws one 64-pixel cell of a sprite strip, with its
 * colour, size and fade. It is built either from explicit values or from a network packet.
 * NetWrite first writes a packet type, the particle id and Background. It then writes the payload
 * in exactly the order the PacketReader constructor reads it back, so the two must change
 * together. Reset refills a pooled instance in place of allocating a new one.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

namespace PririRex.Particles
{
    public class BloodDust : Particle
    {
        /// <summary>
        /// Creates some blood on death.
        /// </summary>
        /// <param name="loc"></param>
        public BloodDust(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
        {
            location = loc;
            trajectory = traj;
            // NetWrite writes this same constant as the particle id.
            PType = Particle.PARTICLE_BLOOD_DUST;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            // Draw uses flag as the strip column: icon 3 selects the source rectangle starting at
            // x 192.
            flag = icon;
            Owner = -1;
            Exists = true;
            frame = 1;
            Recycle = true;
        }

        /// <summary>
        /// Loads this particle rendition from a net packet
        /// </summary>
        /// <param name="reader"></param>
        public BloodDust(PacketReader reader)
        {
            // Location and trajectory arrive as 16-bit values, colour channels as single bytes,
            // size as a short and the icon as a signed byte, matching NetWrite's payload order.
            location = new Vector2(Net.NetPacker.ShortToBigFloat(reader.ReadInt16()), Net.NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(Net.NetPacker.ShortToBigFloat(reader.ReadInt16()), Net.NetPacker.ShortToBigFloat(reader.ReadInt16()));
            r = Net.NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = Net.NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = Net.NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = Net.NetPacker.ByteToTinyFloat(reader.ReadByte());
            size = Net.NetPacker.ShortToSmallFloat(reader.ReadInt16());
            flag = Net.NetPacker.SbyteToInt(reader.ReadSByte());

            owner = -1; //No one owns me
            Exists = true;
            // A frame of 1 draws at the full alpha given by a.
            frame = 1.0f;
        }

        /// <summary>
        /// Adds this Particles unique data to the packet
        /// </summary>
        /// <param name="writer"></param>
        public override void NetWrite(PacketWriter writer)
        {
            // These three header fields come before the payload that the packet constructor reads.
            writer.Write((byte)Net.PacketType.Particle);
            writer.Write(Particle.PARTICLE_BLOOD_DUST);
            writer.Write(Background);
            writer.Write(Net.NetPacker.BigFloatToShort(location.X));
            writer.Write(Net.NetPacker.BigFloatToShort(location.Y));
            writer.Write(Net.NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(Net.NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(Net.NetPacker.TinyFloatToByte(r));
            writer.Write(Net.NetPacker.TinyFloatToByte(g));
            writer.Write(Net.NetPacker.TinyFloatToByte(b));
            writer.Write(Net.NetPacker.TinyFloatToByte(a));
            writer.Write(Net.NetPacker.SmallFloatToShort(size));
            writer.Write(Net.NetPacker.IntToSbyte(flag));
        }

        /// <summary>
        /// Draw the image
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="spritesTex"></param>
        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // The alpha is a times frame, so a = 0.8 with frame 0.5 draws at 0.4. The origin (32,
            // 32) centres the 64×64 cell, so rotation and scaling pivot on the particle's centre.
            sprite.Draw(spritesTex, GameLoction, new Rectangle(flag * 64, 0, 64, 64), new Color(new Vector4(r, g, b, a * frame)), rotation, new Vector2(32, 32), size, SpriteEffects.None, 1.0f);
        }


        /// <summary>
        /// Resets the item data
        /// </summary>
        /// <param name="loc"></param>
        public override void Reset(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon)
        {
            // PType, Owner, Recycle and rotation are left as they were from the previous use.
            location = loc;
            trajectory = traj;
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
            this.size = size;
            flag = icon;

            // These are restored so a recycled particle is alive and fully opaque again.
            Exists = true;
            frame = 1.0f;
        }
    }
}
