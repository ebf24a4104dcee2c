/*
 * Defines a frost particle whose look is driven entirely by frame: Draw hides it above 0.8, then
 * sizes, tints and spins it from frame's value. Unlike blood, frame is carried in the packet. The
 * value constructor and Reset start frame at 1, and both constructors clear Additive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.CharClasses;
using PririRex.MapClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class Frost:Particle
    {
        public Frost(Vector2 loc, Vector2 traj, float size)
            : base()
        {
            PType = parType.frost;
            location = loc;
            trajectory = traj;
            this.size = size;
            Exists = true;
            frame = 1f;

            Additive =false;
        }

        /// <summary>
        /// Reads fields in NetWrite's order, after the packet type, particle type and Background it
        /// writes first.
        /// </summary>
        public Frost(PacketReader reader)
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            frame = NetPacker.ShortToSmallFloat(reader.ReadInt16());

            Exists = true;
            Additive = false;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)(PacketType.Particle));
            writer.Write(parType.frost);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.SmallFloatToShort(size));
            writer.Write(NetPacker.SmallFloatToShort(frame));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            if (frame > 0.8f)
                return;

            Rectangle icon = new Rectangle(256, 64, 64, 64);
            // Scale shrinks with frame, so size 1 at frame 0.5 draws at 0.3.
            float scale = 0.6f * frame * size;

            // Above 0.6 the tint is a fixed pale blue. At or below 0.6, red and green are frame
            // times 3, so frame 0.1 gives 0.3 each with full blue.
            if (frame > 0.6f)
            {
                r = 0.5f;
                g = 0.5f;
                b = 1f;
            }
            else
            {
                r = frame * 3f;
                g = frame * 3f;
                b = 1f;
            }

            // Rotation in radians follows frame, so the flake turns as frame changes. The r, g, b
            // and rotation fields are overwritten on every draw.
            rotation = frame * 2f;

            sprite.Draw(spritesTex, GameLoction, icon, new Color(new Vector4(r, g, b, 1f)), rotation, new Vector2(32f, 32f), scale, SpriteEffects.None, 1f);
        }

        public override void Reset(Vector2 loc, Vector2 traj, float size)
        {
            location = loc;
            trajectory = traj;
            this.size = size;
            Exists = true;
            frame = 1f;
        }
    }
}
