/*
 * A refracting heat-shimmer particle drawn from the second 64-pixel row of the sprite sheet. Each
 * instance rolls a random icon index, a rotation between 0 and 6.28 radians, and a starting frame
 * between .5 and .785. Draw turns frame into a faint pulsing alpha and extra spin. Only location,
 * trajectory and size travel over the network, so the receiving side rolls its own icon, rotation
 * and frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    public class Heat : Particle
    {
        public Heat(Vector2 loc, Vector2 traj, float size)
        {
            this.PType = Particle.PARTICLE_HEAT;
            location = loc;
            trajectory = traj;
            this.size = size;
            flag = Rand.GetRandomInt(0, 4);
            Owner = -1;
            Exists = true;
            frame = Rand.GetRandomFloat(.5f, .785f);
            rotation = Rand.GetRandomFloat(0f, 6.28f);
            refract = true;
            Recycle = true; 
        }

        public Heat(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                        NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
                                     NetPacker.ShortToBigFloat(reader.ReadInt16()));
            size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            flag = Rand.GetRandomInt(0, 4);
            owner = -1;
            Exists = true;
            rotation = Rand.GetRandomFloat(0f, 6.28f);
            frame = Rand.GetRandomFloat(.5f, .785f);
            refract = true;

        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_HEAT);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.Y));
            writer.Write(NetPacker.SmallFloatToShort(this.size));
        }

        /// <summary>
        /// Draw this particle.
        /// </summary>
        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // flag selects the column of the sprite cell, so flag 2 reads the cell at x 128, y 64.
            Rectangle source = new Rectangle(flag * 64, 64, 64, 64);

            // Alpha is sin(frame*4)*0.1, so it never goes above 0.1. At frame .5 alpha is about
            // .091, and at .785 the sine input is about 3.14, giving an alpha near zero.
            a = (float)Math.Sin(frame * 4) * .1f;

            // The colour is red only and set by alpha. The drawn angle adds 16 radians per unit of
            // frame to the random rotation, and the sprite turns about its 32,32 centre.
            sprite.Draw(spritesTex, GameLoction,
                source,
                new Color(new Vector4(1, 0, 0, a)),
                rotation + frame * 16,
                new Vector2(32, 32),
                size,
                SpriteEffects.None,
                1f);
        }


        /// <summary>
        /// Reset rolls the icon, frame and rotation again but leaves owner and refract as they
        /// were.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, float size)
        {
            location = loc;
            trajectory = traj;
            this.size = size;
            flag = Rand.GetRandomInt(0, 4);
            Exists = true;
            frame = Rand.GetRandomFloat(.5f, .785f);
            rotation = Rand.GetRandomFloat(0f, 6.28f);
        }
    }
}
