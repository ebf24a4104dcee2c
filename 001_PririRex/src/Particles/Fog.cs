/*
 * A fog particle: a large, additive puff that drifts right and up, using a cell picked at random
 * from four 64-pixel cells in the top sprite row. The local constructor, the network constructor
 * and Reset each randomise its size, cell and rotation. NetWrite sends only the particle header
 * and its position, and the PacketReader constructor rebuilds it from that position. Draw fades
 * the puff in and out through a sine of its frame value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.MapClasses;
using PririRex.Net;

namespace PririRex.Particles
{
    public class Fog : Particle
    {
        public Fog(Vector2 loc)
        {
            PType = (int)ParticleType.FOG;
            location = loc;
            trajectory = new Vector2(80, -30);
            // Scale is from 6 to 8 times the 64-pixel cell. flag comes from Next(0, 4), so the
            // cell is 0 to 3 and never 4.
            size = Rand.GetRandomFloat(6, 8);
            flag = Rand.GetRandomInt(0, 4);
            Owner = -1;
            Exists = true;
            // Starting at 2π makes the Draw alpha sin(π)*0.2 = 0, so the puff starts invisible.
            // Alpha peaks at 0.2 when frame reaches π.
            frame = (float)Math.PI * 2;
            Additive = true;
            rotation = Rand.GetRandomFloat(0, 6.28f);
            Recycle = true;

        }

        /// <summary>
        /// This constructor reads only the two position shorts, so the three leading fields that
        /// NetWrite sends must already have been read from the packet.
        /// </summary>
        public Fog(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(80, -30);
            size = Rand.GetRandomFloat(6, 8);
            flag = Rand.GetRandomInt(0, 4);
            Owner = -1;
            Exists = true;
            frame = (float)Math.PI * 2;
            Additive = true;
            rotation = Rand.GetRandomFloat(0, 6.28f);
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)NetMessageType.NEW_PARTICLE);
            writer.Write((byte)ParticleType.FOG);
            writer.Write(Background);
            // Positions are packed into 16-bit values through NetPacker, which matches
            // ShortToBigFloat in the reader constructor.
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
        }



        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            sprite.Draw(spritesTex, GameLoction, new Rectangle(flag * 64, 0, 64, 64), new Color(new Vector4(1, 1, 1, (float)Math.Sin(frame / 2) * 0.2f)), rotation + frame / 4, new Vector2(32, 32), size, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Reset prepares the particle for reuse. It does not change Owner, Additive or Recycle.
        /// </summary>
        public override void Reset(Vector2 loc)
        {
            location = loc;
            trajectory = new Vector2(80, -30);
            size = Rand.GetRandomFloat(6, 8);
            flag = Rand.GetRandomInt(0, 4);
            Exists = true;
            frame = (float)Math.PI * 2;
            rotation = Rand.GetRandomFloat(0, 6.28f);
        }
    }
}
