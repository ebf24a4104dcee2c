/*
 * A snowflake particle: small and opaque, drifting right and down at a random speed and drawn from
 * one fixed sprite cell. The constructors and Reset randomise its speed and size and set frame to
 * 6.5π. Draw shrinks the flake in proportion to frame once frame drops below 1. NetWrite and the
 * PacketReader constructor exchange only the position, the same way as the fog particle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class Snow : Particle
    {
        float startSize = 0;
        /// <summary>
        /// The spin rate is chosen once per instance when the field is initialised. Reset does not
        /// re-roll it, so a recycled flake keeps its spin rate.
        /// </summary>
        float rotationAdd = Rand.GetRandomFloat(1, 2);

        public Snow(Vector2 loc)
        {
            PType = (int)ParticleType.SNOW1;
            location = loc;
            // Horizontal drift is from 5 to 15 and the fall speed is from 20 to 50.
            trajectory = new Vector2(Rand.GetRandomFloat(5, 15), Rand.GetRandomFloat(20, 50));
            size = Rand.GetRandomFloat(0.2f, 0.5f);
            Owner = -1;
            Exists = true;
            frame = (float)Math.PI * 6.5f;
            Additive = false;
            rotation = Rand.GetRandomFloat(0, 6.28f);
            // The original size is kept so that Draw can scale from it after size has been
            // overwritten.
            startSize = size;

            Recycle = true;
        }

        public Snow(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(Rand.GetRandomFloat(5, 15), Rand.GetRandomFloat(20, 50));
            size = Rand.GetRandomFloat(0.2f, 0.5f);
            Owner = -1;
            Exists = true;
            frame = (float)Math.PI * 6.5f;
            Additive = false;
            rotation = Rand.GetRandomFloat(0, 6.28f);
            startSize = size;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)NetMessageType.NEW_PARTICLE);
            writer.Write((byte)ParticleType.SNOW1);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Below 1, frame works as a shrink factor. For example, a frame of 0.5 with a
            // startSize of 0.4 gives a size of 0.2, and a frame of 0 gives a size of 0.
            if (frame < 1)
            {
                size = startSize * frame;
            }

            // Cell (4, 2) on the 64-pixel grid is the source rectangle at (256, 128). The angle
            // grows with frame times rotationAdd.
            sprite.Draw(spritesTex, GameLoction, new Rectangle(4 * 64, 2 * 64, 64, 64), Color.White, rotation + frame * rotationAdd, new Vector2(32, 32), size, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Reset keeps the old rotation and does not touch Owner, Additive or Recycle.
        /// </summary>
        public override void Reset(Vector2 loc)
        {
            location = loc;
            trajectory = new Vector2(Rand.GetRandomFloat(5, 15), Rand.GetRandomFloat(20, 50));
            size = Rand.GetRandomFloat(0.2f, 0.5f);
            Exists = true;
            frame = (float)Math.PI * 6.5f;
            startSize = size;
        }
    }
}
