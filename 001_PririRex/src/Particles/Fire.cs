/*
 * Three particle types, MultiMote, Mote and Fire. Each is built from parameters locally or from a
 * PacketReader on a client, written out by NetWrite and refilled in place by Reset so the same
 * object can be reused. NetWrite writes a packet type byte, the particle type and the background
 * flag before the fields, while the reader constructors start at the location, so those leading
 * values must already have been read. MultiMote and Mote roll their own random trajectory and size
 * on each side, so client copies share the sent values but not motion or size. All three draw from
 * one shared sprite texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using PririRex.CharClasses;

using PririRex.Audio;
using PririRex.Net;
using PririRex.MapClasses;

namespace PririRex.Particles
{
    /// <summary>
    /// A mote with caller-set colour, size limit, starting frame, trajectory range and optional
    /// gravity.
    /// </summary>
    class MultiMote : Particle
    {
        float startSize=0;
        float maxSize;
        float TFrame;
        Vector2 maxTraj;
        Vector2 minTraj;
        bool Gravity;

        public MultiMote(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj,
            Vector2 MaxTraj, bool gravity)
        {
            PType = Particle.PARTICLE_MULTI_MOTE;
            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;

            location = loc;
            // Each axis is rolled independently between its min and max, so the pair bounds a box
            // of possible velocities.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            Owner = -1;
            this.r = r; this.g = g; this.b = b; this.a = a;
            Exists = true;
            frame = TFrame;
            Additive = true;
            // startSize keeps the rolled size because Draw overwrites size while frame is below 1.
            startSize = size;
            Recycle = true;
        }

        /// <summary>
        /// Reads the fields in exactly the order NetWrite writes them after the background flag;
        /// any change must be made on both sides.
        /// </summary>
        public MultiMote(PacketReader reader) //Called by Client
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

            // Trajectory and size are rolled again here from the received ranges rather than sent.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            Owner = -1;
            Exists = true;
            frame = TFrame;
            Additive = true;
            startSize = size;
        }

        //Write The Particle Into The Packet
        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.DoParticle);
            writer.Write(Particle.PARTICLE_MULTI_MOTE);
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
                if (frame < 1f)
                {
                    // Below frame 1 the size scales with frame: startSize 0.8 at frame 0.5 draws
                    // at 0.4.
                    size = startSize * frame;
                }
                // The mote image is the 64 by 64 cell at (448, 0), centred on (32, 32), and frame
                // doubles as the rotation.
                sprite.Draw(spritesTex, this.GameLoction, new Rectangle(448, 0, 64, 64),
                new Color(r, g, b, this.a), frame, new Vector2(32, 32), size, SpriteEffects.None, 1);

        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // Gravity is added to vertical speed before the base update runs.
            if (Gravity)
                this.trajectory.Y += (Game1.FrameTime * Game1.Gravity);
            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Re-rolls trajectory and size like the constructor but leaves PType, Additive and Recycle
        /// as they are.
        /// </summary>
        public override void Reset(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj,
            Vector2 MaxTraj, bool gravity)
        {
            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;

            location = loc;
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            this.r = r; this.g = g; this.b = b; this.a = a;
            Exists = true;
            frame = TFrame;
            startSize = size;
        }
    }

    /// <summary>
    /// A mote with fixed drift, size range and lifetime; only its position and colour are chosen by
    /// the caller or sent over the network.
    /// </summary>
    class Mote : Particle
    {
        float startSize = 0;
        public Mote(Vector2 loc, float r, float g, float b, float a)
        {
            PType = Particle.PARTICLE_MOTE;
            location = loc;
            // Drift is 15 to 25 on X and 30 to 50 on Y, both positive.
            trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(30f, 50f));
            size = Rand.GetRandomFloat(0.2f, 1f);
            Owner = -1;
            this.r = r; this.g = g; this.b = b; this.a = a;
            Exists = true;
            // 8π is about 25.13, which is where the 24.13 and 25.13 thresholds in Draw come from.
            frame = (float)(8.0 * Math.PI);
            Additive = false;
            startSize = size;
            Recycle = true;
        }

        public Mote(PacketReader reader) //Called by Client
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(30f, 50f));
            size = Rand.GetRandomFloat(0.2f, 1f);
            Owner = -1;
            Exists = true;
            frame = (float)(8.0 * Math.PI);
            Additive = false;
            startSize = size;
        }

        //Write The Particle Into The Packet
        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.DoParticle);
            writer.Write(Particle.PARTICLE_MOTE);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.TinyFloatToByte(r));
            writer.Write(NetPacker.TinyFloatToByte(g));
            writer.Write(NetPacker.TinyFloatToByte(b));
            writer.Write(NetPacker.TinyFloatToByte(a));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
                if (frame > 24.13f)
                {
                    // Within one unit of the starting frame the size rises from 0: at frame 24.63
                    // it is half of startSize.
                    size = startSize * (25.13f - frame);
                }
                if (frame < 1f)
                {
                    // Below frame 1 the size scales down with frame, as in MultiMote.
                    size = startSize * frame;
                }
                sprite.Draw(spritesTex, this.GameLoction, new Rectangle(448, 0, 64, 64),
                new Color(r, g, b, this.a), frame, new Vector2(32, 32), size, SpriteEffects.None, 1);

        }

        /// <summary>
        /// Restores the constructor's random drift, size and starting frame without touching PType,
        /// Additive or Recycle.
        /// </summary>
        public override void Reset(Vector2 loc, float r, float g, float b, float a)
        {
            location = loc;
            trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(30f, 50f));
            size = Rand.GetRandomFloat(0.2f, 1f);
            this.r = r; this.g = g; this.b = b; this.a = a;
            Exists = true;
            frame = (float)(8.0 * Math.PI);
            startSize = size;
        }
    }

    /// <summary>
    /// A flame particle whose colour and scale are derived entirely from frame in Draw.
    /// </summary>
    public class Fire : Particle
    {
        public Fire(Vector2 loc, Vector2 traj, float size, int icon)
        {
            PType = Particle.PARTICLE_FIRE;
            location = loc;
            trajectory = traj;
            this.size = size;
            // flag picks the icon column: icon 3 draws from x 192 on the row at y 64.
            flag = icon;
            Exists = true;
            // Frame starts at 0.5, the highest value Draw renders.
            frame = 0.5f;
            Additive = true;
            Recycle = true;
        }

        public Fire(PacketReader reader) //Called by Client
        {
                location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
                trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

                size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
                flag = NetPacker.SbyteToInt(reader.ReadSByte());
                // Unlike the local constructor, frame comes from the packet, so a client particle
                // can start partway through.
                frame = NetPacker.ShortToSmallFloat(reader.ReadInt16());
                Exists = true;
                Additive = true;
        }

        //Write The Particle Into The Packet
        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.DoParticle);
            writer.Write(Particle.PARTICLE_FIRE);
            writer.Write(Background);
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.SmallFloatToShort(size));
            // The icon goes as a signed byte, and size and frame as small-float shorts.
            writer.Write(NetPacker.IntToSbyte(flag));
            writer.Write(NetPacker.SmallFloatToShort(frame));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Frames above 0.5 are not drawn at all.
            if (frame > 0.5f)
            {
                return;
            }
            Rectangle drawRect = new Rectangle(flag * 64, 64, 64, 64);
            float mod;
            // Above 0.4 the flame runs from white to yellow as blue falls, e.g. frame 0.45 gives
            // blue 0.5. Above 0.45 the scale grows from 0 at 0.5 to full size at 0.45, so 0.475
            // draws at half size.
            if (frame > 0.4f)
            {
                r = 1f;
                g = 1f;
                b = (frame - 0.4f) * 10;
                if (frame > 0.45f)
                    mod = (0.5f - frame) * size * 20;
                else
                    mod = size;
            }
            else if (frame > 0.3f)
            {
                // Between 0.3 and 0.4 green fades from 1 to 0, turning yellow to red at full size.
                r = 1f;
                g = (frame - 0.3f) * 10;
                b = 0f;
                mod = size;
            }
            else
            {
                // Below 0.3 red and scale both shrink toward 0: frame 0.15 gives red about 0.5 and
                // half size.
                r = frame * 3.3f;
                g = 0f;
                b = 0f;
                mod = frame / 0.3f * size;
            }
            // Even icons turn at 7 per frame unit and odd ones at -11, offset by size * 20 so
            // particles of different sizes start at different angles.
            if (flag % 2 == 0)
                this.rotation = frame * 7 + size * 20;
            else
                this.rotation = -frame * 11 + size * 20;

            sprite.Draw(spritesTex, this.GameLoction, drawRect,
                new Color(new Vector4(r, g, b, 1f)), this.rotation, new Vector2(32, 32), mod, SpriteEffects.None, 1);

        }

        /// <summary>
        /// Restores the starting state but keeps Additive and Recycle as set at construction.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, float size, int icon)
        {
                location = loc;
                trajectory = traj;
                this.size = size;
                flag = icon;
                Exists = true;
                frame = 0.5f;
        }
    }
}
